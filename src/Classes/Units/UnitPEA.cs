using System;

namespace PEX2.Classes.Units
{
    /// <summary>
    /// The PEA208 dimmer; channels are created by the base constructor.
    /// </summary>
    [Serializable]
    public class UnitPEA : UnitDimmerAbstract
    {
        public UnitPEA() : base(UnitTypeEnum.PEA208) { }
    }
}
