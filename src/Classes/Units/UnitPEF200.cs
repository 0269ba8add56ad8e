/*
 * Dimmer unit of type PEF200; its base constructor creates the unit's two channels.
 */
using System;
using System.Xml.Serialization;
namespace PEX2.Classes.Units
{
    [Serializable]
    public class UnitPEF200 : UnitDimmerAbstract
    {
        public UnitPEF200() : base(UnitTypeEnum.PEF200) { }
    }
}
