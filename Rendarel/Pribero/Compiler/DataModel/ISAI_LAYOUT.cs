/*
 * Layout of an ISAI file: the parameters with their enumerations.
 */
namespace Pribero.Compiler.DataModel {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.pribero.com/pco_os/isai/ixml")]
    public class ISAI_LAYOUT {
        
        /// <summary>
        /// Written as a "parameters" wrapper element with one "parameter" child per entry, unlike
        /// the unwrapped arrays elsewhere in this model. A null array leaves the wrapper out, while
        /// an empty array writes an empty wrapper.
        /// </summary>
        private ISAI_LAY_ParameterT[] parametersField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("parameter", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public ISAI_LAY_ParameterT[] parameters {
            get {
                return this.parametersField;
            }
            set {
                this.parametersField = value;
            }
        }
    }
}
