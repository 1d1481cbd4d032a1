/*
 * Shows local notifications of the platform.
 */
using System.Collections.Generic;

namespace Rendarel.Services.Contracts
{
    public interface INotificationService
    {
        /// <summary>
        /// Shows a notification; its argument "NotificationLandingPageKey" names the view model that a tap opens
        /// </summary>
        void Notify(string title, int id, Dictionary<string, string> args);
    }
}
