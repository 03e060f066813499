using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Quantum.Seed.Modules.ServerRequest
{
    /// <summary>
    /// Posts JSON to the game's service. The address is the QUANTUM_SERVER_ADDRESS environment
    /// setting, this machine by default; an address that is not this machine is refused. Sends
    /// never block: the answer comes back on the main loop, within a short timeout.
    /// </summary>
    public static class ServerRequestClient
    {
        public const string ADDRESS_SETTING = "QUANTUM_SERVER_ADDRESS";
        public const string DEFAULT_ADDRESS = "http://127.0.0.1:5080/";

        private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false })
        {
            Timeout = TimeSpan.FromSeconds(5)
        };

        private static readonly List<Task> sending = new List<Task>();

        public static string getAddress()
        {
            string address = Environment.GetEnvironmentVariable(ADDRESS_SETTING);
            return string.IsNullOrWhiteSpace(address) ? DEFAULT_ADDRESS : address;
        }

        /// <summary>
        /// _onFail gets the reason when the address is refused, the service can't be reached or
        /// it answers with an error.
        /// </summary>
        public static async void post(string _path, JObject _body, Action _onSuccess, Action<string> _onFail)
        {
            string address = getAddress();
            if (!Uri.TryCreate(address.EndsWith("/") ? address : address + "/", UriKind.Absolute, out Uri baseUri)
                || !Uri.TryCreate(baseUri, _path, out Uri uri) || !uri.IsLoopback)
            {
                _onFail?.Invoke(address + " is not this machine");
                return;
            }
            string reason;
            try
            {
                using (StringContent content = new StringContent(_body.ToString(), Encoding.UTF8, "application/json"))
                using (HttpResponseMessage response = await keepSending(client.PostAsync(uri, content)))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        _onSuccess?.Invoke();
                        return;
                    }
                    reason = uri + " answered " + (int)response.StatusCode;
                }
            }
            catch (Exception exception) when (exception is HttpRequestException || exception is OperationCanceledException)
            {
                reason = uri + " not reached: " + exception.Message;
            }
            _onFail?.Invoke(reason);
        }

        private static Task<HttpResponseMessage> keepSending(Task<HttpResponseMessage> _request)
        {
            sending.RemoveAll(t => t.IsCompleted);
            sending.Add(_request);
            return _request;
        }

        /// <summary>
        /// Waits until the posts already sent have finished, each within the timeout: the program
        /// is ending, and they would be dropped with it.
        /// </summary>
        public static void finishSending()
        {
            // Ended either way: a post that failed is no error here.
            Task.WhenAll(sending).ContinueWith(_ => { }).Wait();
        }
    }
}
