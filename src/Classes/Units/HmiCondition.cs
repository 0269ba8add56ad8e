/*
 * Describes a condition attached to an HmiScreen. It names a channel by ChannelId and holds a
 * minimum value and a normal or inversed type, all written as XML attributes.
 */
using System;

namespace PEX2.Classes.Units
{
    [Serializable]
    public class HmiCondition
    {
        public enum ConditionTypes
        { normal, inversed }
        [System.Xml.Serialization.XmlAttributeAttribute("ChannelId")]
        public int ChannelId { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute("ChannelMinValue")]
        public int ChannelMinValue { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute("ConditionType")]
        public HmiCondition.ConditionTypes ConditionType { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute("Label")]
        public string Label { get; set; }

        public HmiCondition()
        { }
    }
}
