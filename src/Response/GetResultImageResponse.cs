using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.Response.Abstract;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;


namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Response
{
    
    /// <summary>
    /// Result image returned as the raw body bytes; the bytes are not checked to be JPEG.
    /// </summary>
    public class GetResultImageResponse : ResponseBase
    {
        public byte[] JpegData { get; private set; } = Array.Empty<byte>();

        internal override async Task AnalyzeResponseAsync(HttpResponseMessage responseMessage, CancellationToken token = default)
        {
            await base.AnalyzeResponseAsync(responseMessage, token).ConfigureAwait(false);

            if (IsError)
            {
                return;
            }


            // The whole body is buffered in memory; on error JpegData stays an empty array.
            JpegData = await responseMessage.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
        }
    }
}
