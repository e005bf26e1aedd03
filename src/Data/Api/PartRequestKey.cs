namespace TELRERIX.Data.Api
{
    /// <summary>
    /// A class for creating a structured part request key which holds the request id and customer request id
    /// as well as the name and path to the release file related to the request object.
    /// </summary>
    public class PartRequestKey
    {
        /// <summary>
        /// The ids are kept as strings exactly as they were passed in, and all three values are
        /// fixed at construction.
        /// </summary>
        public string Id { get; }
        public string CustomerRequestId { get; }
        public string RequestReleaseArchivePath { get; }

        public PartRequestKey(string requestId, string customerRequestId, string archivePath)
        {
            Id = requestId;
            CustomerRequestId = customerRequestId;
            RequestReleaseArchivePath = archivePath;
        }
    }
}
