/*
 * Main variables of an ISAI file: "var" elements, "exposed" ones (published) and "ui" ones.
 */
namespace Pribero.Compiler.DataModel {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.pribero.com/pco_os/isai/ixml")]
    public class ISAI_MAIN {
        
        /// <summary>
        /// One array holds all three element kinds in document order. On write, each entry's exact
        /// runtime type picks the element name, so a plain ISAI_MainFileItemT becomes "var". A
        /// subclass not listed in these attributes cannot be written. Telling the kinds apart means
        /// testing each entry's runtime type.
        /// </summary>
        private ISAI_MainFileItemT[] itemsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("var", typeof(ISAI_MainFileItemT), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlElementAttribute("exposed", typeof(ISAI_MainFileItemT_Exposed), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlElementAttribute("ui", typeof(ISAI_MainFileItemT_UI), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ISAI_MainFileItemT[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }
}
