using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.Response.Abstract;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Common;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Response
{
    /// <summary>
    /// Reply to a oneshot recognition request, carrying the run id or a negative status code in its
    /// place.
    /// </summary>
    public class OneshotRecognitionResponse : ResponseBase
    {

        /// <summary>
        /// Represents the meaning of the ID included in a oneshot recognition response.
        /// </summary>
        public enum IdStatus
        {
            /// <summary>
            /// Normal ID.
            /// </summary>
            Normal = 0,

            /// <summary>
            /// The ID is "-1".
            /// </summary>
            RepetitionRequest = -1,

            /// <summary>
            /// The ID is "-2".
            /// </summary>
            Unactivated = -2
        }


        /// <summary>
        /// Gets or sets the value of the Id.
        /// </summary>
        public string Id { get; set; } = string.Empty;

        /// <summary>
        /// Gets the semantics of the Id.
        /// </summary>
        public IdStatus IdMeaning
        {
            get
            {
                // Only the exact strings "-1" and "-2" carry a special meaning; every other value,
                // including an empty string, maps to Normal.
                return Id switch
                {
                    "-1" => IdStatus.RepetitionRequest,
                    "-2" => IdStatus.Unactivated,
                    _ => IdStatus.Normal
                };
            }
        }


        internal override async Task AnalyzeResponseAsync(HttpResponseMessage responseMessage, CancellationToken token = default)
        {
            await base.AnalyzeResponseAsync(responseMessage, token).ConfigureAwait(false);

            if (IsError)
            {
                return;
            }
            var stream = await responseMessage.Content.ReadAsStreamAsync().ConfigureAwait(false);

            // A root element that does not match throws from Deserialize itself; the null check
            // covers a result of another type.
            var serializer = new XmlSerializer(typeof(OneshotRecognitionResponseIds));
            var data = serializer.Deserialize(stream) as OneshotRecognitionResponseIds;

            if (data == null)
            {
                throw new DRANETROOmegaEyeResponseException("Parsing cannot be completed because unexpected response data was received.");
            }

            Id = data.Id;
        }
    }
}
