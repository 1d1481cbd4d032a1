/* A street address, with the position it lies at when that is known. */
namespace ObvaVex.Services
{
    /// <summary>
    /// Street address; empty when none could be found
    /// </summary>
    public class Address
    {
        #region Properties

        public string Road { get; set; }

        public string Village { get; set; }

        public string County { get; set; }

        public string State { get; set; }

        public string Postcode { get; set; }

        public string Country { get; set; }

        public double? Latitude { get; set; }

        public double? Longitude { get; set; }

        #endregion
    }
}
