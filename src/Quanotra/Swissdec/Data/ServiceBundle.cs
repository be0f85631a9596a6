/*
 * Immutable pair of a service request and the response received for it, passed around as one
 * value.
 */
namespace Quanotra.Swissdec.Data
{
    public struct ServiceBundle
    {
        public ServiceBundle(ServiceRequest request, ServiceResponse response)
        {
            this.Request = request;
            this.Response = response;
        }


        public ServiceRequest Request { get; }


        public ServiceResponse Response { get; }
    }
}
