/*
 * Settings row that pairs a key and name with a value, which can be masked for display.
 */
using System;
using ObvaVex.Components.Entities;

namespace Rendarel.ViewModels.DataModel
{
    public class OptionAdapter : NotificableEntity
    {
        #region [Private Properties]

        private string value;

        #endregion

        #region [Public Properties]

        public string Key { get; set; }
        public string Name { get; }
        public string Value
        {
            get
            {
                return this.value;
            }
            set
            {
                SetProperty(ref (this.value), value);
                // DisplayValue derives from the value, so it is announced as changed on every set.
                OnPropertyChanged(nameof(DisplayValue));
            }
        }

        public string DisplayValue
        {
            get
            {
                // Null or empty gives a single space rather than empty text.
                if ((value?.Length ?? 0) == 0)
                    return " ";
                // Masking keeps the length: "abc" shows as "***".
                if (HideValue)
                    return new string('*', value?.Length ?? 0 );
                else
                    return this.value;
            }
        }

        public bool HideValue { get; }
        public Action<OptionAdapter> OnClick { get; }

        #endregion

        #region [Constructors]

        public OptionAdapter(string key, string name, string value, Action<OptionAdapter> onClick = null, bool hideValue = false)
        {
            Key = key;
            Name = name;
            // The constructor writes the field directly, so no change notification is raised for
            // the initial value.
            this.value = value;
            OnClick = onClick;
            HideValue = hideValue;
        }

        #endregion
    }
}
