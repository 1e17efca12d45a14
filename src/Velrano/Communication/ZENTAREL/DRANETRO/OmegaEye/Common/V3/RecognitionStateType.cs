using System.Xml.Serialization;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Common.V3
{
    /// <summary>
    /// State of one profile in a oneshot recognition run.
    /// </summary>
    public enum RecognitionStateType
    {
        /// <summary>The state is not known.</summary>
        [XmlEnum("unknown")]
        Unknown,
        /// <summary>The profile has not been triggered.</summary>
        [XmlEnum("not_triggered")]
        NotTriggered,
        /// <summary>The recognition has not started yet.</summary>
        [XmlEnum("not_started")]
        NotStarted,
        /// <summary>The recognition failed.</summary>
        [XmlEnum("failed")]
        Failed,
        /// <summary>The recognition succeeded.</summary>
        [XmlEnum("succeeded")]
        Succeeded,
        /// <summary>The recognition is complete.</summary>
        [XmlEnum("complete")]
        Complete,
    }
}
