/*
 * Checks the unit rules through small inputs. loadZar writes the given lines to a temporary .zar
 * file and loads them with Project.loadProject. unit creates a unit of a type through
 * Project.createUnitOfType and gives it a firmware string. Firmware is the input for the feature
 * gates, the time limits and the copy checks alike.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PEX2.Classes;
using PEX2.Classes.Units;
using PEX2.Resources;
using Xunit;

namespace PEX2.Tests
{
    /// <summary>
    /// The rules the project and tree jobs rest on: the .zar reader, firmware gates, PER610 times,
    /// channel ranges and copying between units.
    /// </summary>
    public class RulesTests
    {
        private static Project loadZar(params string[] lines)
        {
            // A fresh GUID name, so repeated or concurrent runs do not share a file.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zar");
            File.WriteAllLines(path, lines);
            try
            {
                // Deleted in finally after loadProject returns, so a load that throws leaves no
                // file behind either.
                return Project.loadProject(true, path, null, null);
            }
            finally
            {
                File.Delete(path);
            }
        }

        private static UnitAbstract unit(UnitTypeEnum type, string firmware)
        {
            // Firmware is set after creation because the gates and time limits tested below are
            // read from it.
            UnitAbstract u = Project.createUnitOfType(type);
            u.Firmware = firmware;
            return u;
        }

        [Theory]
        [InlineData('5', "1.05")]
        [InlineData(':', "1.10")]
        [InlineData('A', "2.1")]
        public void ZarFirmwareDigitOfDimmers(char digit, string firmware)
        {
            // The character after the type name carries the firmware. The rows expect '5', ':' and
            // 'A' to give 1.05, 1.10 and 2.1. ':' follows '9' in ASCII, which is how it continues
            // the count to 1.10. The name is padded to 22 characters, and the reader is expected
            // to trim the padding to "Hall".
            Project p = loadZar("00117PED108" + digit + "123" + "05310509912503" + "Hall".PadRight(22));
            UnitDimmerAbstract u = (UnitDimmerAbstract)p.projectUnits.Single();
            Assert.Equal(firmware, u.Firmware);
            Assert.Equal(new object[] { 1, 40, 300 }, new object[] { u.Bank, u.Filter, u.LongPress });
            DimmerChannel ch = u.ChannelsDimmer[0];
            Assert.Equal(new object[] { 5, DimmerChannelFunction.Dimmer, 10, 50, 99, 12.5m, 3, "Hall" },
                new object[] { ch.Address, ch.channelFunction, ch.minVal, ch.interVal, ch.maxVal, ch.shortFade, ch.longFade, ch.Name });
        }

        [Theory]
        // narrow layout: seconds and tenths
        [InlineData("9", "0760125" + "3", "1.09", 12.5)]
        // wide layout (a letter as firmware): the unit digit says seconds, minutes or hours
        [InlineData("B", "0760125" + "3" + "0", "1.18", 12.5)]
        [InlineData("B", "0760230" + "3" + "1", "1.18", 150)]
        [InlineData("B", "0760102" + "3" + "2", "1.18", 3720)]
        public void ZarPer610Layouts(string firmwareDigit, string channel, string firmware, double seconds)
        {
            // The firmware character also picks the layout: '9' gives 1.09 and the narrow form,
            // 'B' gives 1.18 and the wide form. The expected seconds follow the unit digit: 12.5
            // s, 150 s as 2 min 30 s, and 3720 s as 1 h 2 min.
            UnitPER610 u = (UnitPER610)loadZar("00042PER610" + firmwareDigit + "012" + channel + "Gate".PadRight(22)).projectUnits.Single();
            UnitPER610Channel ch = u.ChannelsPer610[0];
            Assert.Equal(firmware, u.Firmware);
            Assert.Equal(new object[] { 7, PERChannelFunction.DelayedOff, 3, TimeSpan.FromSeconds(seconds), "Gate" },
                new object[] { ch.Address, ch.channelFunction, ch.channelPair, ch.time, ch.Name });
        }

        [Fact]
        public void ZarPef150AndUnknownLines()
        {
            string channel = "05310509912503" + "Hall".PadRight(22);
            // The second line names an unknown type. It adds no unit, which is why Single passes,
            // and it is reported in errorMessage.
            Project p = loadZar("00300PEF150A123" + "xx" + channel + channel + "@B" + "000000000000" + "Button".PadRight(22), "00999PEX999A1230000");
            UnitPEF150 u = (UnitPEF150)p.projectUnits.Single();
            Assert.Equal(5, u.unitPEF150Channel[1].Address);
            // The third channel is written differently from the first two. It is expected
            // disabled, with address 2 and the name Button.
            Assert.False(u.unitPEF150Channel[2].enabled);
            Assert.Equal(2, u.unitPEF150Channel[2].Address);
            Assert.Equal("Button", u.unitPEF150Channel[2].Name);
            Assert.Contains("00999PEX999", p.errorMessage);
        }

        [Fact]
        public void FirmwareGates()
        {
            // Each gate is tested on both sides of its threshold: RunDC from 1.09 and Pulse from
            // 1.10 on PER610. The dimmer button gates depend on type as well as firmware.
            Assert.False(unit(UnitTypeEnum.PER610, "1.08").hasFunctionRunDC());
            Assert.True(unit(UnitTypeEnum.PER610, "1.09").hasFunctionRunDC());
            Assert.False(unit(UnitTypeEnum.PER610, "1.09").hasFunctionPulse());
            Assert.True(unit(UnitTypeEnum.PER610, "1.10").hasFunctionPulse());
            Assert.True(unit(UnitTypeEnum.PED108, "1.06").hasFunctionThreeButton());
            Assert.False(unit(UnitTypeEnum.PED202, "2.0").hasFunctionThreeButton());
            Assert.True(unit(UnitTypeEnum.PED202, "1.06").hasFunctionOneButton());
            Assert.False(unit(UnitTypeEnum.PED108, "2.0").hasFunctionOneButton());
            Assert.True(unit(UnitTypeEnum.PED202, "1.03").hasFunctionFluorescent());
            // isCapableOfTime takes seconds. 1.10 refuses 1000 s, 1.11 accepts 46740 s (12 h 59
            // min), and 2.0 refuses 46741.
            Assert.False(unit(UnitTypeEnum.PER610, "1.10").isCapableOfTime(1000));
            Assert.True(unit(UnitTypeEnum.PER610, "1.11").isCapableOfTime(46740));
            Assert.False(unit(UnitTypeEnum.PER610, "2.0").isCapableOfTime(46741));
            Assert.True(unit(UnitTypeEnum.PEF150, "2.0").isCapableOfOnlineMode());
            UnitAbstract old = unit(UnitTypeEnum.PEF150, "1.9");
            // Setting online mode on a PEF150 with 1.9 firmware is ignored: it reads false right
            // after being set true.
            old.OnlineModeActivated = true;
            Assert.False(old.OnlineModeActivated);
        }

        /// <summary>
        /// Text may be h:m:s, m:s or plain seconds, with '.' or ',' as the decimal mark, and empty
        /// text means 0. The output uses a comma and one decimal. 13 h is clamped to 12:59:0,0
        /// (46740 s). On 1.10, 20 min is clamped to 999.9 s, shown as 16:39,9.
        /// </summary>
        [Theory]
        [InlineData("1:30.5", "1.11", 90.5, "1:30,5")]
        [InlineData("45", "1.11", 45, "45,0")]
        [InlineData("", "1.11", 0, "0,0")]
        [InlineData("2:0:0,0", "1.11", 7200, "2:0:0,0")]
        [InlineData("13:0:0", "1.11", 46740, "12:59:0,0")]
        [InlineData("20:0", "1.10", 999.9, "16:39,9")]
        public void Per610TimesAreParsedClampedAndFormatted(string text, string firmware, double seconds, string shown)
        {
            TimeSpan time = ((UnitPER610)unit(UnitTypeEnum.PER610, firmware)).stringToTimespan(text);
            Assert.Equal(TimeSpan.FromSeconds(seconds), time);
            Assert.Equal(shown, UnitPER610.timeSpanToString(time));
        }

        [Fact]
        public void Per610TimeThatIsNoNumberIsRefused()
        {
            // Text that is not a number throws FormatException carrying the errorMustBeANumber
            // text as its message.
            FormatException e = Assert.Throws<FormatException>(() => ((UnitPER610)unit(UnitTypeEnum.PER610, "2.0")).stringToTimespan("1:x"));
            Assert.Equal(Default.errorMustBeANumber, e.Message);
        }

        [Theory]
        [InlineData(UnitTypeEnum.PED202, 32, true)]
        [InlineData(UnitTypeEnum.PED202, 33, false)]
        [InlineData(UnitTypeEnum.PER610, 96, true)]
        [InlineData(UnitTypeEnum.PER610, 97, false)]
        [InlineData(UnitTypeEnum.PER610, 0, false)]
        public void CheckUnitKeepsChannelAddressesInRange(UnitTypeEnum type, int address, bool valid)
        {
            // Every channel is first set to address 1, so only index 1 can be out of range. PED202
            // accepts 32 but not 33, and PER610 accepts 96 but refuses 97 and 0.
            UnitAbstract u = unit(type, "2.0");
            foreach (IChannel ch in u.Channels) ch.Address = 1;
            u.Channels[1].Address = address;
            Assert.Equal(valid, u.checkUnit());
            // The message counts channels from 1, so index 1 shows as channel 2, and each message
            // ends with a newline.
            Assert.Equal(valid ? string.Empty : string.Format(Exceptions.AddressOutOfRangeDimmer2, 2, address) + Environment.NewLine, u.errorMessage);
        }

        [Fact]
        public void CopyBetweenUnitsKeepsAConnectedUnitsFirmwareAndItsLimits()
        {
            UnitPER610 source = (UnitPER610)unit(UnitTypeEnum.PER610, "2.0");
            source.Label = "Source";
            source.ChannelsPer610[3].channelFunction = PERChannelFunction.Pulse;
            source.ChannelsPer610[3].time = TimeSpan.FromSeconds(12.5);

            // An offline unit takes the source's firmware together with its label and channel
            // settings.
            UnitPER610 offline = (UnitPER610)unit(UnitTypeEnum.PER610, "1.0");
            offline.copyTo(source);
            Assert.Equal(new object[] { "2.0", "Source", PERChannelFunction.Pulse, TimeSpan.FromSeconds(12.5) },
                new object[] { offline.Firmware, offline.Label, offline.ChannelsPer610[3].channelFunction, offline.ChannelsPer610[3].time });

            // A connected unit keeps its own firmware. Copying a Pulse channel onto 1.09, which
            // lacks Pulse, throws NotSupportedException and leaves the firmware unchanged.
            UnitPER610 connected = (UnitPER610)unit(UnitTypeEnum.PER610, "1.09");
            connected.Connected = true;
            Assert.Throws<NotSupportedException>(() => connected.copyTo(source));
            Assert.Equal("1.09", connected.Firmware);

            UnitDimmerAbstract dimmer = (UnitDimmerAbstract)unit(UnitTypeEnum.PED202, "1.0");
            dimmer.Connected = true;
            UnitDimmerAbstract fluorescent = (UnitDimmerAbstract)unit(UnitTypeEnum.PED202, "2.0");
            fluorescent.ChannelsDimmer[1].channelFunction = DimmerChannelFunction.Fluorescent;
            // A connected PED202 on 1.0 refuses a source with a Fluorescent channel. Copying
            // between different unit types throws InvalidOperationException.
            Assert.Throws<NotSupportedException>(() => dimmer.copyTo(fluorescent));
            Assert.Throws<InvalidOperationException>(() => dimmer.copyTo(unit(UnitTypeEnum.PED108, "2.0")));

            UnitPEF150 withBallasts = (UnitPEF150)unit(UnitTypeEnum.PEF150, "2.0");
            withBallasts.ballasts.Add(new Ballast(3));
            UnitPEF150 pef = (UnitPEF150)unit(UnitTypeEnum.PEF150, "2.0");
            pef.ballasts.Add(new Ballast(5));
            // Copying twice leaves one ballast, with the source's address 3, so copyTo replaces
            // the ballast list instead of appending to it.
            pef.copyTo(withBallasts);
            pef.copyTo(withBallasts);
            Assert.Equal(3, pef.ballasts.Single().shortAddress);
        }
    }
}
