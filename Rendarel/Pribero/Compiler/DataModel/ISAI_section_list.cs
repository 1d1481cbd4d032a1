/*
 * Root of an ISAI file: the variables of a device application and its sections (lines, main
 * variables, texts, Modbus slave map, layout, alarms, field data). The root element "isai" is in
 * the ISAI namespace; the elements under it are in none, as in the other ISAI types.
 */
namespace Pribero.Compiler.DataModel {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.pribero.com/pco_os/isai/ixml")]
    [System.Xml.Serialization.XmlRootAttribute("isai", Namespace="http://www.pribero.com/pco_os/isai/ixml", IsNullable=false)]
    public class ISAI_section_list {
        
        /// <summary>
        /// swName and swVers are attributes of the root "isai" element, kept as raw strings with no
        /// parsing or checks. Each stays null when its attribute is missing from the file.
        /// </summary>
        private string swNameField;
        
        private string swVersField;
        
        /// <summary>
        /// Each section field stays null when its element is absent. A file loaded by
        /// ISAIHelper.Load can succeed and still lack sections, so callers should check each
        /// section before using it.
        /// </summary>
        private ISAI_LINE isai_lineField;
        
        private ISAI_MAIN isai_mainField;
        
        private ISAI_EXT isai_extField;
        
        private ISAI_MBSLAVE isai_mbslaveField;
        
        private ISAI_LAYOUT isai_layoutField;
        
        private ISAI_ALM isai_almField;
        
        /// <summary>
        /// Unlike the other sections, this one is bound to an element named "cfield", which has no
        /// "isai_" prefix.
        /// </summary>
        private ISAI_CFIELD cfieldField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string swName {
            // The accessors in this class only store and return the reference. Nothing is
            // validated or copied.
            get {
                return this.swNameField;
            }
            set {
                this.swNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string swVers {
            get {
                return this.swVersField;
            }
            set {
                this.swVersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("isai_line", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ISAI_LINE isai_line {
            // The element must carry no namespace, as the form is unqualified. An "isai_line"
            // element written in the ISAI namespace would not bind here, so the property would
            // stay null.
            get {
                return this.isai_lineField;
            }
            // When the object is serialized, a null section is left out of the output. It is not
            // written as an empty or nil element, because IsNullable is not set.
            set {
                this.isai_lineField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("isai_main", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ISAI_MAIN isai_main {
            get {
                return this.isai_mainField;
            }
            set {
                this.isai_mainField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("isai_ext", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ISAI_EXT isai_ext {
            get {
                return this.isai_extField;
            }
            set {
                this.isai_extField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("isai_mbslave", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ISAI_MBSLAVE isai_mbslave {
            // The section is read from the "isai_mbslave" element under the root, and that element
            // is also unqualified.
            get {
                return this.isai_mbslaveField;
            }
            set {
                this.isai_mbslaveField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("isai_layout", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ISAI_LAYOUT isai_layout {
            get {
                return this.isai_layoutField;
            }
            set {
                this.isai_layoutField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("isai_alm", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ISAI_ALM isai_alm {
            get {
                return this.isai_almField;
            }
            set {
                this.isai_almField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("cfield", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ISAI_CFIELD cfield {
            // Setting cfield to null drops the "cfield" element from the next serialization, as it
            // does for the other sections.
            get {
                return this.cfieldField;
            }
            set {
                this.cfieldField = value;
            }
        }
    }
}
