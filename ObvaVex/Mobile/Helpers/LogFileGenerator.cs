/*
 * Writes crash reports as text files into a CrashLogsQueue folder under the user's documents
 * folder. CurrentDomain_UnhandledException has the signature of an AppDomain unhandled-exception
 * handler. When LogInfos/logInfos.nfo exists, the handler starts the report with device details
 * read from it. It then adds the event and exception text, and finally any extra lines carried by
 * DetailedUnhandledExceptionEventArgs. The file name combines the current time, a session id and a
 * client id taken from the info file.
 */
using ObvaVex.Utils;
using System;
using System.IO;
using System.Text;

namespace ObvaVex.Mobile.Helpers
{
    public class DetailedUnhandledExceptionEventArgs : UnhandledExceptionEventArgs
    {
        public string[] MoreDetails { get; set; }

        public DetailedUnhandledExceptionEventArgs(object exception, bool isTerminating, string[] moreDetails = null) :
            base(exception, isTerminating)
        {
            MoreDetails = moreDetails;
        }
    }

    /// <summary>
    /// Crash log generator for handled and unhandled exceptions
    /// </summary>
    public class LogFileGenerator
    {
        /// <summary>
        /// Registers in an external file the crash log to sent to a recipient
        /// </summary>
        /// <param name="sender">Exception emitter</param>
        /// <param name="e">Exception to be registered</param>
        public static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Plain UnhandledExceptionEventArgs give an empty array here, so the More Details
            // section is skipped.
            string[] otherExceptionsDetails = (e as DetailedUnhandledExceptionEventArgs)?.MoreDetails ?? new string[0];

            string folder = System.Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            string crashLogsPath = PathUtils.Combine(folder, "CrashLogsQueue");
            string logInfosPath = PathUtils.Combine(folder, "LogInfos", "logInfos.nfo");

            if (!Directory.Exists(crashLogsPath)) Directory.CreateDirectory(crashLogsPath);

            string logClientId = "";

            string[] getDeviceInfos = null;
            StringBuilder exceptionMessageBuilder = new StringBuilder();

            if (File.Exists(logInfosPath))
            {
                //Read log DeviceInfos file
                getDeviceInfos = File.ReadAllLines(logInfosPath);

                //Shouldn't be but just to check if the infos file is correct
                if (getDeviceInfos != null && getDeviceInfos.Length > 0)
                {
                    //un-wrap ClientId from DeviceInfos Header
                    var clientSplitted = getDeviceInfos[0].Split(':');
                    // The first info line must split on ':' into exactly two parts: "ClientId:abc"
                    // gives abc, while a line with no colon or with two colons gets a new GUID
                    // instead.
                    logClientId = (clientSplitted.Length == 2) ? clientSplitted[1] : null;
                    if (string.IsNullOrEmpty(logClientId)) logClientId = Guid.NewGuid().ToString();

                    exceptionMessageBuilder.AppendLine("Device Informations:");

                    getDeviceInfos.ForEach(i => exceptionMessageBuilder.AppendLine(i));

                    exceptionMessageBuilder.AppendLine();
                }
            }

            exceptionMessageBuilder.AppendLine(e.ToString());
            exceptionMessageBuilder.AppendLine(e.ExceptionObject.ToString());

            if (otherExceptionsDetails.Length > 0)
            {
                exceptionMessageBuilder.AppendLine();
                exceptionMessageBuilder.AppendLine("More Details:");

                otherExceptionsDetails.ForEach(s => exceptionMessageBuilder.AppendLine(s));
            }

            //un-wrap sessionId from log header file
            string logSessionId = getDeviceInfos != null && getDeviceInfos.Length > 1 ? getDeviceInfos[1] : null;

            //build path and name for the file containing crash logs
            var filename = string.Format("log_{0:yyyy-MM-dd_HH-mm-ss}_{1}_{2}.txt", DateTime.Now, logSessionId, logClientId);
            // Without an info file both ids are empty, so the name ends in two bare underscores
            // before .txt.
            var filePath = PathUtils.Combine(crashLogsPath, filename);

            //ready to create log otherwise avoid duplicate log cration
            if (!File.Exists(filePath))
            {
                // The name only goes down to the second, so a second crash with the same ids in
                // the same second is not written and the first file is kept.
                using (StreamWriter streamWriter = File.CreateText(filePath))
                {
                    streamWriter.Write(exceptionMessageBuilder.ToString());
                }
            }
        }
    }
}
