/*
 * Holds the rows returned by the stored-results request. The constructor takes the row count the
 * command asked for. Analysis checks the status, splits the body as CSV and swaps each row for a
 * copy with surrounding double quotes removed.
 */
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.Response.Abstract;
using Velrano.CommonUtilities.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Response
{
    public class GetMeasurementResultsResponse : ResponseBase
    {

        /// <summary>
        /// Stays an empty list when the reply is an error.
        /// </summary>
        public IList<string[]> Data { get; private set; } = new List<string[]>() ;

        private readonly int requestCount;

        public GetMeasurementResultsResponse(int requestCount)
        {
            this.requestCount = requestCount;
        }


        internal override async Task AnalyzeResponseAsync(HttpResponseMessage responseMessage, CancellationToken token = default)
        {
            await base.AnalyzeResponseAsync(responseMessage, token).ConfigureAwait(false);

            if (IsError)
            {
                return;
            }

            var stream = await responseMessage.Content.ReadAsStreamAsync().ConfigureAwait(false);
            Data = await CsvHelper.SplitToCsvDataAsync(stream).ConfigureAwait(false);
            // Each row is replaced in place, so a field sent as 2.5 wrapped in quotes ends up as
            // plain 2.5.
            for (var count = 0; count < Data.Count; count++)
            {
                Data[count] = MeasurementResponseHelper.TrimDoubleQuatation(Data[count]);
            }
        }
    }
}
