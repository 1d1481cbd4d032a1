using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Commissioning.WebServices.Atvise.DataAccessLayer.Request;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response;
using System;
using System.Net;

namespace ObvaVex.Commissioning.WebServices.Atvise.Services
{
    /// <summary>
    /// Implements a web service for GetEnumDescription <see cref="IAtviseResponseService"/> service.
    /// </summary>
    public class GetEnumDescriptionService : IAtviseResponseService
    {
        protected readonly WorkspaceDesignerViewModel workspaceDesignerViewModel;

        /// <summary>
        /// Initialize a new instance of class <see cref="GetEnumDescriptionService"/>.
        /// </summary>
        /// <param name="workspaceDesignerViewModel">Workspace designer  to handle the service.</param>
        public GetEnumDescriptionService(WorkspaceDesignerViewModel workspaceDesignerViewModel) => 
            this.workspaceDesignerViewModel = workspaceDesignerViewModel ??
                throw new ArgumentNullException(nameof(workspaceDesignerViewModel));

        /// <summary>
        /// Compose response to a GetEnumDescription request.
        /// </summary>
        /// <param name="request">Request to handle.</param>
        /// <returns>Response to be sent to Atvise.</returns>
        public object ComposeAtviseResponse(HttpListenerRequest request)
        {
            var parameterInfoResponse = new GetMultistateTextValueResponse();

            var dal = new GetMultistateTextValueRequestDAL();
            var atviseRequest = dal.ReadAtviseRequestData(request);
            atviseRequest.paramName = AtviseUtilities.GetParameterTrimmedName(atviseRequest.paramName);
            if (workspaceDesignerViewModel.ActiveProfile.TryGetParameter(atviseRequest.paramName, out var parameter) && parameter is { })
            {
                parameterInfoResponse.result = parameter.MultistateValue;
            }

            return parameterInfoResponse;
        }
    }
}
