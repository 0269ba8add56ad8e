/*
 * Describes one scene: its id, type, group and timer mode, the times it fires and the channel
 * values it sets. Both lists are created empty in the constructor, so times and channels can be
 * added at once.
 */
using System;
using System.Collections.Generic;

namespace PEX2.Classes.Units
{
    [Serializable]
    public class HmiScene
    {
        public enum SceneTypes
        { OnScene, ToggleScene }  
        public enum SceneTimes
        { NoTimer, RepeatDay, RepeatWeek, RepeatYear, Sunset, Sunrise, Extern }

        [System.Xml.Serialization.XmlAttributeAttribute("SceneId")]
        public int SceneId { get; set; }
        /// <summary>
        /// SceneOrder has no XML attribute marker, so XmlSerializer writes it as a child element
        /// rather than as an attribute.
        /// </summary>
        public int SceneOrder { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute("SceneType")]
        public HmiScene.SceneTypes SceneType { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute("SceneGroup")]
        public int SceneGroup { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute("SceneTimer")]
        public HmiScene.SceneTimes SceneTimer { get; set; }
        /// <summary>
        /// With IsNullable set to false, a null ExternTimeTable is left out of the XML instead of
        /// being written as an element marked nil.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=false)]
        public string ExternTimeTable { get; set; }
        [System.Xml.Serialization.XmlArrayAttribute("OnTimes")]
        [System.Xml.Serialization.XmlArrayItem("OnTime")]
        public List<DateTime> OnTime { get; set; }
        [System.Xml.Serialization.XmlArrayAttribute("Channels")]
        [System.Xml.Serialization.XmlArrayItem("Channel")]
        public List<SceneChannel> Channels { get; set; }

        public HmiScene()
        {
            Channels = new List<SceneChannel>();
            OnTime = new List<DateTime>();
        }
    }
}
