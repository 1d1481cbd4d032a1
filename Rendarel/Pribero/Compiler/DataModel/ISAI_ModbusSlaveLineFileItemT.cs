/*
 * Modbus slave line of an ISAI file: the CRC of its memory layout (hex text, as the device
 * reports it) and its devices.
 */
namespace Pribero.Compiler.DataModel {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.pribero.com/pco_os/isai/ixml")]
    public class ISAI_ModbusSlaveLineFileItemT {
        
        private ISAI_ModbusSlaveDevT[] devField;
        
        private string crcField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("dev", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ISAI_ModbusSlaveDevT[] dev {
            get {
                return this.devField;
            }
            set {
                this.devField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string crc {
            get {
                return this.crcField;
            }
            set {
                this.crcField = value;
            }
        }
    }
}
