// Stand-in for the PEX interface and the units on its bus (a device), used for runs and tests.
// Holds the units in memory and answers the commands of /work/shared/PROTOCOL.md (framing and
// check characters are BusServer's).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace PexBus
{
    /// <summary>
    /// One channel of a unit. Dimmers and PEF150 use the dimmer fields, PER610 Time and Pair.
    /// </summary>
    public class BusChannel
    {
        public int Address { get; set; }
        public int Function { get; set; }
        public int Min { get; set; } = 0;
        public int Inter { get; set; } = 50;
        public int Max { get; set; } = 100;
        /// <summary>Tenths of a second.</summary>
        public int ShortFade { get; set; } = 50;
        public int LongFade { get; set; } = 3;
        public bool Enabled { get; set; } = true;
        /// <summary>0 none, 1 button1, 2 button2.</summary>
        public int Button { get; set; }
        /// <summary>PER610: tenths of a second.</summary>
        public int Time { get; set; }
        /// <summary>PER610.</summary>
        public int Pair { get; set; }
        public string Name { get; set; } = "";
        /// <summary>Live value that V reports: dimmer level 0-100, PER610 output 0/1.</summary>
        public int Output { get; set; }
    }

    public class BusUnit
    {
        public string Id { get; }
        public string Type { get; }
        public string Firmware { get; set; }
        public int Bank { get; set; }
        public int Filter { get; set; }
        public int LongPress { get; set; }
        public int DeviceAddress { get; set; }
        public List<BusChannel> Channels { get; } = new List<BusChannel>();
        /// <summary>DALI ballasts on a PEF150's line; empty for every other type.</summary>
        public List<BusBallast> Ballasts { get; } = new List<BusBallast>();

        public BusUnit(string id, string type, string firmware)
        {
            Id = id;
            Type = type;
            Firmware = firmware;
            for (int i = 0; i < channelCount(type); i++) Channels.Add(new BusChannel());
        }

        public bool IsPER610 { get { return Type == "PER610"; } }

        /// <summary>As UnitAbstract.numChannels; a type without a class in the program has none.</summary>
        public static int channelCount(string type)
        {
            switch (type)
            {
                case "PED202": case "PEF200": case "PEA208": return 2;
                case "PED108": case "PET102": case "PET105": return 1;
                case "PEF150": return 15;
                case "PER610": return 6;
                default: return 0;
            }
        }
    }

    public class Bus
    {
        private readonly object sync = new object();
        internal readonly Random random;

        public List<BusUnit> Units { get; } = new List<BusUnit>();

        /// <param name="seed">Seeds the random addresses of ballasts (bus file counts and A7 randomise).</param>
        public Bus(int? seed = null)
        {
            random = seed.HasValue ? new Random(seed.Value) : new Random();
        }

        public BusUnit find(string id)
        {
            return Units.FirstOrDefault(u => u.Id == id);
        }

        public static Bus load(string path, int? seed = null)
        {
            return parse(File.ReadAllLines(path), seed);
        }

        /// <summary>Reads the lines of a bus file (format: see bus.txt).</summary>
        public static Bus parse(IEnumerable<string> lines, int? seed = null)
        {
            Bus bus = new Bus(seed);
            int nextAddress = 1, lineNum = 0;
            foreach (string raw in lines)
            {
                lineNum++;
                string line = raw.Split('#')[0];
                string[] f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length == 0) continue;
                string error = "bus file line " + lineNum + ": ";
                if (f.Length < 3 || f.Length > 4 || f[0].Length != 5 || !f[0].All(char.IsDigit))
                    throw new FormatException(error + "expected <id: 5 digits> <type> <firmware> [ballasts=...]");
                if (bus.find(f[0]) != null) throw new FormatException(error + "id " + f[0] + " twice");
                BusUnit unit = new BusUnit(f[0], f[1].ToUpperInvariant(), f[2]);
                // Distinct channel addresses, laid out as the program computes them (UnitAbstract.addressCue).
                int n = unit.Channels.Count;
                if (n > 0)
                {
                    unit.DeviceAddress = (nextAddress - 1 + n - 1) / n;
                    for (int i = 0; i < n; i++) unit.Channels[i].Address = unit.DeviceAddress * n + i + 1;
                    nextAddress = (unit.DeviceAddress + 1) * n + 1;
                }
                if (f.Length == 4)
                {
                    if (unit.Type != "PEF150" || !f[3].StartsWith("ballasts="))
                        throw new FormatException(error + "only a PEF150 takes ballasts=");
                    string value = f[3].Substring("ballasts=".Length);
                    if (value.StartsWith("0x"))
                    {
                        foreach (string a in value.Split(','))
                        {
                            if (!a.StartsWith("0x")) throw new FormatException(error + "random address " + a + " is not 0x...");
                            int random = int.Parse(a.Substring(2), NumberStyles.AllowHexSpecifier);
                            if (random > 0xFFFFFF) throw new FormatException(error + "random address " + a + " over 24 bits");
                            unit.Ballasts.Add(new BusBallast { RandomAddress = random });
                        }
                    }
                    else
                    {
                        int count = int.Parse(value, NumberStyles.None, CultureInfo.InvariantCulture);
                        for (int i = 0; i < count; i++) unit.Ballasts.Add(new BusBallast { RandomAddress = bus.random.Next(0x1000000) });
                    }
                    if (unit.Ballasts.Count > 64) throw new FormatException(error + "more than 64 ballasts");
                }
                bus.Units.Add(unit);
            }
            return bus;
        }

        /// <summary>
        /// Answers one command (the text of a frame, without check and CR); "ERR reason" on errors.
        /// </summary>
        public string handle(string text)
        {
            lock (sync)
            {
                try
                {
                    return execute(text);
                }
                catch (FormatException)
                {
                    return "ERR bad value";
                }
                catch (OverflowException)
                {
                    return "ERR bad value";
                }
            }
        }

        private string execute(string text)
        {
            if (text == "A") return "OK";
            if (text == "L") return string.Join(" ", Units.Select(u => u.Id + u.Type));
            if (text.Length < 2 || "RWVOTDB".IndexOf(text[0]) < 0) return "ERR unknown command";
            string args = text.Substring(1);
            string[] p = args.Split(';');
            BusUnit unit = find(p[0]);
            if (unit == null) return "ERR unknown unit";
            BusChannel channel;
            switch (text[0])
            {
                case 'R':
                    if (p.Length == 1)
                        return string.Join(";", unit.Type, unit.Firmware, unit.Bank, unit.Filter, unit.LongPress, unit.DeviceAddress, unit.Channels.Count);
                    if (p.Length != 2) return "ERR bad command";
                    if ((channel = findChannel(unit, p[1])) == null) return "ERR unknown channel";
                    if (unit.IsPER610)
                        return string.Join(";", channel.Address, channel.Function, channel.Time, channel.Pair, channel.Name);
                    return string.Join(";", channel.Address, channel.Function, channel.Min, channel.Inter, channel.Max,
                        channel.ShortFade, channel.LongFade, channel.Enabled ? 1 : 0, channel.Button, channel.Name);
                case 'W':
                    return write(unit, args);
                case 'V':
                    if (p.Length != 1) return "ERR bad command";
                    return string.Join(";", unit.Channels.Select(c => c.Output));
                case 'O':
                    if (p.Length != 3) return "ERR bad command";
                    if (unit.IsPER610 || unit.Channels.Count == 0) return "ERR not a dimmer";
                    if ((channel = findChannel(unit, p[1])) == null) return "ERR unknown channel";
                    int level = number(p[2]);
                    if (level < 0 || level > 100) return "ERR bad value";
                    channel.Output = level;
                    return "OK";
                case 'T':
                    if (p.Length != 2) return "ERR bad command";
                    if (!unit.IsPER610) return "ERR not a PER610";
                    if ((channel = findChannel(unit, p[1])) == null) return "ERR unknown channel";
                    channel.Output = 1 - channel.Output;
                    return channel.Output.ToString();
                case 'D':
                    if (p.Length != 2) return "ERR bad command";
                    if (unit.Type != "PEF150") return "ERR not a PEF150";
                    int frame;
                    if (p[1].Length != 4 || !int.TryParse(p[1], NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out frame))
                        return "ERR bad value";
                    return Dali.forward(unit.Ballasts, frame >> 8, frame & 0xFF, random);
                default: // 'B'
                    if (p.Length != 3) return "ERR bad command";
                    if (unit.Type != "PEF150") return "ERR not a PEF150";
                    int shortAddress = number(p[1]);
                    if (p[2] != "0" && p[2] != "1") return "ERR bad value";
                    BusBallast ballast = unit.Ballasts.FirstOrDefault(b => b.ShortAddress == shortAddress && shortAddress >= 0);
                    if (ballast == null) return "ERR unknown ballast";
                    ballast.Blinking = p[2] == "1";
                    return "OK";
            }
        }

        /// <summary>W, unit form (4 fields) or channel form (channel number, then the channel fields).</summary>
        private string write(BusUnit unit, string args)
        {
            string[] p = args.Split(';');
            if (p.Length == 5)
            {
                int[] u = p.Skip(1).Select(number).ToArray();
                unit.Bank = u[0];
                unit.Filter = u[1];
                unit.LongPress = u[2];
                unit.DeviceAddress = u[3];
                return "OK";
            }
            if (p.Length < 2) return "ERR bad command";
            BusChannel channel = findChannel(unit, p[1]);
            if (channel == null) return "ERR unknown channel";
            int fields = unit.IsPER610 ? 5 : 10;
            p = args.Split(new[] { ';' }, fields + 2); // the name, last, may hold ';'
            if (p.Length != fields + 2) return "ERR bad command";
            int[] v = p.Skip(2).Take(fields - 1).Select(number).ToArray();
            if (unit.IsPER610)
            {
                channel.Address = v[0];
                channel.Function = v[1];
                channel.Time = v[2];
                channel.Pair = v[3];
            }
            else
            {
                if (v[7] < 0 || v[7] > 1 || v[8] < 0 || v[8] > 2) return "ERR bad value";
                channel.Address = v[0];
                channel.Function = v[1];
                channel.Min = v[2];
                channel.Inter = v[3];
                channel.Max = v[4];
                channel.ShortFade = v[5];
                channel.LongFade = v[6];
                channel.Enabled = v[7] == 1;
                channel.Button = v[8];
            }
            channel.Name = p[fields + 1];
            return "OK";
        }

        private static BusChannel findChannel(BusUnit unit, string text)
        {
            int n = number(text);
            return n >= 0 && n < unit.Channels.Count ? unit.Channels[n] : null;
        }

        /// <summary>A decimal number; FormatException otherwise.</summary>
        private static int number(string text)
        {
            return int.Parse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        }
    }
}
