/*
 * Holds the root of a saved HMI configuration. An Hmi owns lists of ports, screens and scenes, and
 * each port lists the units attached to it. The whole tree is written with XmlSerializer.
 * HmiPort.Units is typed as UnitAbstract, so the serializer cannot find the derived unit and
 * channel classes by itself, and serializableUnits supplies them as extra known types.
 * writeSampleHmi builds one filled-in tree in memory and serializes it. It shows how the parts
 * link: screens refer to scenes by SceneId number, and conditions and scene channels refer to
 * channels by an integer ChannelId.
 */
using PEX2.Classes.Units;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
namespace PEX2.Classes.Units
{
    [Serializable]
    public class Hmi
    {
        public const string DefaultIpAddress = "192.168.1.4";
        /// <summary>
        /// Lists the concrete types that XmlSerializer must know in advance to handle members
        /// declared as base types, such as List&lt;UnitAbstract&gt;. Serializing an instance of a
        /// unit or channel class that is not listed here makes XmlSerializer throw
        /// InvalidOperationException.
        /// </summary>
        public static Type[] serializableUnits()
        {
            return new Type[]{typeof(UnitAbstract), typeof(UnitPEA), typeof(UnitPED), 
                    typeof(UnitPET), typeof(UnitPER610), typeof(UnitPEF200), typeof(UnitPEF150), 
                    typeof(UnitUnknown), typeof(DimmerChannel), typeof(UnitPER610Channel), 
                    typeof(UnitPEF150Channel), typeof(Hmi), typeof(HmiPort), 
                    typeof(HmiScene), typeof(HmiCondition), typeof(HmiScreen), typeof(SceneChannel)
                    };
        }

        /// <summary>
        /// Builds a small sample configuration and writes it as XML. It takes no input, and
        /// File.CreateText overwrites the target file in the current working directory on every
        /// call.
        /// </summary>
        public static void writeSampleHmi()
        {
            Hmi h1 = new Hmi();
            HmiPort p1 = new HmiPort();
            HmiScreen s1 = new HmiScreen();
            HmiCondition c1 = new HmiCondition();
            HmiScreen s2 = new HmiScreen();
            HmiScene z1 = new HmiScene();
            HmiScene z2 = new HmiScene();
            HmiScene z3 = new HmiScene();
            SceneChannel can1 = new SceneChannel();
            SceneChannel can2 = new SceneChannel();
            SceneChannel can3 = new SceneChannel();
            UnitPER610 perek = new UnitPER610();
            UnitPEF150 eFka = new UnitPEF150();
            UnitPED ped = new UnitPED();
            Ballast trafo = new Ballast(3);



            h1.Label = "Hjumnmesinterfejs";    
            h1.IpAddress = "192.168.1.1";    
            // The port is added before its fields are set. This still works because the list holds
            // a reference to the same object, so the later assignments appear in the output.
            h1.Ports.Add(p1);    
            p1.Address = "COM4";    
            p1.InterfaceType = HmiPort.InterfaceTypes.serialPex;    
            p1.Units.Add(perek);    
            p1.Units.Add(ped);    
            p1.Units.Add(eFka);    
            perek.Bank = 4;    
            perek.ChannelsPer610[0].Name = "Nádraží Hovadov";    
            eFka.Bank = 4;    
            eFka.unitPEF150Channel[0].Name = "Prosime vystupte";    
            eFka.ballasts.Add(trafo);    
            trafo.assignedToChannelNum.Add(3);    
            trafo.assignedToChannelNum.Add(6);    
            h1.Screens.Add(s1);    
            h1.Screens.Add(s2);
            s1.Label = "POdmiNEna Svinka";    
            s2.Label = "Nepodminena Svinucha";    
            // Screens hold only integer scene ids; the values 1, 2 and 3 here correspond to the
            // SceneId values given to z1, z2 and z3 further down.
            s1.Scenes.Add(1);    
            s1.Scenes.Add(2);    
            s1.Scenes.Add(3);    
            s2.Scenes.Add(1);    
            s2.Scenes.Add(2);
            s1.Conditions.Add(c1);    
            c1.ConditionType = HmiCondition.ConditionTypes.normal;
            c1.Label = "Obe screeny, bitte";    
            c1.ChannelId = 21;    
            //timer
            h1.Scenes.Add(z1);    
            h1.Scenes.Add(z2);    
            h1.Scenes.Add(z3);    
            z1.SceneId = 1;    
            z1.SceneGroup = 1;  
            z1.SceneType = HmiScene.SceneTypes.OnScene;
            // can1 is added to both z1 and z3, so both scenes reference one SceneChannel object.
            // XmlSerializer does not keep shared references and writes its values out separately
            // under each scene.
            z1.Channels.Add(can1);    
            z1.SceneTimer = HmiScene.SceneTimes.RepeatDay;
            // The date part is fixed at 1 January of year 1, and only the 09:30 time of day is set
            // for this RepeatDay timer.
            z1.OnTime.Add(new DateTime(1, 1, 1, 9, 30, 0));
            z2.SceneId = 2;    
            z2.SceneGroup = 1;
            z2.SceneType = HmiScene.SceneTypes.OnScene;
            z2.Channels.Add(can2);    
            z2.SceneTimer = HmiScene.SceneTimes.RepeatDay;
            z2.OnTime.Add(new DateTime(1, 1, 1, 10, 31, 0));
            // SceneGroup is never set for z3, so it is serialized with the int default of 0.
            z3.SceneId = 3;
            z3.SceneType = HmiScene.SceneTypes.ToggleScene;
            z3.Channels.Add(can1);
            z3.Channels.Add(can3);
            z3.SceneTimer = HmiScene.SceneTimes.RepeatWeek;
            //pondělí -neděle
            z3.OnTime.Add(new DateTime(1, 1, 1, 10, 31, 0));
            // For the weekly timer, the day of the month steps from 1 to 7 alongside the time, and
            // each entry becomes one OnTime element in the output.
            z3.OnTime.Add(new DateTime(1, 1, 2, 10, 31, 0));
            z3.OnTime.Add(new DateTime(1, 1, 3, 10, 31, 0));
            z3.OnTime.Add(new DateTime(1, 1, 4, 10, 31, 0));
            z3.OnTime.Add(new DateTime(1, 1, 5, 10, 31, 0));
            z3.OnTime.Add(new DateTime(1, 1, 6, 12, 30, 0));
            z3.OnTime.Add(new DateTime(1, 1, 7, 12, 30, 0));
        
            // The using block disposes the writer, flushing the XML to the file even if Serialize
            // throws.
            using (StreamWriter writer = File.CreateText("ojojoj.pexml")) 
            {
                // The extra types are needed here because the tree holds UnitPER610, UnitPEF150
                // and UnitPED instances inside a List<UnitAbstract>.
                XmlSerializer serializer = new XmlSerializer(typeof(Hmi), serializableUnits());
                serializer.Serialize(writer, h1);
            }
        }
                                                                                  
        [XmlAttribute("Label")]
        public string Label { get; set; }
        [XmlAttribute("IpAddress")]
        public string IpAddress { get; set; }
        /// <summary>
        /// XmlElement on a list writes each item as a repeated Ports element directly under Hmi,
        /// with no wrapping container element.
        /// </summary>
        [XmlElement("Ports")]
        public List<HmiPort> Ports { get; set; }
        [XmlElement("Screens")]
        public List<HmiScreen> Screens { get; set; }
        [XmlElement("Scenes")]
        public List<HmiScene> Scenes { get; set; }

        /// <summary>
        /// Every list starts out non-null, so callers can add items straight away. When reading,
        /// XmlSerializer calls this constructor and then adds items from the file into these lists.
        /// </summary>
        public Hmi()
        {
            Ports = new List<HmiPort>();
            Screens = new List<HmiScreen>();
            Scenes = new List<HmiScene>();
            IpAddress = DefaultIpAddress;
            Label = string.Empty;
        }

        /// <summary>
        /// These public fields carry no XmlIgnore, so XmlSerializer includes them in every
        /// serialized Hmi along with the initial values set here.
        /// </summary>
        public TimeSpan timepsan = new TimeSpan(12, 46, 12);
        public DateTime datetime = new DateTime(2000, 1, 1, 12, 46,13);
        public DateTime datetim2 = new DateTime(1900, 11, 4, 12, 46, 13);
        public DateTime dt3 = new DateTime();
        public DayOfWeek d = DayOfWeek.Friday;

        public void afterDeserialization()
        {
            
        }

        public void beforeSerialization()
        {
            foreach (HmiPort port in Ports)
            {
                foreach (var unit in port.Units)
                {
                    
                }
            }
        }
    }
}
