/* Whether the app showed the choice of values of the parameter that a web screen asked for. */
namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response
{
    public enum EditMultistateParameterResponseResult
    {
        shown,
        notFound
    }
}
