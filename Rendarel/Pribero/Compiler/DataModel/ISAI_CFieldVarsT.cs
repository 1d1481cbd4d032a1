/*
 * Field data of the variables ("v" elements).
 */
namespace Pribero.Compiler.DataModel {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.pribero.com/pco_os/isai/ixml")]
    public class ISAI_CFieldVarsT {
        
        /// <summary>
        /// Holds one unwrapped "v" element per variable, in document order. With no "v" children
        /// the array can stay null. Nothing here stops two entries from sharing an id.
        /// </summary>
        private ISAI_CFieldVarT[] vField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("v", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ISAI_CFieldVarT[] v {
            get {
                return this.vField;
            }
            set {
                this.vField = value;
            }
        }
    }
}
