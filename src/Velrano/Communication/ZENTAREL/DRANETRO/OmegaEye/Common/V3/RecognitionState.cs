using System.Xml.Serialization;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Common.V3
{
    /// <summary>
    /// XML shape of the recognition state of one profile.
    /// </summary>
    public class RecognitionState
    {
        [XmlElement("name")]
        public string Name { get; set; } = string.Empty;

        [XmlElement("settings_num")]
        public byte ProfileNumber { get; set; }

        [XmlElement("state")]
        public RecognitionStateType State { get; set; }

        [XmlElement("timestamp")]
        public string Timestamp { get; set; } = string.Empty;
    }
}
