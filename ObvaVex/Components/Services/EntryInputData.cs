/*
 * One of the entries of a dialog that asks for two inputs at once.
 */
namespace ObvaVex.Components.Services
{
    public class EntryInputData
    {
        public string Message { get; set; }
        public string Placeholder { get; set; }
        public string DefaultValue { get; set; }
        public DialogInputType DialogInputType { get; set; }
    }
}
