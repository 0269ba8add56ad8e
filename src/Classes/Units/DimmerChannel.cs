/*
 * Describes one dimmer channel. XmlSerializer writes its function, fade times, min/mid/max levels
 * and addressing as XML attributes, while the online value and online flag are marked XmlIgnore
 * and exist only in memory. Static helpers cap fade values at their upper limits.
 */
using System.Xml.Serialization;

namespace PEX2.Classes.Units
{
	[System.Serializable()]
	public class DimmerChannel: IChannel
	{
		[XmlIgnore()]
		public int OnlineCurrentValue = 0;
		
		[XmlAttribute("Function")]
		public DimmerChannelFunction channelFunction = DimmerChannelFunction.NoAction;
		
		[XmlAttribute("Shortfade")]
		public decimal shortFade = 5.0M;
		
		[XmlAttribute("Longfade")]
		public int longFade = 3;
		
		[XmlAttribute("MinValue")]
		public int minVal = 0;
		
		[XmlAttribute("MidValue")]
		public int interVal = 50;
		
		[XmlAttribute("MaxValue")]
		public int maxVal = 100;
		
		[XmlIgnore()]
		public virtual bool OnlineModeActivated { get; set; }
		
		/// <summary>
		/// Maps the function to its localized label. InvalidFunction and any value outside the
		/// listed cases return the error text instead of throwing.
		/// </summary>
		public string Function()
		{
			switch (this.channelFunction)
			{
				case (DimmerChannelFunction.Dimmer):
					return PEX2.Resources.Default.functionDimmer;
				case (DimmerChannelFunction.Fluorescent):
					return PEX2.Resources.Default.functionFluorescent;
				case (DimmerChannelFunction.NoAction):
					return PEX2.Resources.Default.functionNoAction;
				case (DimmerChannelFunction.OneButton):
					return PEX2.Resources.Default.functionOneButton;
				case (DimmerChannelFunction.SolidState):
					return PEX2.Resources.Default.functionSolidState;
				case (DimmerChannelFunction.ThreeButton):
					return PEX2.Resources.Default.functionThreeButton;
				case (DimmerChannelFunction.Toggle):
					return PEX2.Resources.Default.functionToggle;
				case (DimmerChannelFunction.InvalidFunction):
				default:
					return PEX2.Resources.Exceptions.Error;
			}
		}
		
		[XmlAttribute("ChannelId")]
		public int ChannelId { get; set; }
		
		public DimmerChannel()
		{
			// Starts the label empty rather than null.
			this.Name = string.Empty;
		}
		
		[XmlAttribute("Channel")]
		public int ChannelNum { get; set; }
				
		[XmlAttribute("Address")]
		public int Address { get; set; }
		
		[XmlAttribute("Label")]
		public string Name { get; set; }
		
		/// <summary>
		/// Caps only the top end: 150.5 returns 99.9, while negative values pass through unchanged.
		/// </summary>
		public static decimal shortFadeMax(decimal version, decimal shortFade)
		{
			if (shortFade > 99.9m)
			{
				return 99.9m;
			}
			return shortFade;
		}
		
		/// <summary>
		/// Applies the same upper cap to the long fade, so 120 becomes 99.
		/// </summary>
		public static int longFadeMax(decimal version, int longFade)
		{
			if (longFade > 99)
			{
				return 99;
			}
			return longFade;
		}
	}
}
