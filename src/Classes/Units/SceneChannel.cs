/*
 * Pairs a channel number with the value a scene sets it to, and stores both as XML attributes.
 */
using System;

namespace PEX2.Classes.Units
{
    [Serializable]
    public class SceneChannel
    {
        [System.Xml.Serialization.XmlAttributeAttribute("ChannelId")]
        public int ChannelId { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute("Value")]
        public int Value { get; set; }

        public SceneChannel()
        { }
    }
}
