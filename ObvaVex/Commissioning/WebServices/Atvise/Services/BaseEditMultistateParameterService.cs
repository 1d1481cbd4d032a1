/* The EditMultistateParameter web service: the app offers the user the choices that a web screen gives for a parameter. */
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
    /// Base of the web service that chooses the value of a multistate parameter in the app
    /// </summary>
    public abstract class BaseEditMultistateParameterService : IAtviseResponseService
    {
        protected readonly WorkspaceDesignerViewModel workspaceDesignerViewModel;

        /// <summary>
        /// Initialize a new instance of class <see cref="BaseEditMultistateParameterService"/>.
        /// </summary>
        /// <param name="workspaceDesignerViewModel">Workspace designer to handle the service.</param>
        protected BaseEditMultistateParameterService(WorkspaceDesignerViewModel workspaceDesignerViewModel) =>
            this.workspaceDesignerViewModel = workspaceDesignerViewModel ?? throw new ArgumentNullException(nameof(workspaceDesignerViewModel));

        /// <summary>
        /// Compose response to an EditMultistateParameter request.
        /// </summary>
        /// <param name="request">Request to handle.</param>
        /// <returns>Response to be sent to the web screen.</returns>
        public object ComposeAtviseResponse(HttpListenerRequest request)
        {
            var atviseRequest = new AtviseRequestDAL<EditMultistateParameterRequest>().ReadAtviseRequestData(request);
            if (!workspaceDesignerViewModel.ActiveProfile.TryGetParameter(AtviseUtilities.GetParameterTrimmedName(atviseRequest.paramName), out var parameter))
            {
                return new EditMultistateParameterResponse { result = EditMultistateParameterResponseResult.notFound };
            }

            ShowEditMultistateParameterView(parameter, atviseRequest.index ?? new string[0], atviseRequest.values ?? new string[0]);
            return new EditMultistateParameterResponse { result = EditMultistateParameterResponseResult.shown };
        }

        /// <summary>
        /// Lets the user choose the value of a parameter.
        /// </summary>
        /// <param name="profileParameter">The parameter.</param>
        /// <param name="index">The value of each choice, or one prefix that the position of the choice follows.</param>
        /// <param name="values">The labels of the choices.</param>
        protected abstract void ShowEditMultistateParameterView(ProfileParameter profileParameter, string[] index, string[] values);
    }
}
