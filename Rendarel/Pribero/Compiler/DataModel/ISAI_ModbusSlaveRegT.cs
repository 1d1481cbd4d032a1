/*
 * Register of a Modbus slave device: variable name, address ("0x" and hex digits), offset,
 * number of rows (more than one: an array), variable type and scale factor.
 */
namespace Pribero.Compiler.DataModel {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.pribero.com/pco_os/isai/ixml")]
    public class ISAI_ModbusSlaveRegT {
        
        /// <summary>
        /// Registers carry no variable id, only this name as text.
        /// </summary>
        private string nameField;
        
        /// <summary>
        /// Kept as text in "0x" form. For example, "0x1A" is 26 once the prefix is dropped and the
        /// rest is read as hex. Nothing here parses or checks it.
        /// </summary>
        private string addrField;
        
        /// <summary>
        /// Unsigned, so a negative offset cannot be stored. Like every value-typed attribute here,
        /// it is always written and reads as 0 when absent.
        /// </summary>
        private uint offsetField;
        
        /// <summary>
        /// A signed int with no range check, so 0 and negative counts are stored as given. Per the
        /// header, only a value above 1 marks an array.
        /// </summary>
        private int rowsField;
        
        /// <summary>
        /// Always written, and a missing attribute reads as Item0.
        /// </summary>
        private ISAI_VarTypeT typeField;
        
        /// <summary>
        /// Always written in invariant-culture form. When absent on read it becomes 0, not 1, so a
        /// missing factor used as a multiplier scales by zero.
        /// </summary>
        private float factorField;
        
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
        public string addr {
            get {
                return this.addrField;
            }
            set {
                this.addrField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint offset {
            get {
                return this.offsetField;
            }
            set {
                this.offsetField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int rows {
            get {
                return this.rowsField;
            }
            set {
                this.rowsField = value;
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
        public float factor {
            get {
                return this.factorField;
            }
            set {
                this.factorField = value;
            }
        }
    }
}
