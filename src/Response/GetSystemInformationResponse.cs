/*
 * Deserializes the XML system information reply into a SystemInformation object. The base class
 * evaluates the HTTP status, and only a successful reply is read. Each call uses a new
 * XmlSerializer, and the result replaces the default instance in SystemInfo.
 */
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.Response.Abstract;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Common;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Common.V3;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Response
{
    
    public class GetSystemInformationResponse : ResponseBase
    {
        /// <summary>
        /// Starts as an empty instance instead of null, so it can be read before a parse or without
        /// a successful one.
        /// </summary>
        public SystemInformation SystemInfo { get; private set; } = new SystemInformation();

        internal override async Task AnalyzeResponseAsync(HttpResponseMessage responseMessage, CancellationToken token = default)
        {
            await base.AnalyzeResponseAsync(responseMessage, token).ConfigureAwait(false);

            if (IsError)
            {
                return;
            }

            // Parse failures become DRANETROOmegaEyeResponseException; on an HTTP error SystemInfo
            // keeps its default empty instance.
            var stream = await responseMessage.Content.ReadAsStreamAsync().ConfigureAwait(false);
            var serializer = new XmlSerializer(typeof(SystemInformation));
            try
            {
                // A document whose root does not match SystemInformation makes Deserialize throw,
                // and the catch below converts that exception.
                SystemInfo = (SystemInformation)serializer.Deserialize(stream);
            }
            catch (Exception ex)
            {
                throw new DRANETROOmegaEyeResponseException($"Parsing cannot be completed. [Details = {ex.Message}]", ex);
            }
        }
    }
}
