using System.Xml.Serialization;

namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels
{
    /// <summary>
    /// XML serializable container for an item of the remote nodes definition file.
    /// </summary>
    [XmlType(AnonymousType = true, TypeName = "item")]
    public abstract class CWebItem
    {
        private string nameField;

        /// <summary>
        /// Gets or sets the name of the container.
        /// </summary>
        [XmlAttribute(AttributeName = "name")]
        public string Name
        {
            get { return this.nameField; }
            set { this.nameField = value; }
        }
    }

    /// <summary>
    /// XML serializable container for the root item of the remote nodes definition file.
    /// </summary>
    [XmlType(AnonymousType = true, TypeName = "item")]
    [XmlRoot(Namespace = "", IsNullable = false, ElementName = "item")]
    public class CWebRootItem : CWebItem
    {
        private CWebType[] typesField;

        private string separatorField;

        private CWebVarItem[] itemsField;

        /// <summary>
        /// Gets or sets the types container of the item.
        /// </summary>
        [XmlElement("type", IsNullable = true)]
        public CWebType[] Types
        {
            get { return this.typesField; }
            set { this.typesField = value; }
        }

        /// <summary>
        /// Gets or sets the variables separator.
        /// </summary>
        [XmlAttribute(AttributeName = "separator")]
        public string Separator
        {
            get { return this.separatorField; }
            set { this.separatorField = value; }
        }

        /// <summary>
        /// Gets or sets the variables of the item.
        /// </summary>
        [XmlElement("item")]
        public CWebVarItem[] Items
        {
            get { return this.itemsField; }
            set { this.itemsField = value; }
        }
    }

    /// <summary>
    /// XML serializable container for a type of the remote nodes definition file.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class CWebType : CWebItem
    {
        private CWebVariableCategoryItem[] itemField;

        /// <summary>
        /// Gets or sets the variables of the type.
        /// </summary>
        [XmlElement("item")]
        public CWebVariableCategoryItem[] item
        {
            get { return this.itemField; }
            set { this.itemField = value; }
        }
    }

    /// <summary>
    /// XML serializable container for a variables category of the remote nodes definition file.
    /// </summary>
    public class CWebVariableCategoryItem : CWebItem
    {
        private CWebVarItem[] itemField;

        /// <summary>
        /// Gets or sets the variables of the category.
        /// </summary>
        [XmlElement("item")]
        public CWebVarItem[] item
        {
            get { return this.itemField; }
            set { this.itemField = value; }
        }
    }

    /// <summary>
    /// XML serializable container for a variable of the remote nodes definition file.
    /// </summary>
    public class CWebVarItem : CWebItem
    {
        private string typeField;

        /// <summary>
        /// Gets or sets the connection type of the variable.
        /// </summary>
        [XmlAttribute(AttributeName = "type")]
        public string Type
        {
            get { return this.typeField; }
            set { this.typeField = value; }
        }

        /// <summary>
        /// Indicates if the variable is a complex one.
        /// </summary>
        /// <returns><b>true</b> if this variable has a complex connection type, <b>false</b> otherwise.</returns>
        public bool HasComplexType()
        {
            return this.typeField.StartsWith("#");
        }
    }
}
