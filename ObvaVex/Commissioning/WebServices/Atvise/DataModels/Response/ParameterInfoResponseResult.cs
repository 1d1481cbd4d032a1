/* Whether the information a web screen asked for about a parameter was found. */
namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response
{
    public enum ParameterInfoResponseResult
    {
        found,
        notFoundInfo
    }
}
