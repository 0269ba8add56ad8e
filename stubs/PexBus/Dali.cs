// Stand-in for the PEX interface and the units on its bus (a device), used for runs and tests.
// The DALI ballasts on a PEF150's line: each ballast's state and the IEC 62386-102 subset of
// /work/shared/PROTOCOL.md.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PexBus
{
    public class BusBallast
    {
        public const int MaxLevel = 254;
        public const int MinLevel = 1;

        /// <summary>0-63, or -1 when the ballast has none.</summary>
        public int ShortAddress { get; set; } = -1;
        /// <summary>24 bits.</summary>
        public int RandomAddress { get; set; }
        /// <summary>Bit g set: member of group g (0-15).</summary>
        public int Groups { get; set; }
        /// <summary>Arc power level 0-254.</summary>
        public int Level { get; set; } = MaxLevel;
        public bool Initialised { get; set; }
        public bool Withdrawn { get; set; }
        public int Dtr { get; set; }
        public int SearchAddress { get; set; } = 0xFFFFFF;
        /// <summary>Set by the B command.</summary>
        public bool Blinking { get; set; }

        /// <summary>Selected by the search address during initialisation (withdraw, program short address).</summary>
        internal bool isSearched { get { return Initialised && RandomAddress == SearchAddress; } }

        /// <summary>A short address byte 0AAAAAA1 sets it, FF deletes it, anything else is ignored.</summary>
        internal void storeShortAddress(int value)
        {
            if (value == 0xFF) ShortAddress = -1;
            else if ((value & 0x81) == 0x01) ShortAddress = value >> 1;
        }
    }

    public static class Dali
    {
        /// <summary>
        /// Runs one forward frame (address byte, data byte) on the ballasts of a line. Returns "--" when no
        /// ballast answers, "HH" the backward frame, "!!" when several ballasts answer different values
        /// (equal answers, e.g. compare's FF from several, read as that one value).
        /// </summary>
        public static string forward(List<BusBallast> ballasts, int a, int d, Random random)
        {
            List<int> answers = new List<int>();
            if ((a & 0x80) == 0 || (a & 0xE0) == 0x80 || (a & 0xFE) == 0xFE)
            {
                foreach (BusBallast b in ballasts.Where(b => isAddressed(b, a)))
                {
                    if ((a & 1) == 0)
                    {
                        if (d != 0xFF) b.Level = d; // direct arc power; FF = no change
                        continue;
                    }
                    int answer = command(b, d);
                    if (answer >= 0) answers.Add(answer);
                }
            }
            else if (a == 0xA9 && d == 0x00)
            {
                if (ballasts.Any(b => b.Initialised && !b.Withdrawn && b.RandomAddress <= b.SearchAddress)) answers.Add(0xFF);
            }
            else
            {
                foreach (BusBallast b in ballasts) special(b, a, d, random);
            }
            if (answers.Count == 0) return "--";
            if (answers.Distinct().Count() > 1) return "!!";
            return answers[0].ToString("X2");
        }

        /// <summary>0AAAAAAx short address, 100GGGGx group, 1111111x broadcast.</summary>
        private static bool isAddressed(BusBallast b, int a)
        {
            if ((a & 0x80) == 0) return b.ShortAddress == (a >> 1);
            if ((a & 0xE0) == 0x80) return (b.Groups & (1 << ((a >> 1) & 0x0F))) != 0;
            return true;
        }

        /// <summary>An addressed command; returns the ballast's answer, or -1 for none.</summary>
        private static int command(BusBallast b, int d)
        {
            if (d >= 0x60 && d <= 0x6F) b.Groups |= 1 << (d - 0x60);
            else if (d >= 0x70 && d <= 0x7F) b.Groups &= ~(1 << (d - 0x70));
            switch (d)
            {
                case 0x00: b.Level = 0; break;
                case 0x05: b.Level = BusBallast.MaxLevel; break;
                case 0x06: b.Level = BusBallast.MinLevel; break;
                case 0x20: b.Level = BusBallast.MaxLevel; b.Groups = 0; break; // short and random address kept
                case 0x80: b.storeShortAddress(b.Dtr); break;
                case 0x91: return 0xFF;
                case 0xC0: return b.Groups & 0xFF;
                case 0xC1: return (b.Groups >> 8) & 0xFF;
                case 0xC2: return (b.RandomAddress >> 16) & 0xFF;
                case 0xC3: return (b.RandomAddress >> 8) & 0xFF;
                case 0xC4: return b.RandomAddress & 0xFF;
            }
            return -1;
        }

        /// <summary>Special commands (no answer); compare is in forward.</summary>
        private static void special(BusBallast b, int a, int d, Random random)
        {
            switch (a)
            {
                case 0xA1: // terminate
                    if (d == 0x00) b.Initialised = b.Withdrawn = false;
                    break;
                case 0xA3:
                    b.Dtr = d;
                    break;
                case 0xA5: // initialise: 00 all, FF those without short address
                    if (d == 0x00 || (d == 0xFF && b.ShortAddress < 0))
                    {
                        b.Initialised = true;
                        b.Withdrawn = false;
                    }
                    break;
                case 0xA7: // randomise
                    if (d == 0x00 && b.Initialised) b.RandomAddress = random.Next(0x1000000);
                    break;
                case 0xAB: // withdraw
                    if (d == 0x00 && b.isSearched) b.Withdrawn = true;
                    break;
                case 0xB1:
                    b.SearchAddress = (b.SearchAddress & 0x00FFFF) | (d << 16);
                    break;
                case 0xB3:
                    b.SearchAddress = (b.SearchAddress & 0xFF00FF) | (d << 8);
                    break;
                case 0xB5:
                    b.SearchAddress = (b.SearchAddress & 0xFFFF00) | d;
                    break;
                case 0xB7: // program short address
                    if (b.isSearched) b.storeShortAddress(d);
                    break;
            }
        }
    }
}
