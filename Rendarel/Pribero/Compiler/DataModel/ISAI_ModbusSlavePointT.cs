/*
 * Modbus point of a variable: its table and width, access, read-only flag, unit id, scale
 * factor and the profile masks (set, clear, category) that give it to profiles.
 */
namespace Pribero.Compiler.DataModel {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.pribero.com/pco_os/isai/ixml")]
    public class ISAI_ModbusSlavePointT {
        
        /// <summary>
        /// Links the point to a variable id held as text. The id is not checked against any
        /// variable list here.
        /// </summary>
        private string varIdField;
        
        /// <summary>
        /// Always written, since there is no Specified companion. A missing attribute reads as
        /// Item1, that is code "1".
        /// </summary>
        private ISAI_PointModbusTypeT typeField;
        
        /// <summary>
        /// Also always written, and when absent on read it falls back to Item0, code "0". It is
        /// stored apart from readonly__, and nothing here keeps the two in agreement.
        /// </summary>
        private ISAI_PointWriteT wField;
        
        /// <summary>
        /// Backing value for the "readonly" attribute, which is written only when
        /// readonlySpecifiedField is true.
        /// </summary>
        private bool readonlyField;
        
        /// <summary>
        /// Starts false, so a new point writes no "readonly" attribute until readonly__ or
        /// readonlySpecified is set.
        /// </summary>
        private bool readonlySpecifiedField;
        
        private string udmidField;
        
        /// <summary>
        /// The attribute for f appears only when fSpecifiedField is true. An absent attribute reads
        /// as 0.
        /// </summary>
        private float fField;
        
        /// <summary>
        /// Unlike readonly__, setting f does not touch this flag. So f = 0.5 on its own is dropped
        /// on write unless fSpecified is also set to true.
        /// </summary>
        private bool fSpecifiedField;
        
        /// <summary>
        /// The three profile masks are non-negative integer text, so masks wider than 64 bits still
        /// fit, but bit arithmetic needs them parsed first. Each null mask omits its attribute.
        /// </summary>
        private string profilesSetField;
        
        private string profilesClearField;
        
        private string profilesCatField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="nonNegativeInteger")]
        public string varId {
            get {
                return this.varIdField;
            }
            set {
                this.varIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ISAI_PointModbusTypeT type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ISAI_PointWriteT w {
            get {
                return this.wField;
            }
            set {
                this.wField = value;
            }
        }
        
        /// <remarks>Setting it (as reading the "readonly" attribute does) sets readonlySpecified.</remarks>
        [System.Xml.Serialization.XmlAttributeAttribute("readonly")]
        public bool readonly__ {
            get {
                return this.readonlyField;
            }
            set {
                this.readonlyField = value;
                // Every assignment sets the flag, so assigning false still writes
                // readonly="false". To omit the attribute, set readonlySpecified to false after
                // assigning readonly__, because the reverse order turns the flag back on.
                this.readonlySpecifiedField = true;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool readonlySpecified {
            get {
                return this.readonlySpecifiedField;
            }
            set {
                this.readonlySpecifiedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="nonNegativeInteger")]
        public string udmid {
            get {
                return this.udmidField;
            }
            set {
                this.udmidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float f {
            get {
                return this.fField;
            }
            set {
                // Assigning f leaves fSpecified unchanged, so the value is not written unless
                // fSpecified is set separately.
                this.fField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fSpecified {
            get {
                return this.fSpecifiedField;
            }
            set {
                this.fSpecifiedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="nonNegativeInteger")]
        public string profilesSet {
            get {
                return this.profilesSetField;
            }
            set {
                this.profilesSetField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="nonNegativeInteger")]
        public string profilesClear {
            get {
                return this.profilesClearField;
            }
            set {
                this.profilesClearField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="nonNegativeInteger")]
        public string profilesCat {
            get {
                return this.profilesCatField;
            }
            set {
                this.profilesCatField = value;
            }
        }
    }
}
