/*
 * Main variable of an ISAI file: id, name, type, unit of measure and whether it is writable.
 */
namespace Pribero.Compiler.DataModel {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.pribero.com/pco_os/isai/ixml")]
    public class ISAI_MainFileItemT {
        
        /// <summary>
        /// The id is text under the non-negative integer schema type. A null id omits the
        /// attribute, and an item read without an id keeps null here.
        /// </summary>
        private string idField;
        
        /// <summary>
        /// A null name leaves the attribute out when written.
        /// </summary>
        private string nameField;
        
        /// <summary>
        /// As a value type with no matching Specified property, type is always written. An element
        /// read without the attribute keeps the default Item0 (code 0), which cannot be told apart
        /// from an explicit "0".
        /// </summary>
        private ISAI_VarTypeT typeField;
        
        /// <summary>
        /// Follows the same rule as type: it is always written. A missing attribute reads as Item0
        /// rather than Item95, so an absent unit and unit code 0 look the same.
        /// </summary>
        private ISAI_VarUoMT uomField;
        
        /// <summary>
        /// Read and written as the "w" attribute through IsaiBoolT's own XML mapping.
        /// </summary>
        private IsaiBoolT wField;
        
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
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ISAI_VarTypeT type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ISAI_VarUoMT uom {
            get {
                return this.uomField;
            }
            set {
                this.uomField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public IsaiBoolT w {
            get {
                return this.wField;
            }
            set {
                this.wField = value;
            }
        }
    }
}
