/*
 * Parses the reply to a recognition-setting request. The base class first records the status and
 * the error flag, then the body is read as a string into Setting, but only on success. On an error
 * status, Setting stays an empty string rather than null.
 */
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.Response.Abstract;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.Response
{
    /// <summary>
    /// 認識設定データの取得(Get_Recognition_Setting)の応答データクラス
    /// </summary>
    public class GetRecognitionSettingResponse : ResponseBase
    {
        /// <summary>
        /// 現時点の設定を取得します。
        /// 文字列となるので解析してご利用ください。
        /// </summary>
        public string Setting { get; private set; } = string.Empty;

        /// <summary>
        /// Responseを解析します。
        /// </summary>
        /// <param name="responseMessage">HttpClientから取り出したResponseMessage</param>
        internal override async Task AnalyzeResponseAsync(HttpResponseMessage responseMessage, CancellationToken token = default(CancellationToken))
        {
            await base.AnalyzeResponseAsync(responseMessage, token).ConfigureAwait(false);
            if (IsError) { return; }

            // The body is read without the cancellation token, so a cancel during this read does
            // not stop it.
            Setting = await responseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
        }
    }
}
