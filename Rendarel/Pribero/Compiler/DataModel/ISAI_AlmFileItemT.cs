/*
 * Alarm of an ISAI file: the id of the variable that activates it.
 */
namespace Pribero.Compiler.DataModel {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.pribero.com/pco_os/isai/ixml")]
    public class ISAI_AlmFileItemT {
        
        private string actIdField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="nonNegativeInteger")]
        public string actId {
            get {
                return this.actIdField;
            }
            set {
                this.actIdField = value;
            }
        }
    }
}
