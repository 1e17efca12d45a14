/*
 * Requests the latest measurement row for one profile from the get_latest_result_orin endpoint.
 * Both overloads end in the same request: the short one passes the constant LatestTimestamp and
 * the other passes a caller-supplied timestamp. That timestamp becomes the value of a per-profile
 * query key, and GetMeasurementDataResponse parses the reply into a single CSV row.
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

    public class GetMeasurementDataCommand : CommandBase
    {


        private const string MeasurementDataUrl = "get_latest_result_orin";

        private const string Settings = "settings";
        private const string LatestTimestamp = "0";

        public GetMeasurementDataCommand(Uri omegaEyeUri) : base(omegaEyeUri) { }


        public async Task<GetMeasurementDataResponse> ExecuteAsync(HttpClient client, byte profileNumber, CancellationToken token = default)
        {
            return await ExecuteAsync(client, profileNumber, LatestTimestamp, token).ConfigureAwait(false);
        }

        public async Task<GetMeasurementDataResponse> ExecuteAsync(HttpClient client, byte profileNumber, string timestamp, CancellationToken token = default)
        {
            var query = new Dictionary<string, object>
            {
                { $"{Settings}_{profileNumber}", timestamp },
            };

            var url = Path.Combine(BaseUri.AbsoluteUri, MeasurementDataUrl);
            // The query text built by HttpQueryHelper is appended directly after the endpoint
            // name.
            url += HttpQueryHelper.ParseToQueryString(query);

            var message = await client.GetAsync(url, token).ConfigureAwait(false);
            var response = new GetMeasurementDataResponse();
            await response.AnalyzeResponseAsync(message, token).ConfigureAwait(false);

            return response;
        }
    }
}
