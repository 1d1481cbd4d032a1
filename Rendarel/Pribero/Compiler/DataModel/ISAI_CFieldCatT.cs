/*
 * Category of the field data: id and name (a variable's "cat" gives only the id).
 */
namespace Pribero.Compiler.DataModel {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.pribero.com/pco_os/isai/ixml")]
    public class ISAI_CFieldCatT {
        
        /// <summary>
        /// Kept as text although the schema type is a non-negative integer, so "07" and "7" are
        /// different strings and only compare equal once both are parsed. A null id leaves the
        /// attribute out when written.
        /// </summary>
        private string idField;
        
        /// <summary>
        /// A null value leaves the "n" attribute out when written, and an element read without it
        /// keeps null here.
        /// </summary>
        private string nField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="nonNegativeInteger")]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string n {
            get {
                return this.nField;
            }
            set {
                this.nField = value;
            }
        }
    }
}
