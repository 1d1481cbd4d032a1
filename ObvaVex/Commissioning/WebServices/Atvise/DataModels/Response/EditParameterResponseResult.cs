/* Whether the app showed the editor of the parameter that a web screen asked for. */
namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response
{
    public enum EditParameterResponseResult
    {
        shown,
        notFound
    }
}
