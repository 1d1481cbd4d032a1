/*
 * Alarms of an ISAI file: one "alm" element per alarm.
 */
namespace Pribero.Compiler.DataModel {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.pribero.com/pco_os/isai/ixml")]
    public class ISAI_ALM {
        
        /// <summary>
        /// Backs Items: each "alm" child element, read with no namespace, becomes one entry, in
        /// document order.
        /// </summary>
        private ISAI_AlmFileItemT[] itemsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("alm", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ISAI_AlmFileItemT[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }
}
