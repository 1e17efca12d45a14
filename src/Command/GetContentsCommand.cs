/*
 * Fetches an arbitrary resource under the device base address with one HTTP GET and wraps the
 * reply. ExecuteAsync joins the caller's relative path onto BaseUri and sends the request through
 * the supplied HttpClient. It then hands the message to GetContentsResponse, which records the
 * status and keeps the body as Contents.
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
    
    public class GetContentsCommand : CommandBase
    {

        public GetContentsCommand(Uri url) : base(url) { }

        public async Task<GetContentsResponse> ExecuteAsync(
            HttpClient client,
            string relativePath,
            CancellationToken token = default)
        {
            // A null path throws ArgumentNullException before any request is sent.
            var path = relativePath ?? throw new ArgumentNullException(nameof(relativePath));
            var url = Path.Combine(BaseUri.AbsoluteUri, path);

            var message = await client.GetAsync(url, token);
            var response = new GetContentsResponse();
            await response.AnalyzeResponseAsync(message, token).ConfigureAwait(false);

            return response;
        }
    }
}
