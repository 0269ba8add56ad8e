/*
 * Groups scenes for one screen by listing their SceneId numbers, together with conditions that
 * each refer to a channel. Both lists start empty.
 */
using System;
using System.Collections.Generic;

namespace PEX2.Classes.Units
{
    [Serializable]
    public class HmiScreen
    {
        [System.Xml.Serialization.XmlAttributeAttribute("Label")]
        public string Label { get; set; }
        [System.Xml.Serialization.XmlArrayAttribute("Scenes")]
        [System.Xml.Serialization.XmlArrayItem("SceneId")]
        public List<int> Scenes { get; set; }
        [System.Xml.Serialization.XmlElementAttribute("Conditions")]
        public List<HmiCondition> Conditions { get; set; }

        public HmiScreen()
        {
            Scenes = new List<int>();
            Conditions = new List<HmiCondition>();
        }
    }
}
