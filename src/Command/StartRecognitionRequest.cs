/*
 * Starts synchronized recognition on the device with one GET to a fixed relative path. It returns
 * a plain ResponseBase, so the caller gets only the HTTP status code and the error flag, with no
 * body data.
 */
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.Command.Abstract;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.Response.Abstract;
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Command
{
    /// <summary>
    /// 同期測定開始コマンドクラス
    /// </summary>
    public class StartRecognitionRequest : CommandBase
    {
        /// <summary>
        /// 同期測定を開始するURLの相対パス定義
        /// </summary>
        const string StartRecognitionRequestUrl = "start_recognition";

        /// <summary>
        /// 同期的な非同期コマンドのデータを作成するコンストラクタ。
        /// </summary>
        public StartRecognitionRequest(Uri baseUri)
            : base(baseUri)
        {
        }

        /// <summary>
        /// 非同期的にコマンドを実行します。
        /// </summary>
        public async Task<ResponseBase> ExecuteAsync(HttpClient client, CancellationToken token = default(CancellationToken))
        {
            // No query parameters are sent; the base URI should end with "/" so the path is
            // appended directly.
            var url = Path.Combine(BaseUri.AbsoluteUri, StartRecognitionRequestUrl);
            var responseMessage = await client.GetAsync(url, token).ConfigureAwait(false);
            var response = new ResponseBase();
            // A non-success status sets IsError rather than throwing.
            await response.AnalyzeResponseAsync(responseMessage, token).ConfigureAwait(false);
            return response;
        }
    }
}
