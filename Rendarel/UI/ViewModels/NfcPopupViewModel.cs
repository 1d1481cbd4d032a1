/*
 * Shows a popup while one NFC operation is pending. Assigning NfcRequest starts the matching
 * NFCManager request. The constructor subscribes to the manager's completion events, and any of
 * them closes the popup and raises OperationCompleted. Cancel clears the pending request and
 * closes the popup, and OnDispose detaches every handler.
 */
using Rendarel.NFC.Events;
using Rendarel.ViewModels.BaseClasses;
using Rendarel.ViewModels.DataModel;
using ObvaVex.Components.Commands;
using ObvaVex.Mobile.NFC.Events;
using System;

namespace Rendarel.UI.ViewModels
{
    public class NfcPopupViewModel : CustomPopupViewModel
    {
        public event EventHandler OperationCompleted;
        private NfcRequest nfcRequest;
        public NfcRequest NfcRequest
        {
            get { return this.nfcRequest; }
            set
            {
                // SetProperty returns true only when the value changes, so assigning the current
                // value again starts no new request. Values other than Read, Write and Auth start
                // none.
                if (this.SetProperty(ref this.nfcRequest, value))
                {
                    switch (nfcRequest)
                    {
                        case NfcRequest.Read:
                            NFCManager.ReadRequest();
                            break;
                        case NfcRequest.Write:
                            NFCManager.WriteRequest();
                            break;
                        case NfcRequest.Auth:
                            NFCManager.AuthenticateRequest();
                            break;
                    }
                }
            }
        }

        public NfcPopupViewModel()
            : base()
        {        
            CancelText = Resources.RendarelStrings.Cancel;
            NFCManager.NfcReadDataCompleted += this.NfcService_NfcReadDataCompleted;
            NFCManager.NfcWriteCompleted += this.NfcService_NfcOperationCompleted;
            NFCManager.NfcAuthCompleted += this.NfcService_NfcOperationCompleted;
            NFCManager.NfcWriteHeaderCompleted += this.NfcService_NfcOperationCompleted;
            NFCManager.ProjectChanged += this.NFCManager_ProjectChanged;

            // Cancel drops the pending NFC request and then closes the popup. OperationCompleted
            // is not raised on this path.
            onCancel = new DelegateCommand(() => { NFCManager.ClearPendingRequest(); Disappear(); });
        }

        protected override void OnDispose()
        {
            NFCManager.NfcReadDataCompleted -= this.NfcService_NfcReadDataCompleted;
            NFCManager.NfcWriteCompleted -= this.NfcService_NfcOperationCompleted;
            NFCManager.NfcAuthCompleted -= this.NfcService_NfcOperationCompleted;
            NFCManager.NfcWriteHeaderCompleted -= this.NfcService_NfcOperationCompleted;
            NFCManager.ProjectChanged -= this.NFCManager_ProjectChanged;
            base.OnDispose();
        }

        /// <summary>
        /// Adapts the read event's byte[] signature to the shared completion handler. The data read
        /// is discarded here.
        /// </summary>
        private void NfcService_NfcReadDataCompleted(object sender, byte[] e)
        {
            this.NfcService_NfcOperationCompleted(sender, EventArgs.Empty);
        }

        private void NfcService_NfcOperationCompleted(object sender, EventArgs e)
        {
            // The popup closes before listeners are told, so OperationCompleted handlers run with
            // the popup already dismissed.
            Disappear();
            this.OperationCompleted?.Invoke(this, EventArgs.Empty);
        }

        private void NFCManager_ProjectChanged(object sender, NFCHeaderEventArg e)
        {
            // Detaching first keeps a further ProjectChanged from re-entering while the dialog is
            // open. The handler is reattached only when the answer is not Yes; after Yes it stays
            // detached, and the matching -= in OnDispose has no effect.
            NFCManager.ProjectChanged -= this.NFCManager_ProjectChanged;
            this.NfcService_NfcOperationCompleted(sender, null);
            if (this.DialogService.ShowMessage(new ObvaVex.Components.Services.DialogMessageSettings(Resources.RendarelStrings.ProjectChanged,
                               null,
                               ObvaVex.Components.Services.DialogMessageType.Information,
                               ObvaVex.Components.Services.DialogButton.Yes)) == ObvaVex.Components.Services.DialogResult.Yes)
            {
                MobileWorkspace.Close();
            }
            else
                NFCManager.ProjectChanged += this.NFCManager_ProjectChanged;
        }
    }
}
