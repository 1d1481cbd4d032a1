/*
 * Alarm record for display, which exposes its start and end times as two-line text split between
 * date and time.
 */
using System;
using System.Globalization;

namespace Rendarel.ViewModels.DataModel
{
    public class AlarmInfoModel
    {
        public int Id { get; set; }
        public String AlarmCode { get; set; }
        public String AlarmName { get; set; }
        public String Description { get; set; }
        public DateTime? DateTimeStart { get; set; }
        public DateTime? DateTimeEnd { get; set; }
        public String DateTimeStartText
        {
            get
            {
                // Uses the short "g" format in the default UI culture; if no default is set the
                // provider is null and the current culture applies. A null DateTimeStart gives
                // empty text, which has no space and is returned as is.
                String text = (this.DateTimeStart != null) ? this.DateTimeStart.Value.ToString("g", CultureInfo.DefaultThreadCurrentUICulture) : string.Empty;
                String textWithLineBreak = text;

                int indexOfSpace = text.IndexOf(" ");
                // Only the first space is replaced: en-US "6/15/2009 1:45 PM" becomes "6/15/2009",
                // a newline, then "1:45 PM".
                if (indexOfSpace != -1)
                    textWithLineBreak = text.Substring(0, indexOfSpace) + Environment.NewLine + text.Substring(indexOfSpace + 1);


                return textWithLineBreak;
            }
        }
        /// <summary>
        /// Same formatting and split as DateTimeStartText, applied to DateTimeEnd.
        /// </summary>
        public String DateTimeEndText
        {
            get
            {
                String text = (this.DateTimeEnd != null) ? this.DateTimeEnd.Value.ToString("g", CultureInfo.DefaultThreadCurrentUICulture) : string.Empty;
                String textWithLineBreak = text;

                int indexOfSpace = text.IndexOf(" ");
                if (indexOfSpace != -1)
                    textWithLineBreak = text.Substring(0, indexOfSpace) + Environment.NewLine + text.Substring(indexOfSpace + 1);


                return textWithLineBreak;
            }
        }
        public bool IsActive { get; set; }
    }
}
