using System.Collections.Generic;
using System.Xml.Serialization;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Common.V3
{
    /// <summary>
    /// XML shape of the camera's reply to a recognition state request.
    /// </summary>
    [XmlRoot("recognition_states")]
    public class RecognitionStates
    {
        [XmlElement("recognition_state")]
        public List<RecognitionState> States { get; set; } = new List<RecognitionState>();
    }
}
