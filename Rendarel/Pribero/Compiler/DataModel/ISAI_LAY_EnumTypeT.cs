/*
 * Table of a layout enumeration (profile: the profile names).
 */
namespace Pribero.Compiler.DataModel {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.pribero.com/pco_os/isai/ixml")]
    public enum ISAI_LAY_EnumTypeT {
        
        /// <remarks/>
        profile,
    }
}
