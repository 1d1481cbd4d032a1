/* Whether the app showed the page or display that a web screen asked for. */
namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response
{
    public enum NavigateToResponseResult
    {
        shown,
        notShown
    }
}
