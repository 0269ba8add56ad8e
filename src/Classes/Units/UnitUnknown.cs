using System;
using System.Xml.Serialization;

namespace PEX2.Classes.Units
{
    /// <summary>
    /// A unit of a type with no unit class (PEW200, PEE120 or a type the program does not know).
    /// It has no channels. UnitType is never a type with a panel: an unknown type stays PEW200,
    /// and TypeName keeps the type as the bus or file named it.
    /// </summary>
    [Serializable]
    public class UnitUnknown : UnitAbstract
    {
        [XmlAttribute("TypeName")]
        public string TypeName;

        public UnitUnknown()
            : base(UnitTypeEnum.PEW200)
        {
            Channels = new IChannel[0];
        }

        public override int[] getAddresses()
        {
            return new int[0];
        }

        public override void copyTo(UnitAbstract source)
        {
            if (!Connected) Firmware = source.Firmware;
            UnitType = source.UnitType;
            TypeName = ((UnitUnknown)source).TypeName;
            Bank = source.Bank;
            DeviceAddress = source.DeviceAddress;
            Filter = source.Filter;
            Label = source.Label;
            LongPress = source.LongPress;
        }

        public override String[] getChannels()
        {
            return new string[0];
        }
    }
}
