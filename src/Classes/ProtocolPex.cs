using System;
using System.Collections.Generic;
using PEX2.Classes.Units;

namespace PEX2.Classes
{
    /// <summary>
    /// The PEX interface on a serial port. [protocol issue: fills every member]
    /// </summary>
    public class ProtocolPex : ProtocolAbstract
    {
        public ProtocolPex(StatusBarLine statusBar) : base(statusBar) { }

        public override void selectUnit(UnitAbstract unit) { }
        public override void deselectUnit() { }
        public override void readUnit(UnitAbstract unit) { throw new NotImplementedException(); }
        public override void readAllUnits() { throw new InvalidOperationException(); }
        public override void readAllUnits(ProgressInfoDlg progressInfoDlg) { throw new InvalidOperationException(); }
        public override void writeUnit(UnitAbstract unit) { throw new NotImplementedException(); }
        public override void connectPort() { }
        public override void disconnectPort() { }
        public override string sendCommand(char[] command) { throw new NotImplementedException(); }
        public override void sendCommandAsync(char[] command) { throw new NotImplementedException(); }
        protected override void portWrite(char[] message) { throw new NotImplementedException(); }

        // [DALI issue]
        internal override void daliSetBallastBlinking(UnitAbstract unit, Ballast ballast, bool blinking) { throw new NotImplementedException(); }
        internal override void daliSwitchBallast(string unitId, LightLevel lightLevel, Ballast ballast) { throw new NotImplementedException(); }
        internal override void daliSwitchGroup(string unitId, LightLevel lightLevel, int channel) { throw new NotImplementedException(); }
        internal override void daliResetBallast(string unitId) { throw new NotImplementedException(); }
        internal override void daliResetBallast(string unitId, Ballast ballast) { throw new NotImplementedException(); }
        internal override List<Ballast> daliReloadBallasts(UnitAbstract unit, Forms.SetProgressDelegate setProgress) { throw new NotImplementedException(); }
        internal override List<Ballast> daliFindShortAddresses(UnitAbstract unit, Forms.SetProgressDelegate setProgress) { throw new NotImplementedException(); }
        internal override void daliClearShortAddresses(string unitId) { throw new NotImplementedException(); }
        internal override void daliClearShortAddresses(string unitId, Ballast ballast) { throw new NotImplementedException(); }
        internal override void daliChangeShortAddress(string unitId, Ballast ballast, int newShortAddress) { throw new NotImplementedException(); }
        internal override void daliBallastGetGroups(string unitId, Ballast ballast) { throw new NotImplementedException(); }
        internal override void daliAssignBallastToGroup(string unitId, Ballast ballast, int channel) { throw new NotImplementedException(); }
        internal override void daliRemoveBallastFromGroup(string unitId, Ballast ballast, int channel) { throw new NotImplementedException(); }

        // [unit screens issue]
        internal override void onlinePER610(UnitPER610 unit, int channel) { throw new NotImplementedException(); }
        internal override void onlineDimmer(UnitDimmerAbstract unit, int channel, int value) { throw new NotImplementedException(); }
    }
}
