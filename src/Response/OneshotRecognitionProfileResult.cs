/*
 * Holds one profile's outcome of a oneshot recognition. The state and timestamp come from the
 * state reply; the HTTP status, error flag and data come from that profile's measurement-data
 * request.
 */
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Common.V3;
using System.Net;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Response
{
    
    public class OneshotRecognitionProfileResult
    {

        public bool IsError { get; internal set; }  

        public HttpStatusCode HttpStatusCode { get; internal set; } = HttpStatusCode.OK;

        public RecognitionStateType State { get; internal set; } = RecognitionStateType.Unknown;

        public string Timestamp { get; internal set; } = string.Empty;

        public string[] MeasurementData { get; internal set; } = System.Array.Empty<string>();
    }
}
