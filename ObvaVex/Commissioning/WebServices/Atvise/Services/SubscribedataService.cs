using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Commissioning.WebServices.Atvise.DataAccessLayer.Request;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response;
using System;
using System.Collections.Generic;
using System.Net;

namespace ObvaVex.Commissioning.WebServices.Atvise.Services
{
    /// <summary>
    /// Implements a web service for Subscribedata <see cref="IAtviseResponseService"/> service.
    /// </summary>
    public class SubscribedataService : IAtviseResponseService
    {
        private readonly WorkspaceDesignerViewModel workspaceDesigner;

        /// <summary>
        /// Initialize a new instance of class <see cref="SubscribedataService"/>.
        /// </summary>
        /// <param name="workspaceDesigner">View model of the workspace designer view.</param>
        public SubscribedataService(WorkspaceDesignerViewModel workspaceDesigner)
        {
            if (workspaceDesigner == null) throw new ArgumentNullException(nameof(workspaceDesigner));
            this.workspaceDesigner = workspaceDesigner;
        }

        /// <summary>
        /// Compose response to a Subscribedata request.
        /// </summary>
        /// <param name="request">Request to handle.</param>
        /// <returns>Response to be sent to Atvise.</returns>
        public object ComposeAtviseResponse(HttpListenerRequest request)
        {
            var dal = new SubscribedataRequestDAL();
            var atviseRequest = dal.ReadAtviseRequestData(request);
            var response = new SubscribedataResponse();

            var results = new List<SubscribedataResponseResult>();
            if (atviseRequest.address!= null)
            {
                for (int index = 0; index < atviseRequest.address.Length; index++)
                {
                    var parameterName = AtviseUtilities.GetParameterTrimmedName(atviseRequest.address[index]);
                    var result = new SubscribedataResponseResult();
                    results.Add(result);
                    if (workspaceDesigner.ActiveProfile.TryGetParameter(parameterName, out var parameter))
                    {
                        result.error = 0;
                    }
                    else
                    {
                        result.error = 301;
                    }
                }
            }

            response.result = results.ToArray();
            return response;
        }
    }
}
