/*
 * Holds the device base URI from which command classes build their request URLs. A null URI is
 * rejected at construction with ArgumentNullException, so BaseUri is never null.
 */
using System;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.Command.Abstract
{
    /// <summary>
    /// 各コマンドの基底クラス
    /// </summary>
    public class CommandBase
    {
        protected Uri BaseUri { get; }

        /// <summary>
        /// コマンドの基底クラスのコンストラクタ
        /// </summary>
        public CommandBase(Uri baseUri)
        {
            BaseUri = baseUri ?? throw new ArgumentNullException(nameof(baseUri));
        }
    }
}
