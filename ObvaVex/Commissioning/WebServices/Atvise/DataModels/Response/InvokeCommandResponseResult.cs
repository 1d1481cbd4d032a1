/* Whether the app ran the command that a web screen asked for. */
namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response
{
    public enum InvokeCommandResponseResult
    {
        ok,
        error
    }
}
