/*
 * Retrieves a block of stored measurement results for one profile from the get_results_orin
 * endpoint. The short overload fixes the start time to "0" and forwards to the full one. The full
 * overload checks the row count, builds a three-key query and sends a GET.
 * GetMeasurementResultsResponse then splits the CSV reply into rows with their quotes trimmed.
 */
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.Command.Abstract;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Response;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Common;
using Velrano.CommonUtilities.Net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Command
{

    public class GetMeasurementResultsCommand : CommandBase
    {

        /// <summary>
        /// Lower bound for the requested row count, checked before any request is made.
        /// </summary>
        private const int MinCount = 1;

        private const string MeasurementResultsUrl = "get_results_orin";

        private const string SettingNumber = "settings_num";
        private const string StartTime = "start_time";
        private const string Count = "row_count";

        public GetMeasurementResultsCommand(Uri baseUri) : base(baseUri) { }

        public async Task<GetMeasurementResultsResponse> ExecuteAsync(
            HttpClient client,
            byte profileNumber,
            int count,
            CancellationToken token = default)
        {
            return await ExecuteAsync(client, profileNumber, "0", count, token).ConfigureAwait(false);
        }

        public async Task<GetMeasurementResultsResponse> ExecuteAsync(
            HttpClient client,
            byte profileNumber,
            string time,
            int count,
            CancellationToken token = default)
        {
            // A count of 0 or a negative count throws DRANETROOmegaEyeArgumentException.
            if (count < MinCount)
            {
                throw new DRANETROOmegaEyeArgumentException($"Specify a {nameof(count)} of {MinCount} or more. [{nameof(count)}={count}]", nameof(count));
            }

            // For profile 2, time "0" and count 10 the query holds settings_num = 2, start_time =
            // "0" and row_count = 10; the values are objects, and HttpQueryHelper formats them.
            var query = new Dictionary<string, object>
            {
                { SettingNumber, profileNumber },
                { StartTime, time },
                { Count, count }
            };

            var url = Path.Combine(BaseUri.AbsoluteUri, MeasurementResultsUrl);
            url += HttpQueryHelper.ParseToQueryString(query);

            var message = await client.GetAsync(url, token);
            // The requested count is handed to the response object together with the reply.
            var response = new GetMeasurementResultsResponse(count);
            await response.AnalyzeResponseAsync(message, token).ConfigureAwait(false);

            return response;
        }
    }
}
