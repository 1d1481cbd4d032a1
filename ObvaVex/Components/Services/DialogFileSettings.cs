/*
 * What a file dialog asks: title, proposed name and extension, filter and first folder.
 */
namespace ObvaVex.Components.Services
{
    /// <summary>
    /// All settings have public setters, so any value can still be changed after the constructor
    /// has run.
    /// </summary>
    public class DialogFileSettings
    {
        #region Getter / Setters

        public string Title { get; set; }
        /// <summary>
        /// Message is not set by the constructor; assign it afterwards if the dialog should show
        /// one.
        /// </summary>
        public string Message { get; set; }
        public string DefaultFileName { get; set; }
        public string DefaultExtension { get; set; }
        public string FilterName { get; set; }
        public string InitialFolder { get; set; }
        public bool MultiSelect { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Only the title is required; the other settings default to null when left out, and
        /// MultiSelect defaults to false.
        /// </summary>
        public DialogFileSettings(string title, string defaultFileName = null, string defaultExtension = null,
            string filterName = null, string initialFolder = null, bool multiSelect = false)
        {
            Title = title;
            DefaultFileName = defaultFileName;
            DefaultExtension = defaultExtension;
            FilterName = filterName;
            InitialFolder = initialFolder;
            MultiSelect = multiSelect;
        }

        #endregion
    }
}
