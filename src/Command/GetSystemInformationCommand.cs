/*
 * Fetches the device's system information with one GET to a fixed relative path under the base
 * URI, sending no query parameters, and returns the parsed GetSystemInformationResponse.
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
    /// <summary>
    /// システム情報取得コマンドクラス
    /// </summary>
    public class GetSystemInformationCommand : CommandBase
    {
        /// <summary>
        /// システム情報を取得するURLの相対パス定義
        /// </summary>
        const string SystemInfomationUrl = "get_system_info_orin";

        /// <summary>
        /// 同期的な非同期コマンドのデータを作成するコンストラクタ。
        /// </summary>
        public GetSystemInformationCommand(Uri url)
            : base(url)
        {
        }

        /// <summary>
        /// 非同期的にコマンドを実行します。
        /// </summary>
        public async Task<GetSystemInformationResponse> ExecuteAsync(HttpClient client, CancellationToken token = default(CancellationToken))
        {
            // As in the other commands, the base URI should end with "/" so that the relative path
            // is appended directly.
            var url = Path.Combine(BaseUri.AbsoluteUri, SystemInfomationUrl);
            var responseMessage = await client.GetAsync(url, token).ConfigureAwait(false);
            var response = new GetSystemInformationResponse();
            // A failed status is still returned as a response object, so the caller decides what
            // to do with IsError.
            await response.AnalyzeResponseAsync(responseMessage, token).ConfigureAwait(false);
            return response;
        }
    }
}
