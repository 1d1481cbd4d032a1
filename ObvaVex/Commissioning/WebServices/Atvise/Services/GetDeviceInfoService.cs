/*
 * Answers a device information request by switching on the requested info name.
 * FirstMonitoringCompleted returns the designer's flag. MachineCode loads the product manifest
 * from the designer's paths and returns its machine code. Any other name yields result 501 with
 * that name in the description. Answers are anonymous objects holding value, result and
 * description, where result 0 means success.
 */
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Commissioning.WebServices.Atvise.DataAccessLayer.Request;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response;
using ObvaVex.Components.Services;
using System.Net;

namespace ObvaVex.Commissioning.WebServices.Atvise.Services
{
    /// <summary>Implements a web service for <see cref="GetDeviceInfo"/> service. </summary>
    public class GetDeviceInfoService : IAtviseResponseService
    {
        /// <summary>
        /// Not null-checked in the constructor; a null designer fails only when a request reaches a
        /// case that uses it.
        /// </summary>
        private WorkspaceDesignerViewModel WorkspaceDesignerViewModel { get; }

        /// <summary> Initialize a new instance of class <see cref="GetDeviceInfoService"/>. </summary>
        /// <param name="workspaceDesignerViewModel">Workspace designer  to handle the service.</param>
        public GetDeviceInfoService(WorkspaceDesignerViewModel workspaceDesignerViewModel)
        {
            WorkspaceDesignerViewModel = workspaceDesignerViewModel;
        }


        /// <summary>Compose response to a GetDeviceInfo request.</summary>
        /// <param name="request">Request to handle.</param>
        /// <returns>Response to be sent to atvise.</returns>
        public object ComposeAtviseResponse(HttpListenerRequest request)
        {
            var requestDal = new GetDeviceInfoDAL();
            GetDeviceInfoRequest atviseRequest = requestDal.ReadAtviseRequestData(request);
            switch (atviseRequest.infoName)
            {
                case "FirstMonitoringCompleted":
                    return new
                    {
                        value = WorkspaceDesignerViewModel.FirstMonitoringCompleted,
                        result = 0,
                        description = ""
                    };
                case "MachineCode":
                    // The manifest is loaded again on every MachineCode request rather than
                    // cached.
                    var manifest = ProductManifest.Load(WorkspaceDesignerViewModel.Paths.ManifestFilePath);
                    // A manifest with a null MachineCode still counts as success and returns an
                    // empty string with result 0.
                    var machineCode = manifest?.MachineCode;
                    // Only a null manifest marks the answer as failed, giving result -1, an empty
                    // value and an error description.
                    var mustReturnError = manifest == null;
                    return new
                    {
                        value = machineCode ?? string.Empty,
                        result = mustReturnError ? -1 : 0,
                        description = mustReturnError ? "Unable to obtain machine code" : string.Empty
                    };
                // The unknown-name answer leaves out the value field altogether.
                default:
                    return new
                    {
                        result = 501,
                        description = $"[GetDeviceInfoRequest] Unhanded infoName: {atviseRequest.infoName}"
                    };
            }
        }
    }
}
