/*
 * Polls the device's measurement state with a GET on get_state_orin under BaseUri.
 * GetMeasurementStateResponse keeps the raw body and maps it to a MeasurementStateType, so callers
 * can compare against the enum instead of the text.
 */
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.Command.Abstract;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Response;
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Command
{

    public class GetMeasurementStateCommand : CommandBase
    {

        private const string MeasurementStateUrl = "get_state_orin";

        public GetMeasurementStateCommand(Uri url) : base(url) { }

        public async Task<GetMeasurementStateResponse> ExecuteAsync(
            HttpClient client,
            CancellationToken token = default)
        {
            var accessUrl = Path.Combine(BaseUri.AbsoluteUri, MeasurementStateUrl);

            // The request carries no query; the whole result comes from the reply body.
            var message = await client.GetAsync(accessUrl, token);
            var response = new GetMeasurementStateResponse();
            await response.AnalyzeResponseAsync(message, token);

            return response;
        }
    }
}
