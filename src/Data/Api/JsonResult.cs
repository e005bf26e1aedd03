namespace TELRERIX.Data.Api
{
    /// <summary>
    /// A JsonResult class is a structure which is returned as a result (typically) to the web caller.
    /// </summary>
    internal class JsonResult
    {
        /// <summary>
        /// The values are fixed when the object is created because the properties have no setters.
        /// </summary>
        public JsonResult(string result, string message, object data)
        {
            Result = result;
            Message = message;
            Data = data;
        }

        /// <summary>
        /// The result field holds the status of the operation.
        /// </summary>
        public string Result { get; }

        /// <summary>
        /// The message field is used to convey a message to the caller as a result of the operation.
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// A generic object field storing the resulting data into.
        /// </summary>
        public object Data { get; }
    }
}
