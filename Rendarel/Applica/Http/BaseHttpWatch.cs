/*
 * The watch of a parameter read and written through an HTTP backend (see BaseHttpManager): its
 * HttpSection is polled while it is monitored, and each new value of the section is parsed,
 * shown as text and raised as ValueChanged. Without a manager it holds the text only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ObvaVex.Components.Entities;
using ObvaVex.Targeting;

namespace Applica.Http
{
    /// <summary>
    /// Watch of a parameter of an HTTP backend
    /// </summary>
    public class BaseHttpWatch : NotificableEntity, IWatch
    {
        #region Fields / Attributes

        protected BaseHttpManager baseHttpManager;
        protected ParameterInfo parameterInfo;
        private readonly DataTypeFormatter formatter;
        private bool isMonitored;
        private string textValue;
        private IList<WatchValue> values;

        #endregion

        #region Constructors

        public BaseHttpWatch(ParameterInfo parameterInfo)
        {
            this.parameterInfo = parameterInfo;
            formatter = DataTypeFormatter.GetFormatters(parameterInfo.DataKind).FirstOrDefault();
        }

        public BaseHttpWatch(BaseHttpManager baseHttpManager, ParameterInfo parameterInfo) : this(parameterInfo)
            => this.baseHttpManager = baseHttpManager;

        #endregion

        #region Events

        public event EventHandler<WatchValue> ValueChanged;

        #endregion

        #region Getter / Setters

        public HttpSection HttpSection { get; protected set; }

        public int Capacity => 0;

        public DataKind DataKind => parameterInfo.DataKind;

        public bool IsDigital => DataKind.MatchWith(DataKind.BOOL);

        public bool IsMonitored
        {
            get => isMonitored;
            set
            {
                if (!SetProperty(ref isMonitored, value) || HttpSection == null)
                    return;
                if (value)
                    baseHttpManager?.AddSection(HttpSection);
                else
                    baseHttpManager?.RemoveSection(HttpSection);
            }
        }

        /// <summary>
        /// Gets the value as text; setting it writes the value, unless it is not valid
        /// </summary>
        public string TextValue
        {
            get => textValue;
            set
            {
                var error = DataTypeConverter.TryParseValue(value, DataKind, formatter, out var parsed)
                    ?? DataTypeConverter.ValidateValue(parsed, DataKind, parameterInfo.Min, parameterInfo.Max, Capacity);
                if (error == null && Write(parsed))
                    SetProperty(ref textValue, value);
            }
        }

        public IList<WatchValue> Values => values ?? (values = new List<WatchValue>());

        #endregion

        #region Methods

        public bool Read(out ValueUnion? value)
        {
            value = null;
            return HttpSection != null && baseHttpManager != null && baseHttpManager.ReadSection(HttpSection).Result && TryParse(HttpSection.Value, out value);
        }

        /// <summary>
        /// Parses a value of the backend; null is no value
        /// </summary>
        public virtual bool TryParse(object val, out ValueUnion? result)
        {
            result = null;
            if (val == null)
                return true;
            if (DataTypeConverter.TryParseValue(Convert.ToString(val, System.Globalization.CultureInfo.InvariantCulture), DataKind, out var value) != null)
                return false;
            result = value;
            return true;
        }

        /// <summary>
        /// Queues the write of a value of the backend
        /// </summary>
        public virtual bool Write(object val)
        {
            if (baseHttpManager == null)
                return false;
            baseHttpManager.AddWriteSection(new HttpSection(parameterInfo.Name) { Value = val });
            return true;
        }

        public virtual bool Write(ValueUnion value) => Write(value.ToObject(DataKind));

        protected void HttpSection_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(HttpSection.Value) || !TryParse(HttpSection.Value, out var value))
                return;
            SetProperty(ref textValue, value.HasValue ? DataTypeConverter.FormatValue(value.Value, DataKind, formatter) : null, nameof(TextValue));
            ValueChanged?.Invoke(this, new WatchValue(DateTime.Now, value, null));
        }

        #endregion
    }
}
