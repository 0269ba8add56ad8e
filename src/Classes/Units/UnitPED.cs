using System;

namespace PEX2.Classes.Units
{
    /// <summary>
    /// PED108 and PED202 dimmers; channels are created by the base constructor.
    /// </summary>
    [Serializable]
    public class UnitPED : UnitDimmerAbstract
    {
        public UnitPED()
            : base(UnitTypeEnum.PED202)
        {
        }

        public UnitPED(UnitTypeEnum unitType)
            : base(unitType)
        {
            if ((unitType != UnitTypeEnum.PED108) && (unitType != UnitTypeEnum.PED202))
            {
                throw new NotSupportedException("UnitPED accepts only PED108 or PED202 unitType.");
            }
        }
    }
}
