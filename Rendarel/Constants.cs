/*
 * Shared compile-time constants for the app: content types, the EULA version, layout sizes, iOS
 * context menu styling, notification keys, image resource names, and logging folder and file
 * names. All members are const, so each value is copied into every caller when that caller is
 * built, and changing one means rebuilding the callers. Most image names are plain file names
 * ending in .png.
 */
using System.Collections.Generic;

namespace Rendarel
{
    /// <summary>
    /// A non-static class holding only const members, which are reached through the type name, as
    /// in Constants.PDF_CONTENT_TYPE.
    /// </summary>
    public class Constants
    {
        #region [Contents]

        /// <summary>
        /// MIME type paired with the .pdf extension used for manual files.
        /// </summary>
        public const string PDF_CONTENT_TYPE = "application/pdf";
        public const string MANUALS_EXTENSION = ".pdf";
        #endregion

        #region [EULA]

        /// <summary>
        /// Whole-number version of the EULA; because it is const, a new value reaches other
        /// assemblies only when they are rebuilt.
        /// </summary>
        public const int CURRENT_EULA_VERSION = 1;
        #endregion

        #region [ARMILLA]

        /// <summary>
        /// Timeout in seconds to wait when checking internet connection (used for forcing tenants)
        /// </summary>
        public const int TIMEOUT_INTERNET_CONNECTION_CHECK_IN_SEC = 1000;

        /// <summary>
        /// Heights as doubles in Xamarin.Forms device-independent units.
        /// </summary>
        public const double CONNECTION_TITLE_BAR_HEIGHT = 40;
        public const double ARMILLA_LOGIN_BUTTON_HEIGHT = 50;

        /// <summary>
        /// Bottom navigation metrics: icon size, text area size, text font size and overall bar
        /// height.
        /// </summary>
        public const double BOTTOM_NAVIGATION_IMG_SIZE = 18;
        public const double BOTTOM_NAVIGATION_TEXT_SIZE = 18;
        public const double BOTTOM_NAVIGATION_TEXT_FONT_SIZE = 9;
        public const double BOTTOM_NAVIGATION_BAR_HEIGHT = 50;
        #endregion


        #region [IOS]

        /// <summary>
        /// iOS context menu styling as floats: row height, corner radius, shadow radius, and shadow
        /// opacity on a 0 to 1 scale (0.23).
        /// </summary>
        public const float IOS_CONTEXT_MENU_CELL_HEIGHT = 44f;
        public const float IOS_CONTEXT_MENU_CORNER_RADIUS = 15f;
        public const float IOS_CONTEXT_MENU_SHADOW_RADIUS = 4f;
        public const float IOS_CONTEXT_MENU_SHADOW_OPACITY = 0.23f;

        /// <summary>
        /// Reuse identifier for the context menu table cells; the same text must be used when cells
        /// are registered and when they are dequeued.
        /// </summary>
        public const string IOS_CONTEXT_MENU_CELL_IDENTIFIER = "TableCell";

        #endregion


        #region [NOTIFICATIONS]

        /// <summary>
        /// Key names for the notification action and landing page entries; each value matches its
        /// field name.
        /// </summary>
        public const string NotificationActionKey = "NotificationActionKey";
        public const string NotificationLandingPageKey = "NotificationLandingPageKey";
        /// <summary>
        /// Fixed integer ID for the content update notification.
        /// </summary>
        public const int ContentUpdateAvailableNotificationID = 2001;

        #endregion


        #region [Common UI]
        /// <summary>
        /// Suffix marking disabled variants; the explicit disabled icon names below put it before
        /// the .png extension, as in ic_toolbar_add_disabled.png.
        /// </summary>
        public const string DISABLED = "_disabled";

        // CloudServices
        public const string DROPBOX_ICON = "ic_dropbox.png";
        public const string GOOGLE_DRIVE_ICON = "ic_google_drive.png";
        public const string ONE_DRIVE_ICON = "ic_one_drive.png";

        //Toolbar
        public const string TOOLBAR_MENU_ICON = "ic_toolbar_menu.png";
        public const string TOOLBAR_ADD_ICON = "ic_toolbar_add.png";
        public const string TOOLBAR_ADD_DISABLED_ICON = "ic_toolbar_add_disabled.png";
        public const string TOOLBAR_ALARMS_ICON = "ic_toolbar_alarms.png";
        public const string TOOLBAR_ALERT_ICON = "ic_toolbar_alert.png";
        public const string TOOLBAR_APPLY_ICON = "ic_toolbar_apply.png";
        public const string TOOLBAR_APPLY_CHANGES_ICON = "ic_toolbar_apply_changes.png";
        public const string TOOLBAR_SAVE_ICON = "ic_toolbar_save.png";
        public const string TOOLBAR_SEND_ICON = "ic_toolbar_send.png";

        //Menu
        public const string MENU_ICON = "ic_menu.png";
        public const string MENU_ALARMS_ICON = "ic_menu_bell.png";
        public const string MENU_CLONE_ICON = "ic_menu_clone.png";
        public const string MENU_CONFIGURATIONS_ICON = "ic_menu_configuration.png";
        public const string MENU_CONNECT_ICON = "ic_menu_connect.png";
        public const string MENU_DISCONNECT_ICON = "ic_menu_disconnect.png";
        public const string MENU_DOCUMENTS_ICON = "ic_menu_documents.png";
        public const string MENU_HOME_ICON = "ic_menu_home.png";
        public const string MENU_INFO_ICON = "ic_menu_info.png";
        public const string MENU_LIST_ICON = "ic_menu_list.png";
        public const string MENU_REGISTRATION_ICON = "ic_menu_registration.png";
        public const string MENU_SETTINGS_ICON = "ic_menu_settings.png";
        public const string MENU_TIME_ICON = "ic_menu_time.png";
        public const string MENU_UPDATE_ICON = "ic_menu_update.png";
        public const string MENU_CONTENT_ICON = "ic_menu_content.png";

        // Navigation
        public const string NAVIGATION_ICON_PREFIX = "navigation_icon";

        // Actions
        public const string ARROW_NEXT_ICON = "ic_arrow_next.png";
        public const string CANCEL_ICON = "ic_cancel.png";
        public const string SEARCH_ICON = "ic_search.png";
        public const string UPLOAD_ICON = "ic_upload.png";

        public const string ACTION_MENU_ICON = "ic_action_menu.png";


        // Tabs
        public const string TAB_ALARMS_ACTIVE_ICON = "ic_tab_alarms_live.png";
        public const string TAB_ALARMS_HISTORY_ICON = "ic_tab_alarms_history.png";
        public const string TAB_CONFIGURATION_USER_ICON = "ic_tab_conf_user.png";
        public const string TAB_CONFIGURATION_CLONE_ICON = "ic_tab_conf_clone.png";
        public const string TAB_CONFIGURATION_FACTORY_ICON = "ic_tab_conf_factory.png";
        /// <summary>
        /// Disabled variants of the three configuration tab icons, each the enabled name with
        /// _disabled before the extension.
        /// </summary>
        public const string TAB_CONFIGURATION_USER_ICON_DISABLED = "ic_tab_conf_user_disabled.png";
        public const string TAB_CONFIGURATION_CLONE_ICON_DISABLED = "ic_tab_conf_clone_disabled.png";
        public const string TAB_CONFIGURATION_FACTORY_ICON_DISABLED = "ic_tab_conf_factory_disabled.png";

        // States
        public const string SIGNAL_STRENGTH_0 = "ic_signal_0.png";
        /// <summary>
        /// One image per signal level, numbered 0 through 4.
        /// </summary>
        public const string SIGNAL_STRENGTH_1 = "ic_signal_1.png";
        public const string SIGNAL_STRENGTH_2 = "ic_signal_2.png";
        public const string SIGNAL_STRENGTH_3 = "ic_signal_3.png";
        public const string SIGNAL_STRENGTH_4 = "ic_signal_4.png";
        public const string STATE_ERROR = "ic_state_error.png";
        public const string STATE_SUCCESS = "ic_state_success.png";
        public const string STATE_UPDATE = "ic_state_update.png";

        //BottomBar
        public const string BOTTOMBAR_NFC = "ic_bottombar_nfc.png";
        public const string BOTTOMBAR_BLE = "ic_bottombar_ble.png";
        public const string BOTTOMBAR_WIFI = "ic_bottombar_wifi.png";
        public const string BOTTOMBAR_REMOTE = "ic_bottombar_remote.png";
        public const string BOTTOMBAR_DEVICE = "ic_bottombar_device.png";
        public const string BOTTOMBAR_CONTROLLER = "ic_bottombar_controller.png";

        // Config List
        public const string CONFIGURTION_LIST_FOLDER_ICON = "ic_folder.png";
        /// <summary>
        /// Icons for configuration list rows; ConfigurationListView_ElementAdapter.LeftIcon picks
        /// the back folder, file or folder icon.
        /// </summary>
        public const string CONFIGURTION_LIST_FILE_ICON = "ic_configuration.png";
        public const string CONFIGURATION_LIST_BACK_FOLDER_ICON = "ic_parent_folder.png";

        // Icons for remote connection
        public const string REMOTE_TENANT = "ic_remote_tenant_blue.png";
        /// <summary>
        /// Field icons for the remote connection form: tenant, username and password.
        /// </summary>
        public const string REMOTE_USERNAME = "ic_remote_username_blue.png";
        public const string REMOTE_PASSWORD = "ic_remote_password_blue.png";

        // Background
        public const string GRADIENT_BACKGROUND = "gradient_background.png";

        // Logos
        public const string ARMILLA_LOGO = "armilla_logo.png";
        public const string TERA_LOGO = "tera_logo.png";

        public const string ICON = "app_icon.png";

        /// <summary>
        /// Given without a file extension, unlike most image names here.
        /// </summary>
        public const string DEVICE_PLACEHOLDER = "ic_device_placeholder";

        #endregion

        #region [Logging]
        /// <summary>
        /// Logging names: two S3_ folder names, three local folders, the export file prefix, two
        /// log file names and the log cache database file name.
        /// </summary>
        public const string S3_FOLDER_CRASH_LOGS = "crash-logs";
        public const string S3_FOLDER_DEV_SYS_ERRS = "device-system-errors";
        public const string FOLDER_LOG_INFOS = "LogInfos";
        public const string FOLDER_CRASH_LOGS = "CrashLogsQueue";
        public const string FOLDER_NAV_LOGS = "NavigationLogs";
        public const string LOG_EXPORT_DEFAULT_FILE_PREFIX = "PeriodicLogsExport";
        public const string LOGFILE_INFO = "logInfos.nfo";
        public const string LOGFILE_NAV_HISTORY = "nav-history.txt";
        public const string LOG_DB_NAME = "logCache.db";
        #endregion
    }
}
