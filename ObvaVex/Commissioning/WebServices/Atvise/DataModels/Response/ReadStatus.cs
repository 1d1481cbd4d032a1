/* The quality of a value read for a web screen. */
namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response
{
    public enum ReadStatus
    {
        Good,
        Bad
    }
}
