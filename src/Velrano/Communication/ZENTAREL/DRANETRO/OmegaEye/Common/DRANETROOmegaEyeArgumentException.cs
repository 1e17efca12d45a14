using System;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Common
{
    /// <summary>
    /// Thrown when a command is given an argument that the camera cannot take.
    /// </summary>
    public class DRANETROOmegaEyeArgumentException : ArgumentException
    {
        /// <summary>
        /// Creates the exception with its message and the name of the argument at fault.
        /// </summary>
        public DRANETROOmegaEyeArgumentException(string message, string paramName)
            : base(message, paramName)
        {
        }
    }
}
