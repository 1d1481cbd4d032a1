/* The EditParameter web service: the app shows its editor of the parameter that a web screen names. */
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Commissioning.WebServices.Atvise.DataAccessLayer.Request;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response;
using System;
using System.Net;

namespace ObvaVex.Commissioning.WebServices.Atvise.Services
{
    /// <summary>
    /// Base of the web service that edits a parameter in the app
    /// </summary>
    public abstract class BaseEditParameterService : IAtviseResponseService
    {
        protected readonly WorkspaceDesignerViewModel workspaceDesignerViewModel;

        /// <summary>
        /// Initialize a new instance of class <see cref="BaseEditParameterService"/>.
        /// </summary>
        /// <param name="workspaceDesignerViewModel">Workspace designer to handle the service.</param>
        protected BaseEditParameterService(WorkspaceDesignerViewModel workspaceDesignerViewModel) =>
            this.workspaceDesignerViewModel = workspaceDesignerViewModel ?? throw new ArgumentNullException(nameof(workspaceDesignerViewModel));

        /// <summary>
        /// Compose response to an EditParameter request.
        /// </summary>
        /// <param name="request">Request to handle.</param>
        /// <returns>Response to be sent to the web screen.</returns>
        public object ComposeAtviseResponse(HttpListenerRequest request)
        {
            var atviseRequest = new AtviseRequestDAL<EditParameterRequest>().ReadAtviseRequestData(request);
            if (!workspaceDesignerViewModel.ActiveProfile.TryGetParameter(AtviseUtilities.GetParameterTrimmedName(atviseRequest.paramName), out var parameter))
            {
                return new EditParameterResponse { result = EditParameterResponseResult.notFound };
            }

            ShowEditParameterView(parameter);
            return new EditParameterResponse { result = EditParameterResponseResult.shown };
        }

        /// <summary>
        /// Shows the editor of a parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        protected abstract void ShowEditParameterView(ProfileParameter parameter);
    }
}
