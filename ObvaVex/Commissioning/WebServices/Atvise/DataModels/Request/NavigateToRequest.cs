/* A NavigateTo request of a web screen: the app page to show and, for the parameters list, its filters and title. */
namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request
{
    public class NavigateToRequest
    {
        public string page { get; set; }

        /// <summary>
        /// Gets or sets the tags to show, separated by ';'
        /// </summary>
        public string tags { get; set; }

        public string search { get; set; }

        public string title { get; set; }

        public string[] paramList { get; set; }
    }
}
