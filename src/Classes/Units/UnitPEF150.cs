/*
 * Models a PEF150 dimmer unit with fifteen UnitPEF150Channel objects in the base channel array,
 * plus DALI ballasts linked to channels by channel number. Other methods reach the channels
 * through unitPEF150Channel, which returns the array in its concrete type. copyTo copies settings
 * from another unit into this one, and static helpers choose free DALI short addresses (0–63) and
 * collect a channel's ballasts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PEX2.Resources;

namespace PEX2.Classes.Units
{
	[System.Serializable()]
	public class UnitPEF150 : UnitDimmerAbstract
	{
		[XmlAttribute("DaliPwr")]
		public bool DaliPowerSupply = true;
		public List<Ballast> ballasts = new List<Ballast>();
		
		public UnitPEF150() : base(UnitTypeEnum.PEF150)
		{
		}
		
		[XmlIgnore()]
		public UnitPEF150Channel[] unitPEF150Channel {
			get {
				// An array created as DimmerChannel[] cannot be cast to UnitPEF150Channel[], even
				// when every element is one. So the elements are cast one by one into a new array
				// that replaces the stored one, and later reads take the direct cast.
				if (typeof(DimmerChannel[]) == ChannelsDimmer.GetType()) {
					UnitPEF150Channel[] newAry = new UnitPEF150Channel[ChannelsDimmer.Length];
					for (int index = 0; index < ChannelsDimmer.Length; index++) {
						newAry[index] = (UnitPEF150Channel)ChannelsDimmer[index];
					}
					ChannelsDimmer = newAry;
					return newAry;
				}
				return (UnitPEF150Channel[])ChannelsDimmer;
			}
		}

		internal override void prepareChannels()
		{
			// Channel numbers are zero-based, running from 0 to 14.
			this.ChannelsDimmer = new UnitPEF150Channel[15];
			for (int ch = 0; ch < 15; ch++)
			{
				this.ChannelsDimmer[ch] = new UnitPEF150Channel();
				this.ChannelsDimmer[ch].ChannelNum = ch;
			}
		}
		
		public override int[] getAddresses()
		{
			List<int> retval = new List<int>();
			foreach (UnitPEF150Channel chan in this.unitPEF150Channel)
			{
				if (chan.enabled)
				{
					retval.Add(chan.Address);
				}
			}
			
			return retval.ToArray();
		}
		
		public override void copyTo(UnitAbstract source)
		{
			UnitPEF150 s = (UnitPEF150)source;
			UnitPEF150 t = this;
			
			// Firmware is copied only while this unit is not connected; a connected unit keeps its
			// own value.
			if(!this.Connected)
				t.Firmware = s.Firmware;
			
			t.DaliPowerSupply = s.DaliPowerSupply;
			
			t.Bank = s.Bank;
			t.DeviceAddress = s.DeviceAddress;
			t.Filter = s.Filter;
			// A source label that equals the source's Id is not carried over, so the target keeps
			// its own label.
			if(s.Label!=s.Id) t.Label = s.Label;
			t.LongPress = s.LongPress;
			
			// This loop indexes the target by the source's channel count, so the target needs at
			// least as many channels.
			for (int i = 0; i < s.ChannelsDimmer.Length; i++)
			{
				
				UnitPEF150Channel targetChan = t.unitPEF150Channel[i];
				UnitPEF150Channel sourceChan = s.unitPEF150Channel[i];
				
				targetChan.enabled = sourceChan.enabled;
				targetChan.Address = sourceChan.Address;
				targetChan.channelFunction = sourceChan.channelFunction;
				targetChan.ChannelNum = sourceChan.ChannelNum;
				targetChan.interVal = sourceChan.interVal;
				targetChan.longFade = sourceChan.longFade;
				targetChan.maxVal = sourceChan.maxVal;
				targetChan.minVal = sourceChan.minVal;
				targetChan.shortFade = sourceChan.shortFade;
				targetChan.Name = sourceChan.Name;
			}
			
			//copy ballasts assigned to channels, in place of the ones this unit had
			List<Ballast> copied = new List<Ballast>();
			foreach (Ballast b in s.ballasts)
			{
				// Each ballast is rebuilt with a fresh channel list, so the two units share no
				// Ballast objects or lists.
				Ballast n = new Ballast(b.shortAddress);
				foreach (int c in b.assignedToChannelNum)
				    n.assignedToChannelNum.Add(c);
				
				copied.Add(n);
			}
			t.ballasts = copied;
		}
		
		public UnitPEF150Channel buttonAssignedTo(Pef150button button)
		{
			foreach(UnitPEF150Channel ch in this.unitPEF150Channel)
			{
				if(ch.buttonAssigned==button)
				{
					return ch;
				}
			}
			// When no channel has the button assigned, button1 falls back to channel 0 and button2
			// to channel 1. Any other button returns null.
			switch(button)
			{
				case Pef150button.button1:
					return(unitPEF150Channel[0]);
				case Pef150button.button2:
					return(unitPEF150Channel[1]);
				default: 
					return null;
			}
		}
		
		public Pef150button channelAssingedTo(UnitPEF150Channel chan)
		{
			return chan.buttonAssigned;
		}
		
		internal static int getFreeDaliAddress(List<Ballast> ballasts)
		{
			// Returns the lowest free address; for example, it returns 2 when ballasts use 0, 1
			// and 3. It throws when all 64 addresses are taken.
			for (int i = 0; i < 64; i++)
			{
				if (isValidDaliAddress(ballasts, i))
				{
					return i;
				}
			}
			throw new OverflowException(Exceptions.DaliUnableToFindShortAddress);
		}
		
		public static bool isValidDaliAddress(List<Ballast> ballasts, int address)
		{
			if (address < 0 || address > 63)
			{
				return false;
			}
			foreach (Ballast b in ballasts)
			{
				if (b.shortAddress == address)
				{
					return false;
				}
			}
			return true;
		}
		
		public static Ballast[] getChannelsBallast(List<Ballast> ballasts, UnitPEF150Channel channel)
		{
			List<Ballast> lst = new List<Ballast>();
			foreach (Ballast b in ballasts)
			{
				// A ballast can list several channel numbers, so it appears for each of those
				// channels.
				if (b.assignedToChannelNum.Contains(channel.ChannelNum))
				{
					lst.Add(b);
				}
			}
			return lst.ToArray();
		}
		
		public bool AllowsChangeButtonsChannel()
		{
			//v 1.09
			if ( 1.09m <= this.getFirmwareDec())
				return true;
			return false;
		}
	}
}
