using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PEX2.Classes.Units
{
    /// <summary>
    /// A DALI ballast on the DALI line of a PEF150.
    /// </summary>
    [Serializable]
    public class Ballast
    {
        /// <summary>
        /// DALI short address 0-63
        /// </summary>
        [XmlAttribute("ShortAddress")]
        public int shortAddress;

        /// <summary>
        /// The 24-bit random (long) address, -1 when not read
        /// </summary>
        [XmlAttribute("LongAddress")]
        public int longAddress = -1;

        /// <summary>
        /// Channel numbers of the PEF150 = DALI group numbers the ballast belongs to
        /// </summary>
        public List<int> assignedToChannelNum = new List<int>();

        [Obsolete("For xml serialization only")]
        public Ballast()
        {
        }

        public Ballast(int shortAddress)
        {
            this.shortAddress = shortAddress;
        }
    }
}
