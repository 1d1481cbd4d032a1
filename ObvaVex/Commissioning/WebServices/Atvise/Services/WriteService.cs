/*
 * Applies a write request that pairs each address with the value at the same index in the value
 * array. Each address is trimmed to a parameter name, looked up in the designer's active profile,
 * and written as a string through SetParameterValue. Boolean parameters first have their value
 * converted by AtviseValueConverter. One WriteResult per address records error 0 on success, 301
 * when no parameter matches, or 1 with a message when the write throws.
 */
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Commissioning.WebServices.Atvise.DataAccessLayer.Request;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response;
using ObvaVex.Commissioning.WebServices.Atvise.DataAccessLayer.Converters;
using System;
using System.Collections.Generic;
using System.Net;

namespace ObvaVex.Commissioning.WebServices.Atvise.Services
{
    /// <summary>
    /// Implements a web service for Write <see cref="IAtviseResponseService"/> service.
    /// </summary>
    public class WriteService : IAtviseResponseService
    {
        private readonly WorkspaceDesignerViewModel workspaceDesignerViewModel;

        /// <summary>
        /// Initialize a new instance of class <see cref="WriteService"/>.
        /// </summary>
        /// <param name="workspaceDesignerViewModel">View model of the workspace designer view.</param>
        public WriteService(WorkspaceDesignerViewModel workspaceDesignerViewModel)
        {
            if (workspaceDesignerViewModel == null) throw new ArgumentNullException(nameof(workspaceDesignerViewModel));
            this.workspaceDesignerViewModel = workspaceDesignerViewModel;
        }

        /// <summary>
        /// Compose response to a Write request.
        /// </summary>
        /// <param name="request">Request to handle.</param>
        /// <returns>Response to be sent to Atvise.</returns>
        public object ComposeAtviseResponse(HttpListenerRequest request)
        {
            var dal = new WriteRequestDAL();
            var atviseRequest = dal.ReadAtviseRequestData(request);
            var response = new WriteResponse();

            var results = new List<WriteResult>();
            if (atviseRequest.address!= null)
            {
                for (int index = 0; index < atviseRequest.address.Length; index++)
                {
                    var parameterName = AtviseUtilities.GetParameterTrimmedName(atviseRequest.address[index]);
                    // Error 301 is the default, so an address with no matching parameter keeps it
                    // without an extra branch.
                    var result = new WriteResult { error = 301 };
                    results.Add(result);
                    try
                    {
                        // Reading the value by the address index throws when the value array is
                        // missing or shorter than the address array; the catch then reports error
                        // 1 for that address.
                        object newValue = atviseRequest.value[index];
                        // Find a suitable parameter to write
                        if (workspaceDesignerViewModel.ActiveProfile.TryGetParameter(parameterName, out var parameter))
                        {
                            // Only a parameter whose DataKind equals BOOL has its incoming value
                            // converted before writing.
                            if (parameter.DataKind == Targeting.DataKind.BOOL)
                            {
                                newValue = AtviseValueConverter.ConvertAtviseBoolValue(newValue);
                            }

                            // Every value reaches the designer as a string. If ToString or
                            // SetParameterValue throws, error 0 is never set and the catch reports
                            // error 1.
                            workspaceDesignerViewModel.SetParameterValue(parameter, newValue.ToString());
                            result.error = 0;
                        }
                    }
                    catch
                    {
                        // Any exception, including one from the converter or the lookup, turns
                        // this address into error 1 and does not stop the remaining addresses.
                        result.error = 1;
                        result.errorstring = "Unable to write variable value";
                    }
                }
            }

            response.result = results.ToArray();
            return response;
        }
    }
}
