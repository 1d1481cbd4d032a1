/*
 * Expects a short response with no fields beyond what the base class reads.
 */
namespace Rendarel.Modbus
{
    public class StopDataResponse : StopDataRequest
    {
        public StopDataResponse()
        {
            responseLength = 2;
        }
    }
}
