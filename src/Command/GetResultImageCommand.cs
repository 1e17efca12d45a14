/*
 * Requests the measurement result image for one setting number from the device's HTTP API and
 * wraps the reply in a GetResultImageResponse. Both ExecuteAsync overloads lead to the one that
 * takes a timestamp, and the short form passes the string "0". The URL is the base URI joined with
 * a fixed relative path, followed by a query string holding the setting number and the timestamp.
 * The response object then reads the HTTP reply.
 */
using Velrano.CommonUtilities.Net;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.Command.Abstract;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Response;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Command
{
    /// <summary>
    /// 画像取得コマンドクラス
    /// </summary>
    public class GetResultImageCommand : CommandBase
    {
        /// <summary>
        /// 指定設定番号の測定結果画像データを取得するURLの相対パス定義
        /// </summary>
        const string ResultImageUrl = "get_result_image";

        /// <summary>
        /// 設定番号のクエリストリング名定義
        /// </summary>
        const string SettingNumber = "settings_num";

        /// <summary>
        /// タイムスタンプのクエリストリング名定義
        /// </summary>
        const string Timestamp = "timestamp";

        /// <summary>
        /// 同期的な非同期コマンドのデータを作成するコンストラクタ。
        /// </summary>
        public GetResultImageCommand(Uri url)
            : base(url)
        {
        }

        /// <summary>
        /// 非同期的にコマンドを実行します。
        /// </summary>
        public async Task<GetResultImageResponse> ExecuteAsync(HttpClient client, byte profileNumber, CancellationToken token = default(CancellationToken))
        {
            // Passing "0" as the timestamp means both overloads always send the same two query
            // keys.
            return await ExecuteAsync(client, profileNumber, "0", token).ConfigureAwait(false);
        }
        /// <summary>
        /// 非同期的にコマンドを実行します。
        /// </summary>
        public async Task<GetResultImageResponse> ExecuteAsync(HttpClient client, byte profileNumber, string timestamp, CancellationToken token = default(CancellationToken))
        {
            var queryParams = new Dictionary<string, object>()
            {
                {SettingNumber, profileNumber},
                {Timestamp, timestamp}
            };
            var url = Path.Combine(BaseUri.AbsoluteUri, ResultImageUrl);
            // The dictionary's key order decides the order of the settings_num and timestamp pairs
            // in the appended query string.
            url += HttpQueryHelper.ParseToQueryString(queryParams);
            var responseMessage = await client.GetAsync(url, token).ConfigureAwait(false);
            var response = new GetResultImageResponse();
            // The response is returned even for a non-success status, so callers must check
            // IsError before they use its data.
            await response.AnalyzeResponseAsync(responseMessage, token).ConfigureAwait(false);
            return response;
        }
    }
}
