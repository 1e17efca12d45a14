/*
 * Maps the plain-text reply of the state request to MeasurementStateType. The base class checks
 * the status. On success the whole body is kept as RawResponse and compared against four fixed
 * words.
 */
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.Response.Abstract;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Response
{
    
    public class GetMeasurementStateResponse : ResponseBase
    {
        public string RawResponse { get; private set; } = string.Empty;

        public MeasurementStateType State { get; private set; }


        internal override async Task AnalyzeResponseAsync(HttpResponseMessage responseMessage, CancellationToken token = default)
        {
            await base.AnalyzeResponseAsync(responseMessage, token).ConfigureAwait(false);
            if (IsError)
            {
                return;
            }

            RawResponse = await responseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
            // Matching is exact and case-sensitive on the whole body, so "Active" or "active"
            // followed by a line break yields Unknown, as does any other text.
            State =  RawResponse switch
            {
                "active" => MeasurementStateType.Active,
                "stopped" => MeasurementStateType.Stopped,
                "inactive" => MeasurementStateType.Inactive,
                "camera_ready" => MeasurementStateType.CameraReady,
                _ => MeasurementStateType.Unknown
            };
        }
    }
}
