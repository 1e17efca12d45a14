/*
 * Runs a full one-shot recognition in three stages that share one OneshotRecognitionResult:
 * request recognition for the given setting numbers, poll the recognition state until the result
 * reports that stage complete, then fetch measurement data for each setting whose state is
 * Complete. Polling uses the recognition id that the first stage stores in the result. The IsError
 * check after the first two stages ends the sequence early and returns the partly filled result.
 */
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.Command.Abstract;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Response;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Common.V3;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Command
{
    /// <summary>
    /// 即時測定リクエスト~状態取得~測定データ取得を行うコマンドクラス
    /// </summary>
    public class OneshotRecognitionCommand : CommandBase
    {
        /// <summary>
        /// 同期的な非同期コマンドのデータを作成するコンストラクタ。
        /// </summary>
        public OneshotRecognitionCommand(Uri baseUri)
            : base(baseUri)
        {
        }
        /// <summary>
        /// 非同期的にコマンドを実行します。
        /// </summary>
        public async Task<OneshotRecognitionResult> ExecuteAsync(HttpClient client, byte[] profileNumbers, CancellationToken token = default(CancellationToken))
        {
            var result = new OneshotRecognitionResult();

            var oneshotRecognitionRequest = new OneshotRecognitionRequest(BaseUri);
            result.SetOneshotRecognitionResponse(
                await oneshotRecognitionRequest.ExecuteAsync(client, profileNumbers, token).ConfigureAwait(false)
                );
            // When the request stage fails, the returned result holds only that first response,
            // and no polling or data fetch happens.
            if (result.IsError) { return result; }

            var getOneshotRecognitionStateCommand = new GetOneshotRecognitionStateCommand(BaseUri);
            await Task.Run(async () =>
            {
                // The loop continues until the GetOneshotRecognitionState bit is set in
                // CompleteSteps, so the state response must set that bit to end polling.
                while ((result.CompleteSteps & OneshotRecognitionCommandSteps.GetOneshotRecognitionState) != OneshotRecognitionCommandSteps.GetOneshotRecognitionState)
                {
                    // Cancellation throws OperationCanceledException out of ExecuteAsync instead
                    // of returning a partial result.
                    token.ThrowIfCancellationRequested();
                    result.SetOneshotRecognitionStateResponse(
                        await getOneshotRecognitionStateCommand.ExecuteAsync(client, result.OneshotRecognitionId, token).ConfigureAwait(false)
                        );
                    // This 100 ms pause between polls is not given the token, so a cancel is
                    // noticed at the next check or during the next state request.
                    await Task.Delay(TimeSpan.FromMilliseconds(100));
                }
            }, token).ConfigureAwait(false);
            // The state responses can mark the result as an error, and then no measurement data is
            // requested.
            if (result.IsError) { return result; }

            // Get Measurement Data
            var getLatestMeasurementData = new GetMeasurementDataCommand(BaseUri);
            var measurements = new Dictionary<byte, GetMeasurementDataResponse>();
            foreach (var item in result.ProfileResults)
            {
                // Settings that are not Complete get no entry; with settings 1 and 2 where only 1
                // completed, the dictionary holds key 1 only.
                if (item.Value.State == RecognitionStateType.Complete)
                {
                    // Requests run one after another, one GET per completed setting.
                    measurements[item.Key] = await getLatestMeasurementData.ExecuteAsync(client, item.Key, token).ConfigureAwait(false);
                }
            }
            result.SetMeasurementData(measurements);

            return result;
        }
    }
}
