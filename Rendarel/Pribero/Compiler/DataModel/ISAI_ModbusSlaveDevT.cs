/*
 * Device of a Modbus slave line: its registers ("p" elements).
 */
namespace Pribero.Compiler.DataModel {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.pribero.com/pco_os/isai/ixml")]
    public class ISAI_ModbusSlaveDevT {
        
        /// <summary>
        /// Holds unwrapped "p" children in document order, one register each, and no "p" elements
        /// can leave this null. Document order is the only order kept, since nothing here sorts by
        /// address or offset.
        /// </summary>
        private ISAI_ModbusSlaveRegT[] pField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("p", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ISAI_ModbusSlaveRegT[] p {
            get {
                return this.pField;
            }
            set {
                this.pField = value;
            }
        }
    }
}
