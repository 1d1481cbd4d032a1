using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ObvaVex.Components.Services;
using ObvaVex.Mobile.Services;

namespace Rendarel.Tests
{
    /// <summary>The platform part of the mobile dialog service: records what it is asked to show.</summary>
    public class RecordingDialogService : XamarinFormsDialogService
    {
        public readonly List<string> Shown = new List<string>();
        public DialogResult Answer = DialogResult.OK;

        public RecordingDialogService(IDispatcherService dispatcher, ILoadingService loading) : base(dispatcher, loading) => ClearToasts();

        /// <summary>
        /// Empties the toast queue that every dialog service shares, and marks no pass pending. A toast of an ended scene
        /// can hold it for good: its activity gone, showing it throws and the pass that would take the next toast stops.
        /// </summary>
        public static void ClearToasts()
        {
            ((System.Collections.IList)typeof(XamarinFormsDialogService).GetField("msgs", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            typeof(XamarinFormsDialogService).GetField("toastPassPending", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }

        private void Record(string line) { lock (Shown) Shown.Add(line); }
        protected override void ShowToast(DialogMessageType messageType, string title, string message, int timeoutMillis = 2000) => Record($"toast {messageType} {message}");
        public override Stream BrowseFile(string title, string defaultFileName, string defaultExtension, out string fileName) { fileName = null; return null; }
        public override bool SaveFile(string path) => false;
        public override void ShowDialog(string title, string message, bool indeterminate, int progress, int total, bool cancellable, string progressFormatter)
            => Record($"dialog {title}|{message}|{indeterminate}|{progress}/{total}|{progressFormatter}");
        public override void HideDialog() => Record("hide");
        public override string RequestInput(DialogInputSettings settings) => null;
        public override List<string> RequestMultipleInput(string title, EntryInputData firstEntryDayta, EntryInputData secondEntryData) => null;
        public override DialogResult ShowMessage(DialogMessageSettings settings) => ExecuteForeground(() => { Record($"message {settings.Type} {settings.Message}"); return Answer; });
        public override string[] SelectInput(DialogInputSettings settings) => null;
    }
}
