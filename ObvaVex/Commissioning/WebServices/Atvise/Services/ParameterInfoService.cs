/*
 * Answers a request for one property of a profile parameter. The parameter name is trimmed with
 * AtviseUtilities and looked up in the designer's active profile. The property named by paramInfo
 * is then rendered as a string, and units of measure are turned into symbols by the
 * ConversionService. The result is found only when a value was produced, so unknown property
 * names, missing parameters and null properties report notFoundInfo.
 */
using ObvaVex.Commissioning.Services;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Commissioning.WebServices.Atvise.DataAccessLayer.Request;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response;
using System;
using System.Net;

namespace ObvaVex.Commissioning.WebServices.Atvise.Services
{
    /// <summary>
    /// Implements a web service for ParameterInfo <see cref="IAtviseResponseService"/> service. 
    /// </summary>
    public class ParameterInfoService : IAtviseResponseService
    {
        private readonly ConversionService conversionService;
        private readonly WorkspaceDesignerViewModel workspaceDesignerViewModel;

        /// <summary>
        /// Initialize a new instance of class <see cref="ParameterInfoService"/>.
        /// </summary>
        /// <param name="workspaceDesignerViewModel">View model of the workspace designer view.</param>
        /// <param name="conversionService">Service providing the units of measure symbols.</param>
        public ParameterInfoService(WorkspaceDesignerViewModel workspaceDesignerViewModel, ConversionService conversionService)
        {
            if (workspaceDesignerViewModel == null) throw new ArgumentNullException(nameof(workspaceDesignerViewModel));
            if (conversionService == null) throw new ArgumentNullException(nameof(conversionService));

            this.workspaceDesignerViewModel = workspaceDesignerViewModel;
            this.conversionService = conversionService;
        }


        // <summary>
        // Compose response to a ParameterInfo request.
        // </summary>
        // <param name="request">Request to handle.</param>
        // <returns>Response to be sent to Atvise.</returns>
        public object ComposeAtviseResponse(HttpListenerRequest request)
        {
            var dal = new ParameterInfoDAL();
            var atviseRequest = dal.ReadAtviseRequestData(request);
            // Starts as notFoundInfo and is promoted to found only at the end, once a value has
            // been set.
            var response = new ParameterInfoResponse { result = ParameterInfoResponseResult.notFoundInfo };
            string parameterName = AtviseUtilities.GetParameterTrimmedName(atviseRequest.paramName);
            if (workspaceDesignerViewModel.ActiveProfile.TryGetParameter(parameterName, out var parameter))
            {
                // An unrecognized paramInfo matches no case and leaves the value null, so the
                // answer stays notFoundInfo even though the parameter exists.
                switch (atviseRequest.paramInfo)
                {
                    case "acronym":
                        response.value = parameter.Name.ToString();
                        break;
                    case "dataType":
                        response.value = parameter.DataKind.ToString();
                        break;
                    case "value":
                        response.value = parameter.Value.ToString();
                        break;
                    case "isReadOnly":
                        response.value = parameter.ReadOnly.ToString();
                        break;
                    case "defValue":
                        // defValue, min and max may be absent; the null-conditional then leaves
                        // the value null and the answer becomes notFoundInfo.
                        response.value = parameter.DefaultValue?.ToString();
                        break;
                    case "uomSymbol":
                        // Without a unit of measure the symbol lookup is skipped and the value
                        // stays null.
                        if (parameter.UoM != null)
                            response.value = conversionService.GetSymbol(parameter.UoM);
                        break;
                    case "descr":
                        response.value = parameter.Description;
                        break;
                    case "min":
                        response.value = parameter.Min?.Value.ToString();
                        break;
                    case "max":
                        response.value = parameter.Max?.Value.ToString();
                        break;
                    case "isDirty":
                        response.value = parameter.IsModified.ToString();
                        break;
                    case "isVisible":
                        // Any parameter found in the active profile is reported as visible;
                        // missing ones are handled in the else branch.
                        response.value = bool.TrueString;
                        break;
                }
            }
            else
            {
                // isVisible is the only property answered for a missing parameter, giving False
                // with result found rather than notFoundInfo.
                if (atviseRequest.paramInfo == "isVisible")
                    response.value = bool.FalseString;
            }

            // Any non-null value, including an empty description string, marks the answer as
            // found.
            if (response.value is { })
                response.result = ParameterInfoResponseResult.found;

            return response;
        }
    }
}
