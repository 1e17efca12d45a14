using System;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Common
{
    /// <summary>
    /// Thrown when the camera's reply cannot be read.
    /// </summary>
    public class DRANETROOmegaEyeResponseException : Exception
    {
        /// <summary>
        /// Creates the exception with its message.
        /// </summary>
        public DRANETROOmegaEyeResponseException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Creates the exception with its message and the exception that caused it.
        /// </summary>
        public DRANETROOmegaEyeResponseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
