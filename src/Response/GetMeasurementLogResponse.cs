/*
 * Parses a downloaded result log into rows of fields. It extends GetContentsResponse, so the base
 * step both checks the status and stores Contents. The body stream is then split as CSV, and each
 * row is replaced by a quote-trimmed copy.
 */
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.Response.Abstract;
using Velrano.CommonUtilities.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Response
{
    public class GetMeasurementLogResponse : GetContentsResponse
    {

        public IList<string[]> MeasurementLog { get; private set; } = new List<string[]>() ;


        internal override async Task AnalyzeResponseAsync(HttpResponseMessage responseMessage, CancellationToken token = default)
        {
            await base.AnalyzeResponseAsync(responseMessage, token).ConfigureAwait(false);

            if (IsError)
            {
                return;
            }


            var stream = await responseMessage.Content.ReadAsStreamAsync().ConfigureAwait(false);
            // Any number of rows is accepted here, including none.
            MeasurementLog = await CsvHelper.SplitToCsvDataAsync(stream).ConfigureAwait(false);
            for (var count = 0; count < MeasurementLog.Count; count++)
            {
                MeasurementLog[count] = MeasurementResponseHelper.TrimDoubleQuatation(MeasurementLog[count]);
            }
        }
    }
}
