/* Whether the app processed a web screen's request. */
namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response
{
    public enum CurrentStatusResult
    {
        processed,
        notProcessed
    }
}
