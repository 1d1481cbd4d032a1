/*
 * Parameter of an ISAI layout (name = variable id) and its enumerations.
 */
namespace Pribero.Compiler.DataModel {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.pribero.com/pco_os/isai/ixml")]
    public class ISAI_LAY_ParameterT {
        
        /// <summary>
        /// Wrapped the same way as ISAI_LAYOUT.parameters, as an "enumerations" element with
        /// "enumeration" children. A null array omits the wrapper and an empty one writes it empty,
        /// so the two read back differently.
        /// </summary>
        private ISAI_LAY_EnumerationT[] enumerationsField;
        
        /// <summary>
        /// The variable id is kept as text and is not parsed or checked here. A parameter whose
        /// name matches no variable is kept as it is.
        /// </summary>
        private string nameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("enumeration", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public ISAI_LAY_EnumerationT[] enumerations {
            get {
                return this.enumerationsField;
            }
            set {
                this.enumerationsField = value;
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
    }
}
