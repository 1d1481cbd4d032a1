/*
 * Field data of an ISAI file: the variables' limits and categories, and the category names.
 */
namespace Pribero.Compiler.DataModel {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.pribero.com/pco_os/isai/ixml")]
    public class ISAI_CFIELD {
        
        /// <summary>
        /// Backs vars, bound to a single "vars" child element with no namespace; a missing element
        /// leaves it null.
        /// </summary>
        private ISAI_CFieldVarsT varsField;
        
        /// <summary>
        /// Backs cats, bound to a single "cats" child element with no namespace; like vars, it
        /// stays null when the element is absent.
        /// </summary>
        private ISAI_CFieldCatsT catsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("vars", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ISAI_CFieldVarsT vars {
            get {
                return this.varsField;
            }
            set {
                this.varsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("cats", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ISAI_CFieldCatsT cats {
            get {
                return this.catsField;
            }
            set {
                this.catsField = value;
            }
        }
    }
}
