/*
 * XML shape for a oneshot recognition reply: the response_id element inside response_ids becomes
 * Id.
 */
using System.Xml.Serialization;
using System.Net.Http;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3
{
    [XmlRoot("response_ids")]
    public class OneshotRecognitionResponseIds
    {
        [XmlElement("response_id")]
        public string Id { get; set; } = string.Empty;

    }

    
}
