/*
 * Adds an enabled flag and an assigned button to a dimmer channel, and allows online mode only for
 * channels that have a button.
 */
using System.Xml.Serialization;

namespace PEX2.Classes.Units
{
	[System.Serializable()]
	public class UnitPEF150Channel: DimmerChannel
	{
		public UnitPEF150Channel() : base()
		{
		}
		
		[XmlAttribute("Enabled")]
		public bool enabled = true;
				
		[XmlAttribute("Button")]
		public Pef150button buttonAssigned = Pef150button.none;
		
		[XmlIgnore()]
		public override bool OnlineModeActivated {
			get {
				return buttonAssigned != Pef150button.none && base.OnlineModeActivated;
			}
			set {
				// Without a button the set is ignored, so the getter keeps returning false.
				if (buttonAssigned != Pef150button.none) {
					base.OnlineModeActivated = value;
				}
			}
		}
		
		public override string ToString()
		{
			// For example, ChannelNum 2 is shown as "[03]: ".
			string prefix = "[" + (this.ChannelNum + 1).ToString("D2") + "]: ";
			if (this.Name == null || this.Name == string.Empty)
			{
				return prefix + PEX2.Resources.Default.Empty;
			}
			return prefix + this.Name;
		}
	}
}
