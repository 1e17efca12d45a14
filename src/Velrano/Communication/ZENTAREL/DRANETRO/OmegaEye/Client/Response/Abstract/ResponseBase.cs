/*
 * Records the HTTP status code and error flag from a command reply. GetRecognitionSettingResponse
 * calls this analysis first and reads the body only when IsError is false.
 */
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.Response.Abstract
{
    /// <summary>
    /// 各コマンド応答データクラスの基底クラス
    /// </summary>
    public class ResponseBase
    {
        /// <summary>
        /// HttpStatus Codes.
        /// </summary>
        public HttpStatusCode StatusCode { get; private set; }

        /// <summary>
        /// コマンド応答でエラーが発生したかを返します。
        /// </summary>
        public bool IsError { get; private set; }

        /// <summary>
        /// Responseを解析します。
        /// </summary>
        /// <param name="responseMessage">HttpClientから取り出したResponseMessage</param>
        internal virtual Task AnalyzeResponseAsync(HttpResponseMessage responseMessage, CancellationToken token = default(CancellationToken))
        {
            StatusCode = responseMessage.StatusCode;
            // Any status outside 200–299 sets IsError; the body is not read here, and a failed
            // status is not turned into an exception.
            IsError = !responseMessage.IsSuccessStatusCode;
            return Task.CompletedTask;
        }
    }
}
