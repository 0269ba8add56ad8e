/*
 * Represents one port of an Hmi, with its interface type, an address string and the units attached
 * to it. The constructor gives each property a non-null default, so a new port serializes without
 * missing values.
 */
using System;
using System.Collections.Generic;

namespace PEX2.Classes.Units
{
    [Serializable]
    public class HmiPort
    {
        public enum InterfaceTypes
        { serialPex, serialDali }

        [System.Xml.Serialization.XmlAttributeAttribute("InterfaceType")]
        public HmiPort.InterfaceTypes InterfaceType { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute("Address")]
        public string Address { get; set; }
        [System.Xml.Serialization.XmlElementAttribute("HmiUnits")]
        public List<UnitAbstract> Units { get; set; }

        public HmiPort()
        {
            Address = string.Empty;
            InterfaceType = InterfaceTypes.serialPex;
            Units = new List<UnitAbstract>();
        }
    }
}
