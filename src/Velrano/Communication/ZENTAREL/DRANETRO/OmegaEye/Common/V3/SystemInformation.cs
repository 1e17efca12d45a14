/*
 * Describes the system_info XML reply as three string elements; each property starts as an empty
 * string, so a reply lacking an element, or one never read, leaves "" rather than null.
 */
using System.Xml.Serialization;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Common.V3
{
    /// <summary>
    /// XML shape of the camera's system information.
    /// </summary>
    [XmlRoot("system_info")]
    public class SystemInformation
    {
        [XmlElement("model_name")]
        public string ModelName { get; set; } = string.Empty;

        [XmlElement("serial_number")]
        public string SerialNumber { get; set; } = string.Empty;

        [XmlElement("firmware_version")]
        public string FirmwareVersion { get; set; } = string.Empty;
    }
}
