/*
 * Modbus slave map of an ISAI file: one "point" per published variable.
 */
namespace Pribero.Compiler.DataModel {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.pribero.com/pco_os/isai/ixml")]
    public class ISAI_MBSLAVE {
        
        /// <summary>
        /// Wrapped as a "points" element with "point" children, and a null array omits the wrapper.
        /// Each point links to a variable only through its varId text, which nothing here checks
        /// against the main variables, and duplicate varIds are kept.
        /// </summary>
        private ISAI_ModbusSlavePointT[] pointsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("point", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public ISAI_ModbusSlavePointT[] points {
            get {
                return this.pointsField;
            }
            set {
                this.pointsField = value;
            }
        }
    }
}
