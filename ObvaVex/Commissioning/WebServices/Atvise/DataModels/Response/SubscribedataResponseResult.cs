/* Whether one address of a Subscribedata request names a parameter (error 0) or not (error 301). */
namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response
{
    public class SubscribedataResponseResult
    {
        public int error { get; set; }
    }
}
