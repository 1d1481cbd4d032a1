/*
 * Categories of the field data ("cat" elements).
 */
namespace Pribero.Compiler.DataModel {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.pribero.com/pco_os/isai/ixml")]
    public class ISAI_CFieldCatsT {
        
        /// <summary>
        /// Each entry is one unwrapped "cat" child, kept in document order. With no "cat" children
        /// the array can stay null, so iterating it needs a null check. A null or empty array
        /// writes no elements.
        /// </summary>
        private ISAI_CFieldCatT[] catField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("cat", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ISAI_CFieldCatT[] cat {
            get {
                return this.catField;
            }
            set {
                this.catField = value;
            }
        }
    }
}
