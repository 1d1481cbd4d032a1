/*
 * Field data of one variable: its categories and its limits, each given as a value, as the id
 * of the variable that holds it, or as an IEEE-754 single in base64.
 */
namespace Pribero.Compiler.DataModel {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.pribero.com/pco_os/isai/ixml")]
    public class ISAI_CFieldVarT {
        
        /// <summary>
        /// Uses the same "cat" element shape as ISAI_CFieldCatsT, but the entries sit directly
        /// under this element with no wrapper. A null or empty array writes no categories.
        /// </summary>
        private ISAI_CFieldCatT[] catField;
        
        /// <summary>
        /// The variable id is kept as non-negative integer text, so lookups against other ids are
        /// exact string matches unless both sides are parsed.
        /// </summary>
        private string idField;
        
        /// <summary>
        /// The three minimum forms are independent fields with nothing checking one against
        /// another. Any combination, including none or all three, survives a round trip, and each
        /// null one is left out of the output.
        /// </summary>
        private string minVField;
        
        /// <summary>
        /// Points at another variable's id instead of giving a literal bound. The id is stored as
        /// text and is not resolved or checked here.
        /// </summary>
        private string minIdField;
        
        /// <summary>
        /// A single is four bytes, and four bytes encode to eight base64 characters ending in "==".
        /// So a well-formed value here has exactly that length.
        /// </summary>
        private string minVIEEEField;
        
        /// <summary>
        /// The maximum forms mirror the minimum ones. They are not checked against each other or
        /// against the minimum, so a minimum above the maximum is stored as given.
        /// </summary>
        private string maxVField;
        
        private string maxIdField;
        
        private string maxVIEEEField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("cat", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ISAI_CFieldCatT[] cat {
            get {
                return this.catField;
            }
            set {
                this.catField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="nonNegativeInteger")]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string minV {
            get {
                return this.minVField;
            }
            set {
                this.minVField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="nonNegativeInteger")]
        public string minId {
            get {
                return this.minIdField;
            }
            set {
                this.minIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string minVIEEE {
            get {
                return this.minVIEEEField;
            }
            set {
                this.minVIEEEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string maxV {
            get {
                return this.maxVField;
            }
            set {
                this.maxVField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="nonNegativeInteger")]
        public string maxId {
            get {
                return this.maxIdField;
            }
            set {
                this.maxIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string maxVIEEE {
            get {
                return this.maxVIEEEField;
            }
            set {
                this.maxVIEEEField = value;
            }
        }
    }
}
