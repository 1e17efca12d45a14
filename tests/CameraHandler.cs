/*
 * Fakes the camera at the HTTP level for the client tests: Reply queues answers per path-and-query
 * key, each request is matched on that key, and every key asked for is added to Urls so a test can
 * check which URLs a command sent and in what order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace OmegaEye.Client.Tests
{
    /// <summary>
    /// Answers each request with the replies queued for its path and query (the last one repeats;
    /// anything else gets 404) and records every path and query asked for.
    /// </summary>
    internal sealed class CameraHandler : HttpMessageHandler
    {
        public static readonly Uri BaseUri = new Uri("http://camera.test/");

        private readonly Dictionary<string, Queue<(HttpStatusCode Status, string Body)>> replies = new();

        public List<string> Urls { get; } = new List<string>();

        /// <summary>
        /// disposeHandler is false, so disposing a client taken here leaves the handler, its queues
        /// and Urls usable; each read of Client gives a new client on the same handler.
        /// </summary>
        public HttpClient Client => new HttpClient(this, false);

        public CameraHandler Reply(string pathAndQuery, string body, HttpStatusCode status = HttpStatusCode.OK)
        {
            if (!replies.TryGetValue(pathAndQuery, out var queue))
            {
                replies[pathAndQuery] = queue = new Queue<(HttpStatusCode, string)>();
            }
            queue.Enqueue((status, body));
            return this;
        }

        /// <summary>
        /// A recognition_states reply with one recognition_state per (profile, state, timestamp).
        /// </summary>
        public static string States(params (byte Profile, string State, string Timestamp)[] states) =>
            "<recognition_states>" + string.Concat(states.Select(s =>
                $"<recognition_state><name>profile{s.Profile}</name><settings_num>{s.Profile}</settings_num>" +
                $"<state>{s.State}</state><timestamp>{s.Timestamp}</timestamp></recognition_state>")) +
            "</recognition_states>";

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var key = request.RequestUri!.PathAndQuery.TrimStart('/');
            Urls.Add(key);
            var reply = (Status: HttpStatusCode.NotFound, Body: string.Empty);
            if (replies.TryGetValue(key, out var queue))
            {
                // With replies A then B queued, the first request dequeues A and every later one
                // peeks B, so the last reply repeats.
                reply = queue.Count > 1 ? queue.Dequeue() : queue.Peek();
            }
            return Task.FromResult(new HttpResponseMessage(reply.Status) { Content = new StringContent(reply.Body) });
        }
    }
}
