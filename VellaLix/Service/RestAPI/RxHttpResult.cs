namespace VellaLix.Service.RestAPI
{
    /// <summary>
    /// The outcome of one REST call: the HTTP status, and an error text when the call failed
    /// (no answer, a non-2xx status with the server's message, or a body that did not parse).
    /// </summary>
    public class RxHttpResult
    {
        public int StatusCode { get; set; }

        public string Error { get; set; }

        public bool IsNoError()
        {
            return Error == null;
        }
    }

    public class RxHttpResult<T> : RxHttpResult
    {
        public T Data { get; set; }
    }
}
