/*
 * What a dialog that asks for two inputs at once shows: its title and its two entries.
 */
namespace ObvaVex.Components.Services
{
    public class DoubleEntryInputSettings
    {
        #region Getter / Setters

        public string Title { get; set; }
        public EntryInputData FirstEntry { get; set; }
        public EntryInputData SecondEntry { get; set; }

        #endregion
    }
}
