/*
 * The web screens' side of the app: the address of the page that shows a display on the local
 * server (index.htm of the web screens, with ?display=<name> for a display other than the first),
 * the requests to open a display, which the app's navigation listens to, and the stack of the
 * displays open, the last on top.
 */
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObvaVex.Commissioning.WebServices.Atvise.Services
{
    /// <summary>
    /// Manager of the displays of the web screens
    /// </summary>
    public class AtviseManager
    {
        #region Fields / Attributes

        private const string ROOT_PAGE = "index.htm";

        private readonly List<string> displaysStack = new List<string>();
        private LocalServersManager localServersManager;

        #endregion

        #region Events

        /// <summary>
        /// Raised when a web screen asks to open a display
        /// </summary>
        public event EventHandler<OpenDisplayRequest> OpenDisplayRequested;

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets the codes of the displays open, the first opened first
        /// </summary>
        public IEnumerable<string> DisplaysCodesOnStack
        {
            get
            {
                lock (displaysStack)
                {
                    return displaysStack.ToArray();
                }
            }
        }

        private LocalServersManager LocalServersManager => localServersManager ?? (localServersManager = IoC.Instance.Resolve<LocalServersManager>());

        #endregion

        #region Methods

        /// <summary>
        /// Gets the address of the page that shows a display.
        /// </summary>
        /// <param name="displayName">The display, or null for the first one.</param>
        /// <returns>The address on the local server.</returns>
        public string GetWebContentUrl(string displayName = null)
        {
            return LocalServersManager.BaseUrl + ROOT_PAGE + (displayName == null ? string.Empty : "?display=" + Uri.EscapeDataString(displayName));
        }

        /// <summary>
        /// Tells the app that a web screen asks to open a display.
        /// </summary>
        /// <param name="request">The request of the web screen.</param>
        public void NotifyOpenDisplayRequested(OpenDisplayRequest request)
        {
            OpenDisplayRequested?.Invoke(this, request);
        }

        /// <summary>
        /// Puts an open display on top of the stack.
        /// </summary>
        /// <param name="displayCode">The display.</param>
        public void AddDisplayToStack(string displayCode)
        {
            lock (displaysStack)
            {
                displaysStack.Add(displayCode);
            }
        }

        /// <summary>
        /// Removes the display on top of the stack, as it closes.
        /// </summary>
        /// <returns>The display now on top, which shows again, or null if none is left.</returns>
        public string RemoveAndGetLastStackDisplay()
        {
            lock (displaysStack)
            {
                if (displaysStack.Count > 0)
                {
                    displaysStack.RemoveAt(displaysStack.Count - 1);
                }

                return displaysStack.LastOrDefault();
            }
        }

        /// <summary>
        /// Empties the stack.
        /// </summary>
        public void Clear()
        {
            lock (displaysStack)
            {
                displaysStack.Clear();
            }
        }

        #endregion
    }
}
