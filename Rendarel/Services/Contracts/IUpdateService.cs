/*
 * Runs a firmware update of the connected device in the background. The platform layer
 * implements it (DroidUpdateService).
 */
using System;
using ObvaVex.Components.Services;

namespace Rendarel.Services.Contracts
{
    /// <summary>
    /// Updates the firmware of the connected device
    /// </summary>
    public interface IUpdateService
    {
        /// <summary>
        /// Flashes the package at <paramref name="filePath"/>; <paramref name="onFinish"/> is told the error text, or null
        /// </summary>
        void Update(MobileWorkspace mobileWorkspace, Action<string> onFinish, string filePath, LoadingOperation operation);
    }
}
