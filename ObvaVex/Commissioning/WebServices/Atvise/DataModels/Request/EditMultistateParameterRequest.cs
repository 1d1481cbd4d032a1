/* An EditMultistateParameter request of a web screen: the address of the parameter and the choices to offer. */
namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request
{
    public class EditMultistateParameterRequest
    {
        public string paramName { get; set; }

        /// <summary>
        /// Gets or sets the value of each choice, or one prefix that the position of the choice follows
        /// </summary>
        public string[] index { get; set; }

        /// <summary>
        /// Gets or sets the labels of the choices
        /// </summary>
        public string[] values { get; set; }
    }
}
