/*
 * Answers a read request for a list of addresses, producing one result per address in request
 * order. Each address is trimmed to a parameter name and looked up in the designer's active
 * profile. Found parameters return their value, reshaped for dates and booleans, plus any
 * description. Missing ones return status Bad with error 301, and a request with no addresses
 * yields an empty result array.
 */
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Commissioning.WebServices.Atvise.DataAccessLayer.Request;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response;
using ObvaVex.Targeting;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;

namespace ObvaVex.Commissioning.WebServices.Atvise.Services
{
    /// <summary>
    /// Implements a web service for Read <see cref="ReadService"/> service.
    /// </summary>
    public class ReadService : IAtviseResponseService
    {
        private readonly WorkspaceDesignerViewModel workspaceDesignerViewModel;

        /// <summary>
        /// Initialize a new instance of class <see cref="ReadService"/>.
        /// </summary>
        /// <param name="workspaceDesignerViewModel">View model of the workspace designer view.</param>
        public ReadService(WorkspaceDesignerViewModel workspaceDesignerViewModel)
        {
            if (workspaceDesignerViewModel == null) throw new ArgumentNullException(nameof(workspaceDesignerViewModel));
            this.workspaceDesignerViewModel = workspaceDesignerViewModel;
        }

        /// <summary>
        /// Compose response to a ReadParam request.
        /// </summary>
        /// <param name="request">Request to handle.</param>
        /// <returns>Response to be sent to Atvise.</returns>
        public object ComposeAtviseResponse(HttpListenerRequest request)
        {
            var dal = new ReadRequestDAL();
            var atviseRequest = dal.ReadAtviseRequestData(request);
            var response = new ReadResponse();
            var results = new List<ReadResult>();
            
            if (atviseRequest.address!= null)
            {
                foreach (var address in atviseRequest.address)
                {
                    var prefixName = AtviseUtilities.GetParameterTrimmedName(address);
                    // Each result starts as Good with error 0 and the current UTC time. It is
                    // added before the lookup, so positions in the output match the requested
                    // addresses.
                    var result = new ReadResult { status = ReadStatus.Good, error = 0, timestamp = DateTime.UtcNow };
                    results.Add(result);
                    if (workspaceDesignerViewModel.ActiveProfile.TryGetParameter(prefixName, out var parameter))
                    {
                        result.value = parameter.Value;

                        // Date kinds are sent as text in the short date pattern of the default
                        // thread UI culture, or of the current UI culture when no default is set.
                        // Without a union value the raw Value is kept.
                        if(parameter.DataKind.MatchWith(Targeting.DataKind.CENTURY_DATE) || parameter.DataKind.MatchWith(Targeting.DataKind.DATE))
                        {
                            if (parameter.ValueUnion.HasValue)
                            {
                                var dateTime = parameter.ValueUnion.Value.DATE;
                                result.value = dateTime.ToString((CultureInfo.DefaultThreadCurrentUICulture ?? CultureInfo.CurrentUICulture).DateTimeFormat.ShortDatePattern);
                            }
                        }

                        // Booleans are sent as a real bool read from the value union instead of
                        // the generic Value.
                        if (parameter.DataKind.MatchWith(Targeting.DataKind.BOOL))
                        {
                            if (parameter.ValueUnion.HasValue) result.value = parameter.ValueUnion.Value.BOOL;
                        }

                        // The description is set only when it is non-empty; otherwise the
                        // ReadResult keeps its default.
                        if(!string.IsNullOrEmpty(parameter.Description) && parameter.Description != null)
                        {
                            result.description = parameter.Description;
                        }
                    }
                    else
                    {
                        // A missing parameter still gets an entry, with value 0, Bad status and
                        // error 301, so the client can match failures by position.
                        result.value = 0;
                        result.status = ReadStatus.Bad;
                        result.error = 301;
                    }
                }
            }

            response.result = results.ToArray();
            return response;
        }
    }
}
