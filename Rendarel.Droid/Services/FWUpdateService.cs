/*
 * Runs a firmware update in a bound service that is moved to the foreground with a notification,
 * so the system is less likely to stop it during the update. ExecuteUpdateAsync starts the work on
 * a background task and returns at once. The Updating flag makes any call during a running update
 * do nothing. The flag is cleared and the notification removed when the work ends. Legacy targets
 * are flashed through a bootloader from a temporary folder the zip is extracted into; other
 * targets use the workspace's own download routine. The caller gets the result only as the error
 * string passed to onFinish, which is null when no error was recorded.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Rendarel.Droid.Helpers;
using Rendarel.Modbus;
using Applica.Resources;
using Rendarel.Services;
using Rendarel.Utils;
using ObvaVex.Components.Services;
using ObvaVex.Utils;
using System;
using ZipUtils = ObvaVex.Compression.ZipUtils;
using PathUtils = ObvaVex.Utils.PathUtils;
using ApplicationInstance = Android.App.Application;

namespace Rendarel.Droid.Services
{
    /// <summary>
    /// Represents a service on which the firmware update is executed
    /// </summary>
    [Service]
    public class FWUpdateService : Service
    {
        /// <summary>
        /// Id under which the foreground notification is posted.
        /// </summary>
        private const int NOTIFICATION_ID = 1069;

        private bool Updating { get; set; }

        public override Android.OS.IBinder OnBind(Android.Content.Intent intent)
        {
            // Each bind returns a binder holding this instance, which is how DroidUpdateService
            // reaches ExecuteUpdateAsync.
            return new UpdateServiceBinder(this);
        }

        public void ExecuteUpdateAsync(MobileWorkspace mobileWorkspace, Action<string> onFinish, string filePath, LoadingOperation operation)
        {
            // A call during a running update returns without starting work or calling onFinish.
            if (!Updating)
            {
                Updating = true;
                Android.App.Notification.Builder builder = null;

                // From API 26 a notification needs a channel; the channel id is the class name,
                // and the builder uses the same id.
                if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
                {
                    NotificationManager notificationManager = GetSystemService(Android.Content.Context.NotificationService) as NotificationManager;
                    notificationManager.CreateNotificationChannel(NotificationHelper.CreateNotificationChannel(nameof(FWUpdateService)));

                    builder = new Android.App.Notification.Builder(this, nameof(FWUpdateService));
                }
                else
                {
                    builder = new Android.App.Notification.Builder(this);
                }

                Android.App.Notification notification = builder.SetContentTitle("Controlla")
                    .SetSmallIcon(Resource.Drawable.app_icon)
                    .SetLargeIcon(Android.Graphics.Drawables.Icon.CreateWithResource(ApplicationContext, 2130837587))
                    .SetContentText(ApplicaStrings.UpdateFirmware)
                    .Build();

                // Runs before the background task starts, so the service is already in the
                // foreground when flashing begins.
                StartForeground(NOTIFICATION_ID, notification);
                TaskUtils.DoAction(() =>
                {
                    try
                    {
                        string error = null;

                        if(mobileWorkspace.LegacyTarget)
                        {
                            // The temporary folder is deleted before extraction and again
                            // afterwards, so files from an earlier run never mix with the new
                            // ones.
                            string targetWorkingDirectory = PathUtils.Combine(mobileWorkspace.PlatformService.ApplicationReservedDirectory, "firmwareTMP");
                            try
                            {
                                // Modbus monitoring is stopped before flashing and is not
                                // restarted here.
                                mobileWorkspace.LegacyManager.ModbusManager?.StopMonitoring();

                                if (System.IO.Directory.Exists(targetWorkingDirectory))
                                    System.IO.Directory.Delete(targetWorkingDirectory, true);
                                System.IO.Directory.CreateDirectory(targetWorkingDirectory);

                                var extractionOutcome = ZipUtils.ExtractZipFile(filePath, targetWorkingDirectory);
                                // A failed extraction becomes an exception; the handler below
                                // turns it into the update-failed text followed by the invalid-zip
                                // message.
                                if (!extractionOutcome.Success)
                                    throw new Exception(ApplicaStrings.InvalidZipFile);

                                BootLoaderManager bootloaderManager = new BootLoaderManager(mobileWorkspace.LegacyManager.ModbusMaster);

                                bootloaderManager.Progress += (s, e) =>
                                {
                                    // Progress is passed on as uploaded and total bytes when an
                                    // operation is given.
                                    operation?.UpdateProgress(e.UploadedBytes, e.TotalBytes);
                                };
                                var outcome = bootloaderManager.Start(targetWorkingDirectory, filePath);
                                // FAILED and INVALID_FILESYSTEM get the update-failed prefix.
                                // INVALID_REQUEST passes its message unchanged. Any other response
                                // leaves error null, which the caller receives as success.
                                switch (outcome.Response)
                                {
                                    case OperationResponse.FAILED:
                                    case OperationResponse.INVALID_FILESYSTEM:
                                        error = $"{ApplicaStrings.UpdateFailed}: {outcome.Message}";
                                        break;
                                    case OperationResponse.INVALID_REQUEST:
                                        error = outcome.Message;
                                        break;
                                }
                            }
                            catch (Exception e)
                            {
                                error = $"{ApplicaStrings.UpdateFailed}: {e.Message}";
                            }
                            finally
                            {
                                if (System.IO.Directory.Exists(targetWorkingDirectory))
                                    System.IO.Directory.Delete(targetWorkingDirectory, true);
                            }
                        }
                        else
                        {
                            // The routine's return value is used directly as the error text.
                            error = mobileWorkspace.FullDownloadSmart(filePath, operation);
                        }
                        
                        onFinish?.Invoke(error);
                    }
                    catch (Exception e)
                    {
                        // Exceptions not caught by the legacy handler, such as one from
                        // FullDownloadSmart, reach the caller as their bare message.
                        onFinish?.Invoke(e.Message);
                    }
                    finally
                    {
                        // Runs whatever the outcome, removing the notification and allowing the
                        // next update.
                        StopForeground(true);
                        Updating = false;
                    }
                }, "ExecuteUpdateAsync");
            }
        }
    }
}
