using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Common;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3
{
    /// <summary>
    /// MeasurementDataのState値定義です。
    /// </summary>
    public enum MeasurementStateType
    {
        /// <summary>
        /// 未判別
        /// </summary>
        Unknown,
        /// <summary>
        /// カメラが動作中
        /// </summary>
        Active,
        /// <summary>
        /// 同期撮影待機中
        /// </summary>
        Stopped,
        /// <summary>
        /// カメラが停止中
        /// </summary>
        Inactive,
        /// <summary>
        /// 使用されていません。
        /// </summary>
        CameraReady
    }
}
