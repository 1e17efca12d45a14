namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3
{
    /// <summary>
    /// 即時測定を行うコマンドが行うステップ区分。
    /// </summary>
    public enum OneshotRecognitionCommandSteps
    {
        /// <summary>実行していないことを示します。</summary>
        None = 0x00,
        /// <summary>即時測定リクエスト～処理開始まで</summary>
        OneshotRecognitionRequest = 0x01,
        /// <summary>処理開始～完了まで</summary>
        GetOneshotRecognitionState = 0x02,
        /// <summary>測定データ取得～完了</summary>
        GetMeasurementData = 0x04,
    }
}
