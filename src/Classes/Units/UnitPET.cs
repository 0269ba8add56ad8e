/*
 * Dimmer unit limited to the PET102 or PET105 types; the parameterless constructor picks PET105.
 */
using System;
using System.Windows.Forms;

namespace PEX2.Classes.Units {
    [Serializable]
    public class UnitPET : UnitDimmerAbstract {
        public UnitPET()
            : base(UnitTypeEnum.PET105) {
        }

        public UnitPET(UnitTypeEnum unitType)
            : base(unitType) {
                // The base constructor has already run before this check, so any other type throws
                // only afterwards.
                if ((unitType != UnitTypeEnum.PET102) && (unitType != UnitTypeEnum.PET105)) {
                    throw new NotSupportedException("UnitPET accepts only PET102 or PET105 unitType.");
                }
        }
    }
}
