using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using PEX2.Classes.Units;
using PEX2.Forms;
using PEX2.Resources;

namespace PEX2.Classes
{
    /// <summary>
    /// The DALI members of the PEX interface (the PEF150 is the DALI master).
    /// Each forward frame goes out as "D&lt;id&gt;;&lt;AA&gt;&lt;DD&gt;" (address byte, data byte) and is answered
    /// "--" (no answer), "HH" (the backward frame) or "!!" (collision). Every member below is one DALI
    /// sequence: while it runs daliIsOccupied is set, and a second sequence, like a collision, raises
    /// ConflictOnDaliException.
    /// </summary>
    public partial class ProtocolPex
    {
        // special commands: address byte (data byte follows)
        private const int DaliTerminate = 0xA1, DaliDtr = 0xA3, DaliInitialise = 0xA5, DaliCompare = 0xA9,
            DaliWithdraw = 0xAB, DaliSearchHigh = 0xB1, DaliSearchMiddle = 0xB3, DaliSearchLow = 0xB5,
            DaliProgramShortAddress = 0xB7, DaliBroadcast = 0xFF;
        // commands: data byte after a short, group or broadcast address byte
        private const int DaliOff = 0x00, DaliRecallMax = 0x05, DaliRecallMin = 0x06, DaliReset = 0x20,
            DaliAddToGroup = 0x60, DaliRemoveFromGroup = 0x70, DaliStoreDtrAsShortAddress = 0x80,
            DaliQueryPresent = 0x91, DaliQueryGroupsLow = 0xC0, DaliQueryGroupsHigh = 0xC1, DaliQueryRandomHigh = 0xC2;

        private readonly object daliLock = new object();

        internal override void daliSetBallastBlinking(UnitAbstract unit, Ballast ballast, bool blinking)
        {
            daliSequence(() => query("B" + unit.Id + ";" + ballast.shortAddress + ";" + (blinking ? "1" : "0")));
        }

        internal override void daliSwitchBallast(string unitId, LightLevel lightLevel, Ballast ballast)
        {
            daliSequence(() => daliSend(unitId, shortAddressByte(ballast.shortAddress), levelCommand(lightLevel)));
        }

        /// <param name="channel">PEF150 channel number = DALI group 0-15</param>
        internal override void daliSwitchGroup(string unitId, LightLevel lightLevel, int channel)
        {
            daliSequence(() => daliSend(unitId, 0x80 | (channel << 1) | 1, levelCommand(lightLevel)));
        }

        /// <summary>
        /// Resets all ballasts (groups cleared, level max; short and random addresses kept).
        /// </summary>
        internal override void daliResetBallast(string unitId)
        {
            daliSequence(() => daliSend(unitId, DaliBroadcast, DaliReset));
        }

        internal override void daliResetBallast(string unitId, Ballast ballast)
        {
            daliSequence(() => daliSend(unitId, shortAddressByte(ballast.shortAddress), DaliReset));
        }

        /// <summary>
        /// Asks each short address 0-63 whether a ballast is there, and reads its groups (and its
        /// random address when settings.checkBallastOnLoad is on).
        /// </summary>
        internal override List<Ballast> daliReloadBallasts(UnitAbstract unit, SetProgressDelegate setProgress)
        {
            return daliSequence(() => reloadBallasts(unit.Id, setProgress, 100));
        }

        /// <summary>
        /// Reads the ballasts that have a short address, then gives each ballast without one the lowest
        /// free short address: binary search over the 24-bit random addresses (compare), program, withdraw,
        /// until no ballast is left. Returns all ballasts, by short address.
        /// </summary>
        internal override List<Ballast> daliFindShortAddresses(UnitAbstract unit, SetProgressDelegate setProgress)
        {
            return daliSequence(() =>
            {
                const int readPart = 30;
                string id = unit.Id;
                List<Ballast> ballasts = reloadBallasts(id, setProgress, readPart);
                int[] searchSent = { -1, -1, -1 };
                daliSend(id, DaliInitialise, 0xFF); // those without short address
                try
                {
                    while (daliSearchCompare(id, 0xFFFFFF, searchSent))
                    {
                        // the lowest random address among the ballasts not yet withdrawn
                        int low = 0, high = 0xFFFFFF;
                        while (low < high)
                        {
                            int middle = (low + high) / 2;
                            if (daliSearchCompare(id, middle, searchSent)) high = middle;
                            else low = middle + 1;
                        }
                        setSearchAddress(id, low, searchSent);
                        Ballast ballast = new Ballast(UnitPEF150.getFreeDaliAddress(ballasts));
                        ballast.longAddress = low;
                        daliSend(id, DaliProgramShortAddress, shortAddressByte(ballast.shortAddress));
                        daliSend(id, DaliWithdraw, 0x00);
                        readGroups(id, ballast);
                        ballasts.Add(ballast);
                        progress(setProgress, Default.DaliSearching, readPart + (int)((100L - readPart) * low / 0x1000000));
                    }
                }
                finally
                {
                    daliSend(id, DaliTerminate, 0x00);
                }
                ballasts.Sort((a, b) => a.shortAddress.CompareTo(b.shortAddress));
                progress(setProgress, Default.DaliSearching, 100);
                return ballasts;
            });
        }

        internal override void daliClearShortAddresses(string unitId)
        {
            daliSequence(() =>
            {
                daliSend(unitId, DaliDtr, 0xFF);
                daliSend(unitId, DaliBroadcast, DaliStoreDtrAsShortAddress);
            });
        }

        internal override void daliClearShortAddresses(string unitId, Ballast ballast)
        {
            daliSequence(() =>
            {
                daliSend(unitId, DaliDtr, 0xFF);
                daliSend(unitId, shortAddressByte(ballast.shortAddress), DaliStoreDtrAsShortAddress);
            });
        }

        internal override void daliChangeShortAddress(string unitId, Ballast ballast, int newShortAddress)
        {
            daliSequence(() =>
            {
                daliSend(unitId, DaliDtr, shortAddressByte(newShortAddress));
                daliSend(unitId, shortAddressByte(ballast.shortAddress), DaliStoreDtrAsShortAddress);
            });
            ballast.shortAddress = newShortAddress;
        }

        /// <summary>
        /// Reads the ballast's groups 0-15 into assignedToChannelNum.
        /// </summary>
        internal override void daliBallastGetGroups(string unitId, Ballast ballast)
        {
            daliSequence(() => readGroups(unitId, ballast));
        }

        internal override void daliAssignBallastToGroup(string unitId, Ballast ballast, int channel)
        {
            daliSequence(() => daliSend(unitId, shortAddressByte(ballast.shortAddress), DaliAddToGroup + channel));
            if (!ballast.assignedToChannelNum.Contains(channel))
            {
                ballast.assignedToChannelNum.Add(channel);
                ballast.assignedToChannelNum.Sort();
            }
        }

        internal override void daliRemoveBallastFromGroup(string unitId, Ballast ballast, int channel)
        {
            daliSequence(() => daliSend(unitId, shortAddressByte(ballast.shortAddress), DaliRemoveFromGroup + channel));
            ballast.assignedToChannelNum.Remove(channel);
        }

        /// <summary>
        /// Runs one DALI sequence; refused with ConflictOnDaliException while another one runs.
        /// </summary>
        private T daliSequence<T>(Func<T> sequence)
        {
            lock (daliLock)
            {
                if (daliIsOccupied)
                {
                    throw new ConflictOnDaliException(Exceptions.DaliOccupied);
                }
                daliIsOccupied = true;
            }
            try
            {
                return sequence();
            }
            finally
            {
                daliIsOccupied = false;
            }
        }

        private void daliSequence(Action sequence)
        {
            daliSequence<object>(() => { sequence(); return null; });
        }

        /// <summary>
        /// Sends one forward frame through the PEF150 unitId.
        /// </summary>
        /// <returns>the backward frame, or -1 when no ballast answered</returns>
        private int daliSend(string unitId, int address, int data)
        {
            string answer = query("D" + unitId + ";" + address.ToString("X2") + data.ToString("X2"));
            if (answer == "--")
            {
                return -1;
            }
            if (answer == "!!")
            {
                throw new ConflictOnDaliException(Exceptions.DaliCollision);
            }
            return int.Parse(answer, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A query the ballast must answer; no answer throws an IOException.
        /// </summary>
        private int daliQuery(string unitId, Ballast ballast, int command)
        {
            int answer = daliSend(unitId, shortAddressByte(ballast.shortAddress), command);
            if (answer < 0)
            {
                throw new IOException(string.Format(Exceptions.DaliNoAnswer1, ballast.shortAddress));
            }
            return answer;
        }

        private List<Ballast> reloadBallasts(string unitId, SetProgressDelegate setProgress, int percentAtEnd)
        {
            List<Ballast> ballasts = new List<Ballast>();
            for (int address = 0; address < 64; address++)
            {
                progress(setProgress, Default.DaliReading, address * percentAtEnd / 64);
                if (daliSend(unitId, shortAddressByte(address), DaliQueryPresent) < 0)
                {
                    continue;
                }
                Ballast ballast = new Ballast(address);
                readGroups(unitId, ballast);
                if (settings.checkBallastOnLoad)
                {
                    ballast.longAddress = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        ballast.longAddress = (ballast.longAddress << 8) | daliQuery(unitId, ballast, DaliQueryRandomHigh + i);
                    }
                }
                ballasts.Add(ballast);
            }
            progress(setProgress, Default.DaliReading, percentAtEnd);
            return ballasts;
        }

        private void readGroups(string unitId, Ballast ballast)
        {
            int groups = daliQuery(unitId, ballast, DaliQueryGroupsLow) | (daliQuery(unitId, ballast, DaliQueryGroupsHigh) << 8);
            ballast.assignedToChannelNum.Clear();
            for (int group = 0; group < 16; group++)
            {
                if ((groups & (1 << group)) != 0)
                {
                    ballast.assignedToChannelNum.Add(group);
                }
            }
        }

        /// <summary>
        /// Compare: does any initialised, not withdrawn ballast have a random address &lt;= searchAddress?
        /// </summary>
        private bool daliSearchCompare(string unitId, int searchAddress, int[] searchSent)
        {
            setSearchAddress(unitId, searchAddress, searchSent);
            return daliSend(unitId, DaliCompare, 0x00) >= 0;
        }

        /// <summary>
        /// Sends the bytes of the search address (high, middle, low) that differ from those sent before.
        /// </summary>
        private void setSearchAddress(string unitId, int searchAddress, int[] searchSent)
        {
            int[] commands = { DaliSearchHigh, DaliSearchMiddle, DaliSearchLow };
            for (int i = 0; i < 3; i++)
            {
                int value = (searchAddress >> (16 - 8 * i)) & 0xFF;
                if (searchSent[i] != value)
                {
                    daliSend(unitId, commands[i], value);
                    searchSent[i] = value;
                }
            }
        }

        private static int shortAddressByte(int shortAddress)
        {
            return (shortAddress << 1) | 1;
        }

        private static int levelCommand(LightLevel lightLevel)
        {
            switch (lightLevel)
            {
                case LightLevel.Min:
                    return DaliRecallMin;
                case LightLevel.Max:
                    return DaliRecallMax;
                default:
                    return DaliOff;
            }
        }

        private static void progress(SetProgressDelegate setProgress, string text, int percent)
        {
            if (setProgress != null)
            {
                setProgress(text, percent);
            }
        }
    }
}
