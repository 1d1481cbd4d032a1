/*
 * Bridges the shared NFC adapter to the Android NFC manager. When pending requests are processed
 * while connected and the manager is not paused, an action passed to TaskUtils.DoAction either
 * manages a pending request not yet performed or, failing that, reads a new one.
 */
using System;
using ObvaVex.Mobile.NFC;
using ObvaVex.Utils;
using Rendarel.Droid.Services;
using Rendarel.NFC;

namespace Rendarel.Droid.NFC
{
    public class SToneNFC : BaseNFCAdapter
    {
        private readonly DroidNFCManager nfcManager = null;
        readonly object SyncRoot = new object();

        // Creates an instance of SToneNFC class.
        public SToneNFC(BaseNFCManager nfcManager) : base()
        {
            if (nfcManager == null)
                throw new ArgumentNullException("nfcManager");
            // Any manager that is not a DroidNFCManager makes this cast throw
            // InvalidCastException.
            this.nfcManager = (DroidNFCManager)nfcManager;
        }

        // Process pending requests.
        protected override void ProcessNfcPendigRequests()
        {
            // Process request.
            if (IsConnected && !nfcManager.IsPaused)
            {
                TaskUtils.DoAction(() =>
                {
                    // SyncRoot keeps the check and the action together, so overlapping calls
                    // cannot both act on the same pending request.
                    lock (SyncRoot)
                    {
                        if (nfcManager.PendingRequest != null && 
                            !nfcManager.PendigRequestAlreadyPerformed())
                        {
                            nfcManager.ManageRequest();
                            return;
                        }

                        nfcManager.ReadRequest();
                    }
                }, "ProcessNfcPendigRequests");
            }
        }
    }
}
