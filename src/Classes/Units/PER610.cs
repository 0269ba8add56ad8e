/*
 * Models a six-channel unit and its channels for XML storage, and converts channel times between
 * TimeSpan and a short text form with tenths of a second after a comma. UnitPER610 fills its
 * channel array in the constructor, or lazily when ChannelsPer610 is read while the base Channels
 * array is null. Typed time text goes through stringToTimespan, which caps the value with
 * UnitPER610Channel.maxTime according to the firmware version, and timeSpanToString renders it
 * back. copyTo takes settings from another unit and runs the hasFunctionPulse, hasFunctionRunDC
 * and isCapableOfTime checks only while this unit is connected.
 */
using PEX2.Resources;
using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace PEX2.Classes.Units
{
    [Serializable]
    [XmlType("Per610Channel")]
    public class UnitPER610Channel : IChannel
    {
        [XmlAttribute("Function")]
        public PERChannelFunction channelFunction;

        /// <summary>
        /// Not written as its own XML attribute; it is stored through TimeXml instead.
        /// </summary>
        [XmlIgnore]
        public TimeSpan time;

        [XmlAttribute("Pair")]
        public int channelPair;

        [XmlIgnore]
        public bool currentState;

        /// <summary>
        /// Maps the function value to localized display text from the resources; any value without
        /// a case of its own gets the NoAction text.
        /// </summary>
        public string Function()
        {
            switch (channelFunction)
            {
                case PERChannelFunction.Coded: return PEX2.Resources.Default.functionCoded;
                case PERChannelFunction.DelayedOff: return PEX2.Resources.Default.functionDelayedOff;
                case PERChannelFunction.DelayedOn: return PEX2.Resources.Default.functionDelayedOn;
                case PERChannelFunction.Direction: return PEX2.Resources.Default.functionDirection;
                case PERChannelFunction.Pulse: return PEX2.Resources.Default.functionPuls;
                case PERChannelFunction.Relay: return PEX2.Resources.Default.functionRelay;
                case PERChannelFunction.Run: return PEX2.Resources.Default.functionRun;
                case PERChannelFunction.RunDc: return PEX2.Resources.Default.functionRunDC;
                case PERChannelFunction.SystemOn: return PEX2.Resources.Default.functionSystemOn;
                case PERChannelFunction.NoAction: return PEX2.Resources.Default.functionNoAction;
                default: return PEX2.Resources.Default.functionNoAction;
            }
        }

        public UnitPER610Channel()
        {
        }

        /// <summary>
        /// ChannelId and channelPair stay 0 and currentState stays false.
        /// </summary>
        public UnitPER610Channel(int channel, int address, PERChannelFunction function, TimeSpan time, string label)
        {
            this.ChannelNum = channel;
            this.Address = address;
            this.channelFunction = function;
            this.time = time;
            this.Name = label;
        }

        [XmlAttribute("ChannelId")]
        public int ChannelId
        {
            get;
            set;
        }

        [XmlAttribute("Channel")]
        public int ChannelNum
        {
            get;
            set;
        }

        [XmlAttribute("Address")]
        public int Address
        {
            get;
            set;
        }

        [XmlAttribute("Label")]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Gives the display form from timeSpanToString, which differs from the TimeXml form.
        /// </summary>
        [XmlIgnore]
        public string timeToString
        {
            get
            {
                return UnitPER610.timeSpanToString(time);
            }
        }

        /// <summary>
        /// Uses TimeSpan's default text form, e.g. 00:01:30.5000000, and parses it back with
        /// TimeSpan.Parse, so the display format is never used in XML.
        /// </summary>
        [XmlAttribute("Time")]
        public string TimeXml
        {
            get
            {
                return time.ToString();
            }

            set
            {
                this.time = TimeSpan.Parse(value);
            }
        }

        /// <summary>
        /// Versions below 1.11 are capped at 999.9 s and all others at 12 h 59 min. For example,
        /// version 1.10 with 20 min gives 00:16:39.9, and version 1.20 with 13 h gives 12:59:00.
        /// </summary>
        public static TimeSpan maxTime(decimal version, TimeSpan time)
        {
            if (decimal.Compare(new decimal(1.11), version) > 0 && TimeSpan.Compare(time, new TimeSpan(0, 0, 0, 999, 900)) > 0)
            {
                return new TimeSpan(0, 0, 0, 999, 900);
            }
            else if (TimeSpan.Compare(time, new TimeSpan(0, 12, 59, 0)) > 0)
            {
                return new TimeSpan(0, 12, 59, 0);
            }
            else
            {
                return time;
            }
        }
    }

    [Serializable]
    public class UnitPER610 : UnitAbstract
    {
        /// <summary>
        /// Sets the size of the array that prepareChannels builds.
        /// </summary>
        [XmlIgnore]
        private int numChannels = 6;

        /// <summary>
        /// The channels exist after construction; deserialization can replace them later through
        /// the ChannelsPer610 setter.
        /// </summary>
        public UnitPER610() : base(UnitTypeEnum.PER610)
        {
            prepareChannels();
        }
        
        [XmlElement("Per610Channels")]
        public UnitPER610Channel[] ChannelsPer610
        {
            get
            {
                // Keeps the getter from returning null. The cast relies on Channels holding a
                // UnitPER610Channel array, as both the setter and prepareChannels store.
                if(this.Channels == null)
                {
                    prepareChannels();
                }
                return (UnitPER610Channel[])this.Channels;
            }

            set
            {
                this.Channels = value;
            }
        }

        /// <summary>
        /// Traces: "1:30.5" becomes "1:30,5", splits to [1,30,5] and gives 00:01:30.5; "45" becomes
        /// "45,0" and gives 45 s. Blank input returns zero without being capped.
        /// </summary>
        public TimeSpan stringToTimespan(string timeVal)
        {
            try
            {
                timeVal = timeVal.Trim();
                TimeSpan ts;
                // pokud je to prázdný řetězec
                if (String.IsNullOrEmpty(timeVal))
                {
                    ts = new TimeSpan(0, 0, 0);
                    return ts;
                }

                // musí to jít v každém případě upravit
                if (timeVal.Contains('.'))
                {
                    timeVal = timeVal.Replace('.', ',');
                }

                //pokud to vůbec neobsahuje
                if (!timeVal.Contains(','))
                {
                    timeVal += ",0";
                }

                // With a limit of four, the parts are read from the end as tenths, seconds,
                // minutes and hours.
                string[] parts = timeVal.Split(new char[] { ':', ',' },4);

                // v \100 ms
                int miliSec = 100 * Int32.Parse(parts[parts.Length - 1].Substring(0,1));
                int sec = (parts.Length > 1 ? Int32.Parse(parts[parts.Length - 2]) : 0);
                int min = (parts.Length > 2 ? Int32.Parse(parts[parts.Length - 3]) : 0);
                int hour = (parts.Length > 3 ? Int32.Parse(parts[parts.Length - 4]) : 0);
                ts = new TimeSpan(0, hour, min, sec, miliSec);
                // Caps the time against this unit's firmware, so the result can be shorter than
                // the text entered.
                ts = UnitPER610Channel.maxTime(getFirmwareDec(), ts);
                return ts;
                
            }
            catch (FormatException e)
            {
                // All three parse failures become one FormatException with the localized message,
                // and the cause is kept as the inner exception.
                throw new FormatException(Default.errorMustBeANumber, e);
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new FormatException(Default.errorMustBeANumber, e);
            }
            catch (OverflowException e)
            {
                throw new FormatException(Default.errorMustBeANumber, e);
            }
        }

        private void prepareChannels()
        {
            // Goes through the property setter, so Channels holds the typed array; the channels
            // are numbered 0 to 5.
            ChannelsPer610 = new UnitPER610Channel[numChannels];

            for (int i = 0; i < numChannels; i++)
            {
                ChannelsPer610[i] = new UnitPER610Channel();
                ChannelsPer610[i].ChannelNum = i;
            }

        }
        
        public override void copyTo(UnitAbstract source)
        {
            // The source must be a UnitPER610, or the cast throws InvalidCastException.
            UnitPER610 src = (UnitPER610)source;
            UnitPER610 dst = this;
            
            // A connected unit keeps its own firmware value.
            if (!this.Connected)
            {
                dst.Firmware = src.Firmware;
            }
            dst.Bank = src.Bank;
            dst.DeviceAddress = src.DeviceAddress;
            dst.Filter = src.Filter;
            // The label is copied only when the source label differs from the source Id.
            if (src.Label != src.Id)
            {
                dst.Label = src.Label;
            }
            dst.LongPress = src.LongPress;

            // The loop runs to the source length and indexes the destination array, so both arrays
            // need at least that many channels.
            for (int i = 0; i < src.ChannelsPer610.Length; i++)
            {
                UnitPER610Channel dstCh = dst.ChannelsPer610[i];
                UnitPER610Channel srcCh = src.ChannelsPer610[i];

                dstCh.Address = srcCh.Address;
                // A failed check throws after this channel's Address is set, while earlier
                // channels are already fully copied, so a partial copy remains.
                if (this.Connected)
                {
                    if (srcCh.channelFunction == PERChannelFunction.Pulse && !this.hasFunctionPulse())
                    {
                        throw new NotSupportedException(String.Format(PEX2.Resources.Exceptions.CannotCopyFunctionToOlderFirmware1, Default.functionPuls));
                    }
                    if (srcCh.channelFunction == PERChannelFunction.RunDc && !this.hasFunctionRunDC())
                    {
                        throw new NotSupportedException(String.Format(PEX2.Resources.Exceptions.CannotCopyFunctionToOlderFirmware1, Default.functionRunDC));
                    }
                    // isCapableOfTime is given the time in seconds.
                    if (!this.isCapableOfTime(srcCh.time.TotalSeconds))
                    {
                        throw new NotSupportedException(PEX2.Resources.Exceptions.CannotCopyTooLongTimeToOlderFirmware);
                    }

                }
                dstCh.channelFunction = srcCh.channelFunction;
                dstCh.ChannelNum = srcCh.ChannelNum;
                dstCh.channelPair = srcCh.channelPair;
                dstCh.Name = srcCh.Name;
                dstCh.time = srcCh.time;
            }
            
        }

        public override int[] getAddresses()
        {
            // One address per channel, in array order.
            int[] ret = new int[ChannelsPer610.Length];
            for (int i = 0; i < ret.Length; i++)
            {
                ret[i] = ChannelsPer610[i].Address;
            }
            return ret;
        }

        /// <summary>
        /// Returns the channel labels (Name), not the channel numbers.
        /// </summary>
        public override string[] getChannels()
        {
            System.Collections.Generic.List<String> list = new System.Collections.Generic.List<String>();
            foreach (UnitPER610Channel channel in ChannelsPer610)
            {
                list.Add(channel.Name);
            }
            return list.ToArray<String>();
        }

        /// <summary>
        /// Uses the shortest form that starts from the largest nonzero part. Numbers are not
        /// zero-padded, days are dropped and tenths are truncated. For example, 1 h 5 min 3.2 s
        /// gives "1:5:3,2", 90.5 s gives "1:30,5" and 250 ms gives "0,2".
        /// </summary>
        public static string timeSpanToString(TimeSpan ts)
        {
            if(ts.Hours > 0)
            {
                return ts.Hours + ":" + ts.Minutes + ":" + ts.Seconds + "," + (ts.Milliseconds/100);
            }
            if(ts.Minutes > 0)
            {
                return ts.Minutes + ":" + ts.Seconds + "," + (ts.Milliseconds / 100);
            }
            if(ts.Seconds > 0)
            {
                return ts.Seconds + "," + (ts.Milliseconds / 100);
            }
            if(ts.Milliseconds > 0)
            {
                return "0," + (ts.Milliseconds / 100);
            }
            return "0,0";           
        }
    }

}
