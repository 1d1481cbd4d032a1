/*
 * What an input dialog asks: a free text (with its kind, placeholder and check), or a choice among
 * predefined values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ObvaVex.Components.Services
{
    public class DialogInputSettings
    {
        #region Getter / Setters

        public string Message { get; set; }
        public string Title { get; set; }
        public DialogInputType Type { get; set; }
        public string PlaceHolder { get; set; }
        /// <summary>
        /// Gets or sets the check of the text: it returns the error to show, or null when valid
        /// </summary>
        public Func<string, string> Validate { get; set; }
        public string DefaultValue { get; set; }
        /// <summary>
        /// Gets or sets the values to choose from
        /// </summary>
        public IList<string> Values { get; set; }
        public bool MultiSelect { get; set; }
        public bool IsTextSelected { get; set; }
        /// <summary>
        /// Gets or sets if the value is taken at once when it is the only one to choose
        /// </summary>
        public bool AutoSelect { get; set; }
        public CancellationToken? Token { get; set; }

        #endregion

        #region Constructors

        public DialogInputSettings(string message, string title = null, DialogInputType inputType = DialogInputType.Text,
            string placeholder = null, Func<string, string> validate = null, CancellationToken? token = null)
        {
            Message = message;
            Title = title;
            Type = inputType;
            PlaceHolder = placeholder;
            Validate = validate;
            Token = token;
        }
        /// <summary>
        /// A free text whose icon (a short hint, such as the range allowed) shows as its placeholder
        /// </summary>
        public DialogInputSettings(string icon, string message, DialogInputType inputType, Func<string, string> validationCallback)
            : this(message, null, inputType, icon, validationCallback)
        {
        }
        /// <summary>
        /// A choice among the values, the default one selected
        /// </summary>
        public DialogInputSettings(string message, string title, IEnumerable<string> values, bool multiSelect, string defaultValue, CancellationToken? token = null)
            : this(title, defaultValue, values)
        {
            Message = message;
            MultiSelect = multiSelect;
            Token = token;
        }
        /// <param name="autoSelect">True to take the value at once when it is the only one to choose</param>
        public DialogInputSettings(string title, IEnumerable<string> inputs, bool autoSelect, string value)
            : this(null, title, inputs, false, value)
        {
            AutoSelect = autoSelect;
        }
        public DialogInputSettings(string title, string selectedValues, IEnumerable<string> predefinedValues)
        {
            Title = title;
            DefaultValue = selectedValues;
            Values = predefinedValues?.ToList() ?? new List<string>();
        }

        #endregion
    }
}
