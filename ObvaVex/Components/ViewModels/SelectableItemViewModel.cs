/*
 * Bindable list entry that holds a caption and two flags, selected and read-only. Each of them
 * raises change notifications through NotificableEntity's SetProperty.
 */
using ObvaVex.Components.Entities;

namespace ObvaVex.Components.ViewModels
{
    /// <summary>
    /// Model view for a selectable item
    /// </summary>
    public class SelectableItemViewModel : NotificableEntity
    {
        #region Fields / Attributes

        /// <summary>
        /// ReadOnly is only a flag for the view; nothing in this class stops Selected from changing
        /// when it is true.
        /// </summary>
        private bool selected, readOnly;
        private string text;

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets or sets if the item is selected
        /// </summary>
        public bool Selected
        {
            get { return selected; }
            set { SetProperty(ref selected, value); }
        }
        /// <summary>
        /// Gets or sets if the item is read-only
        /// </summary>
        public bool ReadOnly
        {
            get { return readOnly; }
            set { SetProperty(ref readOnly, value); }
        }
        /// <summary>
        /// Gets or sets the text representation of the item
        /// </summary>
        public string Text
        {
            get { return text; }
            set { SetProperty(ref text, value); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new entry
        /// </summary>
        public SelectableItemViewModel(string text, bool selected = false, bool readOnly = false)
        {
            // Initial values go through the property setters rather than the fields, so any
            // notification logic in SetProperty applies to them as well.
            Text = text;
            Selected = selected;
            ReadOnly = readOnly;
        }

        #endregion
    }
}
