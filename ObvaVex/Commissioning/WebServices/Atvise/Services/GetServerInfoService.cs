using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Commissioning.WebServices.Atvise.DataAccessLayer.Request;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response;
using ObvaVex.Components.Services;
using System.Net;

namespace ObvaVex.Commissioning.WebServices.Atvise.Services
{
    /// <summary>Implements a web service for <see cref="GetServerInfo"/> service. </summary>
    public class GetServerInfoService : IAtviseResponseService
    {
        private WorkspaceDesignerViewModel WorkspaceDesignerViewModel { get; }

        /// <summary> Initialize a new instance of class <see cref="GetServerInfoService"/>. </summary>
        /// <param name="workspaceDesignerViewModel">Workspace designer  to handle the service.</param>
        public GetServerInfoService(WorkspaceDesignerViewModel workspaceDesignerViewModel)
        {
            WorkspaceDesignerViewModel = workspaceDesignerViewModel;
        }

        /// <summary>Compose response to a GetServerInfo request.</summary>
        /// <param name="request">Request to handle.</param>
        /// <returns>Response to be sent to atvise.</returns>
        public object ComposeAtviseResponse(HttpListenerRequest request)
        {
            var requestDal = new GetServerInfoDAL();
            var atviseRequest = requestDal.ReadAtviseRequestData(request);
            switch (atviseRequest.infoName)
            {
                case "ServerVersion":
                    var version = IoC.Instance.Resolve<IPlatformService>().AssemblyVersion;
                    return new
                    {
                        value = version,
                        result = 0,
                        description = ""
                    };

                default:
                    return new
                    {
                        result = 501,
                        description = $"[GetServerInfoRequest] Unhanded infoName: {atviseRequest.infoName}"
                    };
            }

        }
    }

}
