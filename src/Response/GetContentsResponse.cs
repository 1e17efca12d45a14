/*
 * Keeps the body of a successful reply as an HttpContent for the caller to read. The base class
 * evaluates the status first; on an error Contents stays null.
 */
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.Response.Abstract;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Response
{
    
    public class GetContentsResponse : ResponseBase
    {


        public HttpContent Contents { get; private set; }

        internal override async Task AnalyzeResponseAsync(HttpResponseMessage responseMessage, CancellationToken token = default)
        {
            await base.AnalyzeResponseAsync(responseMessage, token).ConfigureAwait(false);
            if (!IsError)
            {
                // The message's own content object is stored, so reading Contents reads that
                // message's body.
                Contents = responseMessage.Content;
            }
        }
    }
}
