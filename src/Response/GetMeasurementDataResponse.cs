/*
 * Turns the reply of the latest-result request into one row of fields. After the base status
 * check, the body is split as CSV and at most one row is accepted. The fields of that row are
 * stripped of surrounding double quotes.
 */
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.Response.Abstract;
using Velrano.CommonUtilities.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Response
{
    public class GetMeasurementDataResponse : ResponseBase
    {

        public string[] Data { get; private set; } = Array.Empty<string>();

        internal override async Task AnalyzeResponseAsync(HttpResponseMessage responseMessage, CancellationToken token = default)
        {
            await base.AnalyzeResponseAsync(responseMessage, token).ConfigureAwait(false);

            if (IsError)
            {
                return;
            }

            var stream = await responseMessage.Content.ReadAsStreamAsync().ConfigureAwait(false);
            var data = await CsvHelper.SplitToCsvDataAsync(stream, true, token).ConfigureAwait(false);
            // Two or more rows throw a plain Exception instead of one row being picked.
            if (data.Count > 1)
            {
                throw new Exception("Response data failed.");
            }
            // No rows, or one empty row, leave Data as the empty array.
            if (data.Count == 1 && data.First().Length != 0)
            {
                Data = MeasurementResponseHelper.TrimDoubleQuatation(data.First());
            }
        }
    }
}
