/*
 * Shared base for dimmer units. It keeps the Channels array inherited from UnitAbstract filled
 * with DimmerChannel objects, sized by unit type, and exposes that array to XmlSerializer as
 * DimmerChannels elements. Both constructors build the array immediately, so getAddresses, copyTo
 * and getChannels find one entry per channel. copyTo moves settings from another unit of the same
 * type into this one. When this unit is connected, copyTo first checks its firmware before
 * accepting channel functions that depend on the firmware version.
 */
using System.Collections.Generic;
using PEX2.Resources;
using System;
using System.Xml.Serialization;
using System.Linq;
namespace PEX2.Classes.Units
{
    /// <summary>
    /// This is a class that contains all the attributes for all dimmers!
    /// </summary>
    [Serializable]
    public abstract class UnitDimmerAbstract : UnitAbstract
    {
        /// <summary>
        /// A constructor needed for serialization
        /// </summary>
        [Obsolete("For xml serialization only")]
        public UnitDimmerAbstract()
        {
            // This runs before XmlSerializer reads any attribute, so UnitType still holds its
            // default value here. Reading DimmerChannels elements later assigns a new array
            // through the setter.
            prepareChannels();
        }

        public UnitDimmerAbstract(UnitTypeEnum unitType)
            : base(unitType)
        {
            // The base constructor sets UnitType first, so numChannels sees the real type; for
            // PEF200 this creates 2 channels.
            prepareChannels();
        }

        /// <summary>
        /// An array of channels, controlled by a device. 
        /// </summary>
        [XmlElementAttribute("DimmerChannels")]
        public DimmerChannel[] ChannelsDimmer
        {
            get
            {
                // The array is rebuilt if Channels is null, so the getter never returns null. The
                // cast succeeds only when Channels actually refers to a DimmerChannel[] instance,
                // not merely an IChannel[] that happens to hold dimmer channels.
                if (this.Channels == null) prepareChannels();
                return (DimmerChannel[])Channels;
            }
            set
            {
                // The typed array is stored in the base field, so UnitAbstract code such as
                // checkUnit and getDeviceAddress works on the same channels.
                Channels = value;
            }
        }

        /// <summary>
        /// This method creates a list of channel numbers (as empty), based on an unit type
        /// </summary>
        internal virtual void prepareChannels()
        {
            // numChannels throws NotSupportedException for any unit type it does not list, so
            // preparing channels fails for such types.
            Int32 numChannels = UnitAbstract.numChannels(this.UnitType);
            // Assigning through ChannelsDimmer places the new array in Channels. Each slot gets a
            // fresh channel numbered from 0; a two-channel unit, for example, gets ChannelNum 0
            // and 1.
            this.ChannelsDimmer = new DimmerChannel[numChannels];
            for (Int32 i = 0; i < numChannels; i++)
            {
                this.ChannelsDimmer[i] = new DimmerChannel();
                this.ChannelsDimmer[i].ChannelNum = i;
            }
        }

        /// <summary>
        /// A computation of specific device address of device in the bank
        /// </summary>
        public override int[] getAddresses()
        {
            // Channels are prepared on demand, and then each channel's Address is copied out in
            // channel order.
            if (ChannelsDimmer == null) prepareChannels();
            int[] addresses = new int[this.ChannelsDimmer.Length];
            for (int i = 0; i < addresses.Length; i++)
            {
                addresses[i] = ChannelsDimmer[i].Address;
            }
            return addresses;
        }
        
        public override void copyTo(UnitAbstract source)
        {
            // Data flows from the argument into this instance, the reverse of what the method name
            // suggests. Requiring the same UnitType keeps the two channel arrays the same length
            // for the index loop below.
            if (this.UnitType != source.UnitType) { throw new InvalidOperationException("Trying to copy to another type of unit is bad!"); }

            UnitDimmerAbstract src = (UnitDimmerAbstract)source;//source unit
            UnitDimmerAbstract dst = this;//destination unit

            // When this unit is connected, it keeps its own Firmware value, and the function
            // checks below rely on that value.
            if(!Connected)dst.Firmware = src.Firmware;
            dst.Bank = src.Bank;
            dst.DeviceAddress = src.DeviceAddress;
            dst.Filter = src.Filter;
            // src.Label falls back to src.Id when src has no label of its own, so copying from an
            // unlabeled source gives this unit a label equal to the source Id.
            dst.Label = src.Label;
            dst.LongPress = src.LongPress;

            for (int i = 0; i < src.ChannelsDimmer.Length; i++)
			{
                DimmerChannel destinationChannel = this.ChannelsDimmer[i];
                DimmerChannel sourceChannel = src.ChannelsDimmer[i];

                destinationChannel.Address = sourceChannel.Address;
                // For a connected unit the checks run after Address is copied but before any other
                // field of this channel. A throw therefore leaves earlier channels fully copied
                // and this channel with only its Address changed.
                if (Connected)
                {
                    // For example, a connected PED108 whose firmware parses below 1.06 rejects a
                    // ThreeButton channel here.
                    if (sourceChannel.channelFunction == DimmerChannelFunction.ThreeButton && !hasFunctionThreeButton())
                    { throw new NotSupportedException(string.Format(Exceptions.CannotCopyFunctionToOlderFirmware1, Default.functionThreeButton)); }
                    if (sourceChannel.channelFunction == DimmerChannelFunction.Fluorescent && !hasFunctionFluorescent())
                    { throw new NotSupportedException(string.Format(Exceptions.CannotCopyFunctionToOlderFirmware1, Default.functionFluorescent)); }
                }
                destinationChannel.channelFunction = sourceChannel.channelFunction;
                destinationChannel.ChannelNum = sourceChannel.ChannelNum;
                destinationChannel.interVal = sourceChannel.interVal;
                destinationChannel.longFade = sourceChannel.longFade;
                destinationChannel.maxVal = sourceChannel.maxVal;
                destinationChannel.minVal = sourceChannel.minVal;
                destinationChannel.shortFade = sourceChannel.shortFade;
                destinationChannel.Name = sourceChannel.Name;
			}
        }

        public override String[] getChannels()
        {
            List<string> list = new List<string>();
            // One name is returned per channel in array order, and a channel without a name
            // contributes a null entry.
            foreach (var channel in ChannelsDimmer)
            {
                list.Add(channel.Name);
            }
            return list.ToArray();
        }

    }
}
