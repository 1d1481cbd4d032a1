/* Whether the value of one address of a Write request was taken (error 0), with the reason when not. */
namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response
{
    public class WriteResult
    {
        public int error { get; set; }

        public string errorstring { get; set; }
    }
}
