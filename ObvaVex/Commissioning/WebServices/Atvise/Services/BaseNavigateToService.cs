/* The NavigateTo web service: it shows the app page that a web screen asks for; the app says which view model that is. */
using ObvaVex.Commissioning.WebServices.Atvise.DataAccessLayer.Request;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response;
using ObvaVex.Components.ViewModels;
using System.Net;

namespace ObvaVex.Commissioning.WebServices.Atvise.Services
{
    /// <summary>
    /// Base of the web service that shows an app page
    /// </summary>
    public abstract class BaseNavigateToService : IAtviseResponseService
    {
        /// <summary>
        /// Compose response to a NavigateTo request: shows the page's view model, if any.
        /// </summary>
        /// <param name="request">Request to handle.</param>
        /// <returns>Response to be sent to the web screen.</returns>
        public object ComposeAtviseResponse(HttpListenerRequest request)
        {
            INavigableViewModel viewModel = CreateRequestedViewModel(new AtviseRequestDAL<NavigateToRequest>().ReadAtviseRequestData(request));
            viewModel?.Appear();
            return new OpenDisplayResponse { result = viewModel == null ? NavigateToResponseResult.notShown : NavigateToResponseResult.shown };
        }

        /// <summary>
        /// Creates the view model of the page asked for.
        /// </summary>
        /// <param name="navigateToRequest">The request.</param>
        /// <returns>The view model, or null for a page the app doesn't have.</returns>
        protected abstract INavigableViewModel CreateRequestedViewModel(NavigateToRequest navigateToRequest);
    }
}
