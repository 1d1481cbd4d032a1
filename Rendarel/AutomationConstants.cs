/*
 * Holds the UI automation identifiers, grouped by screen area: dialogs, master page, lists, bottom
 * bar tabs, NFC and connection views. Each value is the same text as its field name, so a test can
 * find an element by the identifier it sees in code. Some values serve as prefixes, as
 * MasterPageItem does when it appends an underscore and the item title.
 */
using System.Collections.Generic;

namespace Rendarel
{
    /// <summary>
    /// The fields are static but neither const nor readonly, so any code can reassign them at run
    /// time, and every reader then sees the new value.
    /// </summary>
    public static class AutomationConstants
    {
        #region [Common]
        public static string ID_ChooseConnection = "ID_ChooseConnection";
        #endregion

        #region [Dialogs]
        /// <summary>
        /// Dialog identifiers: the four alarm detail fields, plus the positive and negative
        /// buttons.
        /// </summary>
        public static string ID_ALM_DIALOG_CODE = "ID_ALM_DIALOG_CODE";
        public static string ID_ALM_DIALOG_DESC = "ID_ALM_DIALOG_DESC";
        public static string ID_ALM_DIALOG_START_VAL = "ID_ALM_DIALOG_START_VAL";
        public static string ID_ALM_DIALOG_STOP_VAL = "ID_ALM_DIALOG_STOP_VAL";
        public static string ID_DIALOG_BUTTON_POSITIVE = "ID_DIALOG_BUTTON_POSITIVE";
        public static string ID_DIALOG_BUTTON_NEGATIVE = "ID_DIALOG_BUTTON_NEGATIVE";
        #endregion

        #region [Master Page]
        /// <summary>
        /// Base ID only; MasterPageItem.ContentDescription appends "_" and the title, so each menu
        /// row gets its own ID.
        /// </summary>
        public static string ID_MASTER_PAGE_ITEM = "ID_MASTER_PAGE_ITEM";
        #endregion

        #region [Custom Input Dialogs]
        public static string ID_CUSTOM_INPUT_DIALOG_SWITCH = "ID_CUSTOM_INPUT_DIALOG_SWITCH";
        #endregion

        #region [Lists]
        public static string ID_ALM_ACTIVE_LIST_ELEMENT = "ID_ALM_ACTIVE_LIST_ELEMENT";
        public static string ID_ALM_HISTORY_LIST_ELEMENT = "ID_ALM_HISTORY_LIST_ELEMENT";
        public static string ID_CONN_LIST_ELEMENT = "ID_CONN_LIST_ELEMENT";
        public static string ID_LIST_VARIABLES = "ID_LIST_VARIABLES";
        #endregion

        #region [BottomBar]
        /// <summary>
        /// One ID per bottom bar tab, grouped by section: alarms, configurations, connection types,
        /// info and settings.
        /// </summary>
        public static string ID_BOTTOMBAR_TAB_ALM_ACTIVE = "ID_BOTTOMBAR_TAB_ALM_ACTIVE";
        public static string ID_BOTTOMBAR_TAB_ALM_HISTORY = "ID_BOTTOMBAR_TAB_ALM_HISTORY";

        public static string ID_BOTTOMBAR_TAB_CONF_CLONE = "ID_BOTTOMBAR_TAB_CONF_CLONE";
        public static string ID_BOTTOMBAR_TAB_CONF_PERSONAL = "ID_BOTTOMBAR_TAB_CONF_PERSONAL";
        public static string ID_BOTTOMBAR_TAB_CONF_FACTORY = "ID_BOTTOMBAR_TAB_CONF_FACTORY";

        public static string ID_BOTTOMBAR_TAB_CONN_NFC = "ID_BOTTOMBAR_TAB_CONN_NFC";
        public static string ID_BOTTOMBAR_TAB_CONN_BLE = "ID_BOTTOMBAR_TAB_CONN_BLE";
        public static string ID_BOTTOMBAR_TAB_CONN_REMOTE = "ID_BOTTOMBAR_TAB_CONN_REMOTE";
        public static string ID_BOTTOMBAR_TAB_CONN_WIFI = "ID_BOTTOMBAR_TAB_CONN_WIFI";

        public static string ID_BOTTOMBAR_TAB_INFO_APP = "ID_BOTTOMBAR_TAB_INFO_APP";
        public static string ID_BOTTOMBAR_TAB_INFO_DEV = "ID_BOTTOMBAR_TAB_INFO_DEV";

        public static string ID_BOTTOMBAR_TAB_SET_APP = "ID_BOTTOMBAR_TAB_SET_APP";
        public static string ID_BOTTOMBAR_TAB_SET_DEV = "ID_BOTTOMBAR_TAB_SET_DEV";
        #endregion

        #region [NFC]
        public static string ID_NFC_ANIMATION = "ID_NFC_ANIMATION";
        #endregion

        #region [System List Elements]
        /// <summary>
        /// Element IDs for rows in the info, settings, variable and configuration lists.
        /// </summary>
        public static string ID_INFO_LIST_ELEMENT = "ID_INFO_LIST_ELEMENT";
        public static string ID_SET_LIST_ELEMENT = "ID_SET_LIST_ELEMENT";
        public static string ID_VAR_LIST_ELEMENT = "ID_VAR_LIST_ELEMENT";
        public static string ID_CONF_LIST_ELEMENT = "ID_CONF_LIST_ELEMENT";
        #endregion

        #region [Connection ListView]
        public static string ID_LIST_BLE_DEVICES = "ID_LIST_BLE_DEVICES";
        #endregion
    }
}
