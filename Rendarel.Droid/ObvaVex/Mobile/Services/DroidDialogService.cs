/*
 * Implements the app's dialog service on Android, covering file picking, file sharing, a progress
 * dialog, message boxes, text and selection input, and timed toasts. Pickers go through the
 * current activity's StartActivityWaitForResult. Input and message dialogs show a CustomDialog
 * under one shared tag, then wait on a ManualResetEvent that the dialog's SetResult callback
 * signals. The progress dialog is one static ProgressDialog shared by all instances and handled
 * through the dispatcher's UI-thread calls. Picked content URIs become file paths through GetPath
 * and GetDataColumn; when no such file exists, the content is copied into the app's external files
 * directory.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Support.V4.Content;
using ObvaVex.Components.Services;
using ObvaVex.Mobile.Contracts;
using ObvaVex.Mobile.Fragments;
using ObvaVex.Utils;
using Java.IO;
using Java.Lang;
using Plugin.CurrentActivity;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace ObvaVex.Mobile.Services
{
    public class DroidDialogService : XamarinFormsDialogService
    {
        #region Constants       

        private const string PrimaryDirectory = "/document/primary:";
        /// <summary>
        /// Fragment tag shared by every CustomDialog this service shows, so each FindFragmentByTag
        /// lookup finds the last dialog of any kind.
        /// </summary>
        private const string DIALOG_TAG = "DIALOG_TAG";

        #endregion Constants

        #region Static properties

        /// <summary>
        /// Record whether the current progress dialog was given a title and a message. ShowDialog
        /// compares them with its new arguments to decide whether the dialog can be reused.
        /// </summary>
        private static bool HaveTitle { get; set; }
        private static bool HaveMessage { get; set; }

        /// <summary>
        /// Backing field for Dialog. It is static, so all instances of the service share one
        /// progress dialog.
        /// </summary>
        private static ProgressDialog dialog;

        private static ProgressDialog Dialog
        {
            get
            {
                return dialog;
            }

            // Assigning any dialog, or null, clears both flags, so they only describe what
            // ShowDialog has applied to the current dialog.
            set
            {
                dialog = value;
                HaveTitle = false;
                HaveMessage = false;
            }
        }

        #endregion Static properties

        #region Constructors

        /// <summary>
        /// Both services go to the base class; the DispatcherService used by ShowDialog and
        /// HideDialog is inherited from it.
        /// </summary>
        public DroidDialogService(IDispatcherService dispatcherService, ILoadingService loadingService) : base(dispatcherService, loadingService)
        {
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Lets the user pick a file and returns a one-element array with a local path, or null. A
        /// path from GetPath is returned as it is when a file exists there. Otherwise the content
        /// is copied into the app's external files directory and the copy's path is returned. Any
        /// exception inside the outer try gives null.
        /// </summary>
        public override string[] BrowseFile(DialogFileSettings settings)
        {
            Intent intent = new Intent();

            if (!string.IsNullOrEmpty(settings.DefaultFileName))
            {
                intent.SetData(Uri.Parse("file:///" + settings.DefaultFileName));
            }

            if (!string.IsNullOrEmpty(settings.DefaultExtension))
            {
                intent.SetType("application/*");
            }
            else
            {
                intent.SetType($"application/{settings.DefaultExtension}");
            }
            intent.SetAction(Intent.ActionGetContent);

            // The current activity must implement IIntentsLauncher, otherwise the cast throws; a
            // null result intent gives null.
            Intent data = ExecuteForeground(() => ((IIntentsLauncher) Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity).StartActivityWaitForResult(Intent.CreateChooser(intent, settings.Title)));
            if (data != null)
            {
                try
                {
                    Android.Net.Uri uri = data.Data;
                    string path = GetPath(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, uri);

                    // A file that already exists at the resolved path needs no copy.
                    if (System.IO.File.Exists(path))
                    {
                        return new string[1] { path };
                    }
                    else
                    {
                        string filename = null;
                        // With no MIME type from the resolver, the name is the last segment of the
                        // resolved path, or of the URI string when GetPath found none. Otherwise
                        // the name is the provider's DisplayName column from the first row.
                        if (Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.ContentResolver.GetType(uri) == null)
                        {
                            if (path == null)
                            {
                                filename = System.IO.Path.GetFileName(uri.ToString());
                            }
                            else
                            {
                                filename = System.IO.Path.GetFileName(path);
                            }
                        }
                        else
                        {
                            Android.Net.Uri returnUri = data.Data;
                            ICursor returnCursor = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.ContentResolver.Query(returnUri, null, null, null, null);
                            int nameIndex = returnCursor.GetColumnIndex(OpenableColumns.DisplayName);
                            int sizeIndex = returnCursor.GetColumnIndex(OpenableColumns.Size);
                            returnCursor.MoveToFirst();
                            filename = returnCursor.GetString(nameIndex);
                        }

                        // The copy goes to the app's external files directory; FileOutputStream
                        // overwrites a file already there under the same name.
                        string directoryPath = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.GetExternalFilesDir(null).ToString();
                        try
                        {
                            string newFilePath = PathUtils.Combine(directoryPath, filename);
                            // Rejects a combined path that leads out of that directory, such as
                            // one ending in ../a.txt, by returning null before anything is
                            // written.
                            if (!IsInsideDirectory(directoryPath, newFilePath))
                            {
                                return null;
                            }

                            // The extension check is ordinal and case-sensitive. With
                            // DefaultExtension .csv, data.csv passes, while data.CSV and data.txt
                            // give null.
                            if (!string.IsNullOrEmpty(settings.DefaultExtension) && System.IO.Path.GetExtension(newFilePath) != System.IO.Path.GetExtension(settings.DefaultExtension))
                            {
                                // Wrong type
                                return null;
                            }

                            // CopyFileStream swallows its own errors, so the existence test that
                            // follows is the only success check.
                            CopyFileStream(new Java.IO.File(newFilePath), uri, Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);
                            if (System.IO.File.Exists(newFilePath))
                            {
                                return new string[1] { newFilePath };
                            }
                        }
                        catch (System.Exception e)
                        { }
                        return null;
                    }
                }
                catch
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Stream variant of the picker: it returns the chosen content opened through the
        /// ContentResolver, with its file name, and makes no copy. The caller owns the returned
        /// stream and must dispose it. Every failure path sets fileName to null, as the out
        /// parameter requires, and returns null.
        /// </summary>
        public override Stream BrowseFile(string title, string defaultFileName, string defaultExtension, out string fileName)
        {
            Intent intent = new Intent();
            if (!string.IsNullOrEmpty(defaultFileName))
            {
                intent.SetData(Uri.Parse("file:///" + defaultFileName));
            }
            if (!string.IsNullOrEmpty(defaultExtension))
            {
                intent.SetType("application/*");
            }
            else
            {
                intent.SetType($"application/{defaultExtension}");
            }
            intent.SetAction(Intent.ActionGetContent);

            Intent data = ExecuteForeground(() => ((IIntentsLauncher) Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity).StartActivityWaitForResult(Intent.CreateChooser(intent, title)));
            if (data != null)
            {
                try
                {
                    Android.Net.Uri uri = data.Data;
                    // GetPath is consulted only when the resolver reports no MIME type, and only
                    // to derive the name; the stream always comes from the URI itself.
                    if (Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.ContentResolver.GetType(uri) == null)
                    {
                        string path = GetPath(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, uri);
                        if (path == null)
                        {
                            fileName = System.IO.Path.GetFileName(uri.ToString());
                        }
                        else
                        {
                            fileName = System.IO.Path.GetFileName(path);
                        }
                    }
                    else
                    {
                        Android.Net.Uri returnUri = data.Data;
                        ICursor returnCursor = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.ContentResolver.Query(returnUri, null, null, null, null);
                        int nameIndex = returnCursor.GetColumnIndex(OpenableColumns.DisplayName);
                        int sizeIndex = returnCursor.GetColumnIndex(OpenableColumns.Size);
                        returnCursor.MoveToFirst();
                        fileName = returnCursor.GetString(nameIndex);
                    }

                    string directoryPath = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.GetExternalFilesDir(null).ToString();
                    try
                    {
                        // newFilePath is built only so its extension can be compared with
                        // defaultExtension, ordinally and case-sensitively.
                        string newFilePath = PathUtils.Combine(directoryPath, fileName);
                        if (!string.IsNullOrEmpty(defaultExtension) && System.IO.Path.GetExtension(newFilePath) != System.IO.Path.GetExtension(defaultExtension))
                        {
                            // Wrong type
                            fileName = null;
                            return null;
                        }

                        return Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.ContentResolver.OpenInputStream(uri);
                    }
                    catch
                    {
                        fileName = null;
                        return null;
                    }
                }
                catch
                {
                    fileName = null;
                    return null;
                }
            }
            else
            {
                fileName = null;
                return null;
            }
        }

        /// <summary>
        /// Offers an existing file to other apps through a share chooser and returns true once the
        /// chooser call returns, so true only means sharing was started. Any exception gives false,
        /// including FileProvider rejecting a file outside its configured roots.
        /// </summary>
        public override bool SaveFile(string path)
        {
            try
            {
                Java.IO.File newFile = new Java.IO.File(path);
                // The authority is the package name plus .provider, so the app must declare a
                // FileProvider with that authority.
                Android.Net.Uri contentUri = FileProvider.GetUriForFile(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.ApplicationContext.PackageName + ".provider", newFile);
                if (contentUri == null)
                {
                    return false;
                }

                Intent shareIntent = new Intent(Intent.ActionSend);
                shareIntent.PutExtra(Intent.ExtraStream, contentUri);
                shareIntent.SetDataAndType(contentUri, global::Android.App.Application.Context.ContentResolver.GetType(contentUri));
                // The read grant lets the receiving app open the content URI; NewTask is set
                // alongside it.
                shareIntent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.NewTask);
                ExecuteForeground(() => ((IIntentsLauncher) Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity).StartActivityWaitForResult(Intent.CreateChooser(shareIntent, "")));

                return true;
            }
            catch (System.Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Shows or updates the single shared progress dialog. The work is queued on the UI thread
        /// without awaiting, so this method returns before the dialog changes.
        /// </summary>
        public override void ShowDialog(string title, string message, bool indeterminate, int progress, int total, bool cancellable, string progressFormatter)
        {
            DispatcherService.ExecuteOnUiThreadAsync(() =>
            {
                // The dialog is rebuilt when it is absent or when the presence of title or message
                // differs. SetTitle and SetMessage are only called for non-null values, so a
                // reused dialog would keep its old text.
                if (Dialog == null || HaveTitle != (title != null) || HaveMessage != (message != null))
                {
                    Dialog?.Dismiss();
                    Dialog = new ProgressDialog(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);
                    Dialog.SetProgressStyle(ProgressDialogStyle.Horizontal);
                }

                // Indeterminate mode and the percent format change together, and only on a switch;
                // a null format leaves the percent text empty.
                if (Dialog.Indeterminate != indeterminate)
                {
                    Dialog.Indeterminate = indeterminate;
                    Dialog.SetProgressPercentFormat(indeterminate ? null : Java.Text.NumberFormat.PercentInstance);
                }
                // The number format is reapplied on every call and cleared in indeterminate mode.
                Dialog.SetProgressNumberFormat(indeterminate ? null : progressFormatter);
                Dialog.SetCancelable(cancellable);

                HaveTitle = title != null;
                HaveMessage = message != null;
                if (HaveTitle)
                {
                    Dialog.SetTitle(title ?? string.Empty);
                }
                if (HaveMessage)
                {
                    Dialog.SetMessage(message ?? string.Empty);
                }
                // Max is set before progress, so the new position is not clamped to an old,
                // smaller total.
                if (Dialog.Max != total)
                {
                    Dialog.Max = total;
                }
                // IncrementProgressBy receives the signed difference: from 30 to 50 it adds 20,
                // and from 50 to 20 it adds -30.
                if (Dialog.Progress != progress)
                {
                    Dialog.IncrementProgressBy(progress - Dialog.Progress);
                }
                if (!Dialog.IsShowing)
                {
                    Dialog.Show();
                }
            });
        }

        /// <summary>
        /// Dismisses and forgets the shared dialog through the dispatcher's non-async call, unlike
        /// ShowDialog. Setting Dialog to null also clears both flags, so the next ShowDialog builds
        /// a new dialog.
        /// </summary>
        public override void HideDialog()
        {
            DispatcherService.ExecuteOnUiThread(() =>
            {
                Dialog?.Dismiss();
                Dialog = null;
            });
        }

        /// <summary>
        /// Shows a text input dialog and returns the value its SetResult callback delivers; a value
        /// that is not a string becomes null.
        /// </summary>
        public override string RequestInput(DialogInputSettings settings)
        {
            string result = null;

            FragmentManager fragmentManager = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.FragmentManager;
            FragmentTransaction transaction = fragmentManager.BeginTransaction();
            Android.App.Fragment fragmentDialog = fragmentManager.FindFragmentByTag(DIALOG_TAG);

            // Remove fragment else it will crash as it is already added to backstack
            if (fragmentDialog != null)
            {
                transaction.Remove(fragmentDialog);
            }

            // Add fragment    
            transaction.AddToBackStack(null);

            // Stays unset until the SetResult callback stores the value and signals it. The lambda
            // below waits on it right after Show, so the lambda finishes only once result is
            // stored.
            ManualResetEvent waitHandle = new ManualResetEvent(false);
            CustomDialog entryDialog = new CustomDialog
            {
                InputSettings = settings,
                SetResult = delegate (object s)
                {
                    result = s as string;
                    waitHandle.Set();
                },
            };

            ExecuteForeground(() => { entryDialog.Show(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.FragmentManager, DIALOG_TAG); waitHandle.WaitOne(); });

            return result;
        }

        /// <summary>
        /// Shows a two-field input dialog and returns the list its callback delivers. A null first
        /// entry gives null at once, and the second entry is passed on unchecked. A callback value
        /// that is not a List&lt;string&gt;, or an exception, gives null.
        /// </summary>
        public override List<string> RequestMultipleInput(string title, EntryInputData firstEntryData, EntryInputData secondEntryData)
        {
            if (firstEntryData == null)
            {
                return null;
            }

            List<string> result = new List<string> { string.Empty, string.Empty };
            try
            {
                FragmentManager fragmentManager = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.FragmentManager;
                FragmentTransaction transaction = fragmentManager.BeginTransaction();
                Android.App.Fragment fragmentDialog = fragmentManager.FindFragmentByTag(DIALOG_TAG);

                // Remove fragment else it will crash as it is already added to backstack
                if (fragmentDialog != null)
                {
                    transaction.Remove(fragmentDialog);
                }

                // Add fragment
                transaction.AddToBackStack(null);

                ManualResetEvent waitHandle = new ManualResetEvent(false);

                CustomDialog multiEntryDialog = new CustomDialog
                {
                    DoubleEntryInputSettings = new DoubleEntryInputSettings
                    {
                        Title = title,
                        FirstEntry = firstEntryData,
                        SecondEntry = secondEntryData
                    },
                    SetResult = delegate (object s)
                    {
                        result = s as List<string>;
                        waitHandle.Set();
                    }
                };
                ExecuteForeground(() =>
                {
                    multiEntryDialog.Show(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.FragmentManager, DIALOG_TAG);
                    waitHandle.WaitOne();
                });
            }
            catch
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Shows a selection dialog for settings.Values and returns the callback's string array.
        /// Null Values, a value of another type or an exception give null.
        /// </summary>
        public override string[] SelectInput(DialogInputSettings settings)
        {
            string[] result = null;
            try
            {
                if (settings.Values == null)
                {
                    return result;
                }

                FragmentManager fragmentManager = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.FragmentManager;
                FragmentTransaction transaction = fragmentManager.BeginTransaction();
                Android.App.Fragment fragmentDialog = fragmentManager.FindFragmentByTag(DIALOG_TAG);

                // Remove fragment else it will crash as it is already added to backstack
                if (fragmentDialog != null)
                {
                    transaction.Remove(fragmentDialog);
                }

                // Add fragment
                transaction.AddToBackStack(null);

                result = null;

                ManualResetEvent waitHandle = new ManualResetEvent(false);

                CustomDialog selectDialog = new CustomDialog
                {
                    InputSettings = settings,
                    SetResult = delegate (object s)
                    {
                        result = s as string[];
                        waitHandle.Set();
                    },
                };
                ExecuteForeground(() => { selectDialog.Show(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.FragmentManager, DIALOG_TAG); waitHandle.WaitOne(); });

                return result;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Shows a message with ShowMessageCommon and maps its true/false answer onto the button
        /// set. OkCancel gives Ok or Cancel, YesNo and YesNoCancel give Yes or No,
        /// IgnoreAllRetryFail gives Ignore or Cancel, and RetryAbortFail gives Retry or Fail.
        /// </summary>
        public override DialogResult ShowMessage(DialogMessageSettings settings)
        {
            // Ok is the default: a button value with no case below returns Ok without showing
            // anything.
            DialogResult result = DialogResult.Ok;

            switch (settings.Buttons)
            {
                case DialogButton.Ok:

                    // The answer is ignored for a single Ok button, so the result stays Ok.
                    ExecuteForeground(() => { return ShowMessageCommon(settings); });

                    break;
                case DialogButton.OkCancel:

                    result = ExecuteForeground(() => { return ShowMessageCommon(settings); }) ? DialogResult.Ok : DialogResult.Cancel;
                    break;

                case DialogButton.YesNo:
                case DialogButton.YesNoCancel:

                    if (!ExecuteForeground(() => { return ShowMessageCommon(settings); }))
                    {
                        result = DialogResult.No;
                    }
                    else
                    {
                        result = DialogResult.Yes;
                    }

                    break;
                case DialogButton.IgnoreAllRetryFail:
                    if (!ExecuteForeground(() => { return ShowMessageCommon(settings); }))
                    {
                        result = DialogResult.Cancel;
                    }
                    else
                    {
                        result = DialogResult.Ignore;
                    }

                    break;

                case DialogButton.RetryAbortFail:
                    if (!ExecuteForeground(() => { return ShowMessageCommon(settings); }))
                    {
                        result = DialogResult.Fail;
                    }
                    else
                    {
                        result = DialogResult.Retry;
                    }

                    break;
            }

            return result;
        }

        #endregion Public methods

        #region Protected methods

        /// <summary>
        /// Shows a message dialog that is finalized after timeoutMillis, 2000 by default.
        /// </summary>
        protected override void ShowToast(DialogMessageType messageType, string title, string message, int timeoutMillis = 2000)
        {
            DialogMessageSettings settings = new DialogMessageSettings(message, title, messageType);
            CustomDialog dialog = new CustomDialog();
            dialog.MessageSettings = settings;
            dialog.SetResult = async result => { await Task.Delay(timeoutMillis); dialog.SetResult = null; dialog.FinalizeDialog(null); };
            // SetResult(null) runs right after Show. Being an async lambda, it returns at its
            // first await, so this call does not wait out the delay. When the delay ends, the
            // callback is detached and FinalizeDialog(null) is called.
            ExecuteForeground(() => { dialog.Show(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.FragmentManager, DIALOG_TAG); dialog.SetResult(null); });
        }

        #endregion Protected methods

        #region Private methods

        /// <summary>
        /// Checks that filePath resolves inside directoryPath. Both paths are made absolute, which
        /// resolves .. segments, and the base gets exactly one trailing separator. With base
        /// /data/files, /data/files/a.txt passes, while /data/files2/a.txt and /data/files/../a.txt
        /// fail. The comparison is ordinal and case-sensitive.
        /// </summary>
        private static bool IsInsideDirectory(string directoryPath, string filePath)
        {
            string basePath = System.IO.Path.GetFullPath(directoryPath).TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            return System.IO.Path.GetFullPath(filePath).StartsWith(basePath, System.StringComparison.Ordinal);
        }

        /// <summary>
        /// Copies the content behind uri into dest in 1024-byte chunks until Read returns 0, and
        /// the using blocks dispose both streams. Any exception is swallowed, so callers must check
        /// the destination themselves.
        /// </summary>
        private void CopyFileStream(Java.IO.File dest, Android.Net.Uri uri, Context context)
        {
            try
            {
                using (Stream inputStream = context.ContentResolver.OpenInputStream(uri))
                {
                    using (FileOutputStream outputStream = new FileOutputStream(dest))
                    {
                        byte[] buffer = new byte[1024];
                        int length;
                        while ((length = inputStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            outputStream.Write(buffer, 0, length);
                        }
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Shows a message CustomDialog and returns the bool its SetResult callback delivers; a
        /// null value, or any exception in this method, gives false.
        /// </summary>
        private bool ShowMessageCommon(DialogMessageSettings settings)
        {
            try
            {
                FragmentManager fragmentManager = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.FragmentManager;
                FragmentTransaction transaction = fragmentManager.BeginTransaction();
                Android.App.Fragment fragmentDialog = fragmentManager.FindFragmentByTag(DIALOG_TAG);

                // Remove fragment else it will crash as it is already added to backstack
                if (fragmentDialog != null)
                {
                    transaction.Remove(fragmentDialog);
                }

                // Add fragment
                transaction.AddToBackStack(null);

                bool result = false;

                ManualResetEvent waitHandle = new ManualResetEvent(false);
                CustomDialog dialog = new CustomDialog()
                {
                    MessageSettings = settings,
                    SetResult = delegate (object b)
                    {
                        result = (bool) (b ?? false);
                        waitHandle.Set();
                    },
                };

                ExecuteForeground(() => { dialog.Show(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.FragmentManager, DIALOG_TAG); waitHandle.WaitOne(); });

                return result;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Turns a picker URI into a local file path where one can be derived, otherwise null.
        /// Document URIs are handled per provider, other content URIs are queried for their _data
        /// column, and file URIs give their path.
        /// </summary>
        public static string GetPath(Context context, Android.Net.Uri uri)
        {
            // DocumentProvider
            if (DocumentsContract.IsDocumentUri(context, uri))
            {
                // ExternalStorageProvider
                if (IsExternalStorageDocument(uri))
                {
                    // External storage document ids have the form volume:relative path. Only the
                    // primary volume is mapped: primary:Download/a.txt becomes the external
                    // storage directory plus /Download/a.txt. Other volumes fall through to null.
                    string[] split = DocumentsContract.GetDocumentId(uri).Split(':');
                    string type = split[0];
                    if ("primary".Equals(type, System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        return global::Android.OS.Environment.ExternalStorageDirectory + "/" + split[1];
                    }
                }
                else if (IsDownloadsDocument(uri))
                {
                    string id = DocumentsContract.GetDocumentId(uri);
                    Android.Net.Uri contentUri = uri;
                    // Below API 26 the downloads id is parsed as a number and appended to the
                    // public downloads URI; a non-numeric id makes long.Parse throw. From API 26
                    // the document URI is queried as it is.
                    if (Build.VERSION.SdkInt < BuildVersionCodes.O)
                    {
                        contentUri = ContentUris.WithAppendedId(
                        Android.Net.Uri.Parse("content://downloads/public_downloads"), long.Parse(id));
                    }

                    return GetDataColumn(context, contentUri, null, null);
                }
                else if (IsMediaDocument(uri))
                {
                    // Media document ids have the form type:row id; image:42 queries the external
                    // images table with _id=42.
                    string[] split = DocumentsContract.GetDocumentId(uri).Split(':');
                    string type = split[0];

                    Android.Net.Uri contentUri = null;
                    if ("image".Equals(type))
                    {
                        contentUri = MediaStore.Images.Media.ExternalContentUri;
                    }
                    else if ("video".Equals(type))
                    {
                        contentUri = MediaStore.Video.Media.ExternalContentUri;
                    }
                    else if ("audio".Equals(type))
                    {
                        contentUri = MediaStore.Audio.Media.ExternalContentUri;
                    }
                    else
                    {
                        // Other media documents have no table to query
                        return null;
                    }

                    string selection = "_id=?";
                    string[] selectionArgs = new string[]
                    {
                split[1]
                    };

                    return GetDataColumn(context, contentUri, selection, selectionArgs);
                }
            }

            // MediaStore (and general)
            else if ("content".Equals(uri.Scheme, System.StringComparison.InvariantCultureIgnoreCase))
            {
                // Return the remote address
                if (IsGooglePhotosUri(uri))
                {
                    return uri.LastPathSegment;
                }

                return GetDataColumn(context, uri, null, null);
            }

            // File
            else if ("file".Equals(uri.Scheme, System.StringComparison.InvariantCultureIgnoreCase))
            {
                return uri.Path;
            }

            return null;
        }

        /// <summary>
        /// Reads the _data column of the first row that matches the query, or returns null when the
        /// cursor is null or empty. GetColumnIndexOrThrow throws if the provider lacks that column.
        /// The finally block closes the cursor on every path.
        /// </summary>
        public static string GetDataColumn(Context context, Android.Net.Uri uri, string selection, string[] selectionArgs)
        {
            ICursor cursor = null;
            string column = "_data";
            string[] projection =
            {
                column
            };

            try
            {
                cursor = context.ContentResolver.Query(uri, projection, selection, selectionArgs, null);
                if (cursor != null && cursor.MoveToFirst())
                {
                    int columnIndex = cursor.GetColumnIndexOrThrow(column);
                    return cursor.GetString(columnIndex);
                }
            }
            finally
            {
                if (cursor != null)
                {
                    cursor.Close();
                }
            }
            return null;
        }

        /// <summary>
        /// Each Is* check compares the URI authority with one fixed provider authority; a null
        /// authority gives false.
        /// </summary>
        public static bool IsExternalStorageDocument(Android.Net.Uri uri)
        {
            return "com.android.externalstorage.documents".Equals(uri.Authority);
        }

        public static bool IsDownloadsDocument(Android.Net.Uri uri)
        {
            return "com.android.providers.downloads.documents".Equals(uri.Authority);
        }

        public static bool IsMediaDocument(Android.Net.Uri uri)
        {
            return "com.android.providers.media.documents".Equals(uri.Authority);
        }

        public static bool IsGooglePhotosUri(Android.Net.Uri uri)
        {
            return "com.google.android.apps.photos.content".Equals(uri.Authority);
        }

        #endregion Private methods
    }
}
