/*
 * Sends a one-shot recognition request for a list of setting numbers as a single GET and returns
 * the parsed OneshotRecognitionResponse. The setting numbers become one hyphen-joined query value.
 * A retry count is added only when it is above zero. The shorter overload passes zero, so it never
 * sends a retry count.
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
    /// 即時測定のリクエストを行うコマンドクラス
    /// </summary>
    public class OneshotRecognitionRequest : CommandBase
    {
        /// <summary>
        /// このコマンドが実行するURLの相対パス定義
        /// </summary>
        const string OneshortRequestUrl = "oneshot_recognition";

        /// <summary>
        /// パラメータ名(定義設定番号)
        /// </summary>
        const string SettingList = "settings_list";

        /// <summary>
        /// パラメータ名(リトライ回数)
        /// </summary>
        const string Retry = "retry_count";

        /// <summary>
        /// このコマンドを作成するコンストラクタ。
        /// </summary>
        public OneshotRecognitionRequest(Uri baseUri)
            : base(baseUri)
        {
        }

        /// <summary>
        /// このコマンドを非同期に実行します。
        /// </summary>
        public async Task<OneshotRecognitionResponse> ExecuteAsync(HttpClient client, byte[] profileNumbers, CancellationToken token = default(CancellationToken))
        {
            return await ExecuteAsync(client, profileNumbers, 0, token).ConfigureAwait(false);
        }

        /// <summary>
        /// このコマンドを非同期に実行します。
        /// </summary>
        public async Task<OneshotRecognitionResponse> ExecuteAsync(HttpClient client, byte[] profileNumbers, byte retry, CancellationToken token = default(CancellationToken))
        {
            // string.Join turns {1, 3, 5} into "1-3-5"; an empty array gives an empty value, and a
            // null array throws ArgumentNullException.
            var queryParams = new Dictionary<string, object>() { { SettingList, string.Join("-", profileNumbers) } };
            // A retry of 0 leaves out the retry_count key entirely, so the request never carries
            // retry_count=0.
            if(retry > 0)
            {
                queryParams[Retry] = retry;
            }
            // Same URL rule as the other commands: the base URI should end with "/" so that the
            // relative path is appended directly.
            var url = Path.Combine(BaseUri.AbsoluteUri, OneshortRequestUrl);
            url += HttpQueryHelper.ParseToQueryString(queryParams);
            var responseMessage = await client.GetAsync(url, token).ConfigureAwait(false);
            var response = new OneshotRecognitionResponse();
            // The response parses status and body itself; callers check IsError before using its
            // data.
            await response.AnalyzeResponseAsync(responseMessage, token).ConfigureAwait(false);
            return response;
        }
    }
}
