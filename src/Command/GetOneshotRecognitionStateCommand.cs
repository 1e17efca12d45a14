/*
 * Asks the device for the progress of a oneshot recognition through get_recognition_state. The
 * three public overloads differ only in the query they build: none, a settings_num profile number,
 * or a recognition id. Each one forwards to the private ExecuteAsync, which appends the query,
 * sends a GET and parses the XML reply with GetOneshotRecognitionStateResponse. That response's
 * IsCompleted and rate properties then summarize the per-profile states.
 */
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.Command.Abstract;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Response;
using Velrano.CommonUtilities.Net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Command
{

    public class GetOneshotRecognitionStateCommand : CommandBase
    {

        private const string RecognitionStateUrl = "get_recognition_state";

        private const string IdFormat = "?id={0}";
        private const string SettingNumFormat = "?id=0?settings_num={0}";

        private const string Id = "id";
        private const string SettingNumber = "settings_num";

        public GetOneshotRecognitionStateCommand(Uri baseUri) : base(baseUri) { }

        public async Task<GetOneshotRecognitionStateResponse> ExecuteAsync(
            HttpClient client,
            CancellationToken token = default)
        {
            // An empty dictionary leaves the query without parameters.
            return await ExecuteAsync(client, new Dictionary<string, object>(), token).ConfigureAwait(false);
        }

        public async Task<GetOneshotRecognitionStateResponse> ExecuteAsync(
            HttpClient client,
            byte profileNumber,
            CancellationToken token = default)
        {
            // Profile 4 sends settings_num = 4 and no id.
            return await ExecuteAsync(client, new Dictionary<string, object>() { { SettingNumber, profileNumber } }, token).ConfigureAwait(false);
        }

        public async Task<GetOneshotRecognitionStateResponse> ExecuteAsync(
            HttpClient client,
            string id,
            CancellationToken token = default)
        {
            // The id string is sent unchanged as the single id parameter.
            return await ExecuteAsync(client, new Dictionary<string, object>() { { Id, id } }, token).ConfigureAwait(false);
        }


        /// <summary>
        /// All public overloads share this method, so the endpoint, query encoding and response
        /// parsing sit in one place. A parse failure surfaces as the exception thrown by the
        /// response's own analysis.
        /// </summary>
        private async Task<GetOneshotRecognitionStateResponse> ExecuteAsync(
            HttpClient client,
            IDictionary<string, object> query,
            CancellationToken token = default)
        {
            var url = Path.Combine(BaseUri.AbsoluteUri, RecognitionStateUrl);
            url += HttpQueryHelper.ParseToQueryString(query);

            var response = await client.GetAsync(url, token).ConfigureAwait(false);

            var result = new GetOneshotRecognitionStateResponse();

            await result.AnalyzeResponseAsync(response, token).ConfigureAwait(false);

            return result;
        }

    }
}
