/* An OpenDisplay request of a web screen: the display to open and the title of its page. */
namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request
{
    public class OpenDisplayRequest
    {
        public string displayName { get; set; }

        public string navBarTitle { get; set; }
    }
}
