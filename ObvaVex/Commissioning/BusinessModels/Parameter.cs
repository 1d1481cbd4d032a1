/*
 * A parameter of an open workspace: its description, the value shown and edited as text, and the
 * device value that its watch reads. A value that the user wrote stays modified until the device
 * gives it back.
 */
using System.Collections.Generic;
using System.Linq;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Commissioning.Services;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Components.Entities;
using ObvaVex.Targeting;

namespace ObvaVex.Commissioning.BusinessModels
{
    public class Parameter : NotificableEntity
    {
        #region Fields / Attributes

        /// <summary>
        /// The workspace parameter whose value this one shows, or null for a workspace parameter
        /// </summary>
        private readonly Parameter source;
        private readonly List<ParameterTag> tags = new List<ParameterTag>();
        private readonly Dictionary<string, Dictionary<string, string>> multistateLabels = new Dictionary<string, Dictionary<string, string>>();
        private IWatch watch;
        private ValueUnion? valueUnion;
        private ValueUnion? savedValue;
        private string value;
        private string configurationValue;
        private bool isModified;
        private bool isMultistate;
        private Parameter visibilityParameter;

        #endregion

        #region Constructors

        public Parameter(WorkspaceManagerViewModel owner, ParameterData data)
        {
            Owner = owner;
            Data = data;
        }

        /// <summary>
        /// Creates a parameter that shows the value of a workspace parameter, with data of its own
        /// </summary>
        protected Parameter(Parameter source, ParameterData data) : this(source.Owner, data ?? source.Data)
        {
            this.source = source;
            source.PropertyChanged += (sender, e) => OnPropertyChanged(e.PropertyName);
        }

        #endregion

        #region Getter / Setters

        public WorkspaceManagerViewModel Owner { get; }

        /// <summary>
        /// Gets the data of the parameter: for a profile parameter, the profile's (tags and attributes of its own)
        /// </summary>
        public ParameterData Data { get; }

        public string Name => Data.Name;

        /// <summary>
        /// Gets the description in the active language, or else the one of the data
        /// </summary>
        public string Description => Owner?.ActiveLanguage?.Values?.FirstOrDefault(item => item.Name == Name)?.Text ?? Root.Data.Description;

        public DataKind DataKind => Root.Data.DataKind;

        public bool ReadOnly => Root.Data.ReadOnly;

        public string UoM => string.IsNullOrEmpty(Root.Data.UomSymbol) ? null : Root.Data.UomSymbol;

        /// <summary>
        /// Gets the symbol of the unit in the chosen zone of units, or null
        /// </summary>
        public string UoMSymbol => UoM == null ? null : IoC.Instance.Resolve<ConversionService>().GetSymbol(UoM);

        public string DefaultValue => Root.Data.DefaultValue;

        public ParameterLimit Min => string.IsNullOrEmpty(Root.Data.Min) ? null : new ParameterLimit(Root.Data.Min);

        public ParameterLimit Max => string.IsNullOrEmpty(Root.Data.Max) ? null : new ParameterLimit(Root.Data.Max);

        /// <summary>
        /// Gets the range of the value as text ("min ... max"), or null when it has not both limits
        /// </summary>
        public string Limits => Min == null || Max == null ? null : $"{Min.Value} ... {Max.Value}";

        /// <summary>
        /// Gets the attributes of the parameter, with those that a profile gives it
        /// </summary>
        public IEnumerable<ParameterAttributes> Attributes => (Root.Data.Attributes ?? new ParameterAttributes[0]).Union(Data.Attributes ?? new ParameterAttributes[0]);

        /// <summary>
        /// Gets the name of the parameter that shows or hides this one
        /// </summary>
        public string Visibility => string.IsNullOrEmpty(Root.Data.Visibility) ? null : Root.Data.Visibility;

        /// <summary>
        /// Gets or sets the parameter that shows or hides this one
        /// </summary>
        public Parameter VisibilityParameter
        {
            get { return Root.visibilityParameter; }
            set { Root.visibilityParameter = value; }
        }

        public ICollection<ParameterTag> Tags => Root.tags;

        public bool IsMultistate
        {
            get { return Root.isMultistate; }
            set { Root.SetProperty(ref Root.isMultistate, value); }
        }

        /// <summary>
        /// Gets the labels of the values, per language ("DEFAULT" when the file names none), by value
        /// </summary>
        public IDictionary<string, Dictionary<string, string>> MultistateLabels => Root.multistateLabels;

        /// <summary>
        /// Gets the label of the value in the active language, or else the default one; the value itself when it has no label
        /// </summary>
        public string MultistateValue
        {
            get
            {
                string language = Owner?.ActiveLanguage?.Name;
                if ((language == null || !MultistateLabels.ContainsKey(language)) && !MultistateLabels.ContainsKey(language = "DEFAULT"))
                    return Value;
                return Value != null && MultistateLabels[language].TryGetValue(Value, out string label) ? label : Value;
            }
        }

        /// <summary>
        /// Gets whether the value is a boolean (shown as a switch)
        /// </summary>
        public bool IsValueBoolean => DataKind == DataKind.BOOL;

        /// <summary>
        /// Gets or sets the watch that reads and writes the value on the device
        /// </summary>
        public IWatch Watch
        {
            get { return Root.watch; }
            set { Root.SetWatch(value); }
        }

        /// <summary>
        /// Gets or sets the value; setting it sets its text too
        /// </summary>
        public ValueUnion? ValueUnion
        {
            get { return Root.valueUnion; }
            set { Root.SetValueUnion(value); }
        }

        /// <summary>
        /// Gets the last value read from the device
        /// </summary>
        public ValueUnion? SavedValue => Root.savedValue;

        /// <summary>
        /// Gets the last value read from the device as the object of its kind (e.g. an Int32 for a DINT), or null
        /// </summary>
        public object ReadValue => SavedValue?.ToObject(DataKind);

        /// <summary>
        /// Gets the code of the parameter in the device application
        /// </summary>
        public int Code => Root.Data.Code;

        /// <summary>
        /// Gets or sets the value as text, as the user typed it
        /// </summary>
        public string Value
        {
            get { return Root.value; }
            set
            {
                if (Root.SetProperty(ref Root.value, value, nameof(Value)))
                    Root.OnPropertyChanged(nameof(MultistateValue));
            }
        }

        /// <summary>
        /// Gets or sets the value in the active configuration, as text
        /// </summary>
        public string ConfigurationValue
        {
            get { return Root.configurationValue; }
            set { Root.SetProperty(ref Root.configurationValue, value, nameof(ConfigurationValue)); }
        }

        /// <summary>
        /// Gets or sets if a value written by the user has not been read back from the device yet
        /// </summary>
        public bool IsModified
        {
            get { return Root.isModified; }
            set { Root.SetProperty(ref Root.isModified, value, nameof(IsModified)); }
        }

        private Parameter Root => source ?? this;

        #endregion

        #region Methods

        public bool HasAttribute(ParameterAttributes attribute) => Attributes.Contains(attribute);

        public bool HasTag(string tag) => Tags.Any(item => item.Name == tag);

        /// <summary>
        /// Writes the value to the watch
        /// </summary>
        /// <returns>True if the watch took it</returns>
        public bool UpdateWatchValue() => Watch != null && ValueUnion.HasValue && Watch.Write(ValueUnion.Value);

        /// <summary>
        /// Parses a text as a value of the parameter and checks it against the limits
        /// </summary>
        /// <returns>The error text, or null</returns>
        public string ParseAndConvertValue(string text, out ValueUnion value)
        {
            string error = DataTypeConverter.TryParseValue(text, DataKind, out value);
            return string.IsNullOrEmpty(error) ? DataTypeConverter.ValidateValue(value, DataKind, Root.Data.Min, Root.Data.Max, Watch?.Capacity ?? 0) : error;
        }

        /// <summary>
        /// Gets the error of the text of a value property, or null
        /// </summary>
        public string GetPropertyError(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(Value):
                    return ParseAndConvertValue(Value, out _);
                case nameof(ConfigurationValue):
                    return ConfigurationValue == null ? null : ParseAndConvertValue(ConfigurationValue, out _);
                default:
                    return null;
            }
        }

        private void SetWatch(IWatch newWatch)
        {
            if (watch != null)
                watch.ValueChanged -= OnWatchValueChanged;
            watch = newWatch;
            if (watch != null)
                watch.ValueChanged += OnWatchValueChanged;
            OnPropertyChanged(nameof(Watch));
        }

        private void SetValueUnion(ValueUnion? newValue)
        {
            valueUnion = newValue;
            OnPropertyChanged(nameof(ValueUnion));
            Value = newValue?.ToText(DataKind);
        }

        private void OnWatchValueChanged(object sender, WatchValue e)
        {
            if (!e.Value.HasValue)
                return;
            savedValue = e.Value;
            if (IsModified && e.Value.Value.ToText(DataKind) != valueUnion?.ToText(DataKind))
                return;
            IsModified = false;
            SetValueUnion(e.Value);
        }

        #endregion
    }
}
