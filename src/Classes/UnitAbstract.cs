using System.Windows.Forms;
using System;
using PEX2.Resources;
using PEX2.Classes.Units;
using System.Xml.Serialization;
using System.Linq;

namespace PEX2.Classes
{
    /// <summary>
    /// Serialized under the element name "Unit"; concrete subclasses must be passed to the
    /// XmlSerializer as extra types (see Hmi.serializableUnits) or they cannot be written or read
    /// back.
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(TypeName="Unit")]
    public abstract class UnitAbstract : IUnit
    {
        /// <summary>
        /// The newest firmware version, that has something new supported
        /// </summary>
        public const string NewestFirmware = "2.0";
        /// <summary>
        /// An array of connected channels - is attached to the unit
        /// </summary>
        [XmlIgnore]
        public IChannel[] Channels;
        /// <summary>
        /// Backing field for Label
        /// </summary>
        private string label;
        /// <summary>
        /// Flag for the unit that tells in which direction should be unit's data synchronized
        /// </summary>
        [XmlIgnore]
        public synchronizationDirection syncDirection;
        /// <summary>
        /// A flag that says, that unit is in error state
        /// </summary>
        [XmlIgnore]
        public bool isInErrorState;
        /// <summary>
        /// Backing field for OnlineModeActivated; it can only hold true while the firmware reports
        /// online-mode capability.
        /// </summary>
        private bool onlineModeActivated;
        /// <summary>
        /// A message about problem with unit
        /// </summary>
        [XmlIgnore]
        public string errorMessage = string.Empty;

        /// <summary>
        /// Xml Serialize
        /// </summary>
        [Obsolete("For xml serialization only")]
        public UnitAbstract()
        {
            // -1 marks "no saved device address", so getDeviceAddress falls back to computing it
            // from the channel addresses.
            DeviceAddress = -1;
        }

        /// <summary>
        /// Sets the type before any derived constructor runs, because derived constructors size
        /// their channel arrays from UnitType.
        /// </summary>
        public UnitAbstract(UnitTypeEnum unitType)
        {
            UnitType = unitType;
            DeviceAddress = -1;
        }
        /// <summary>
        /// An address, that unit is on in the PEX bus
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("Bank")]
        public int Bank
        { get; set; }
        /// <summary>
        /// The unit's type / model
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("UnitType")]
        public UnitTypeEnum UnitType
        { get; set; }
        /// <summary>
        /// A self-given number of this unit
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("Id")]
        public string Id
        { get; set; }
        /// <summary>
        /// A filter chosen on device
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("Filter")]
        public int Filter
        { get; set; }
        /// <summary>
        /// A time, that it takes, for device to react to button long press
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("LongPress")]
        public int LongPress
        { get; set; }
        /// <summary>
        /// Device address in Protocol - this is num of the device with that Channel
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("DeviceAddress")]
        public int DeviceAddress
        { get; set; }
        /// <summary>
        /// The firmware version of the device
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("Firmware")]
        public string Firmware
        { get; set; }
        /// <summary>
        /// The short description of the unit by user
        /// </summary>
        [XmlIgnore]
        public string Label
        {
            // Falls back to Id when no user label is set, so the caption always shows something.
            get
            {
                if (string.IsNullOrEmpty(label))
                {
                    return this.Id;
                }
                else
                {
                    return label;
                }
            }
            set
            {
                label = value;
            }
        }
        /// <summary>
        /// A correct way of setting nullable property via Xml serializer
        /// </summary>
        [XmlAttribute("Label")]
        public string LabelXml
        {
            // Returns null rather than an empty string so the serializer leaves the Label
            // attribute out when no label is set.
            get
            {
                if (string.IsNullOrEmpty(label))
                {
                    return null;
                }
                else
                {
                    return label;
                }
            }
            set
            {
                // A stored label equal to Id is dropped, so a label that only repeats the Id is
                // not kept as a user label and Label keeps following Id.
                if (string.IsNullOrEmpty(value) || value == Id)
                {
                    label = string.Empty;
                }
                else
                {
                    label = value;
                }
            }
        }
        /// <summary>
        /// A type of protocol used to transmit data to this unit
        /// </summary>
        [XmlIgnore]
        public ProtocolAbstract Protocol
        { get; set; }
        /// <summary>
        /// A flag if device is connected
        /// </summary>
        [XmlIgnore]
        public bool Connected
        { get; set; }
        /// <summary>
        /// A flag if unit is selected
        /// </summary>
        [XmlIgnore]
        public virtual bool Active
        { get; set; }
        /// <summary>
        /// A flag if unit has been added to the view / not
        /// </summary>
        [XmlIgnore]
        public bool NewUnit
        { get; set; }
        /// <summary>
        /// Writes are ignored unless the firmware is 2.0 or newer; setting true on older firmware
        /// stores false.
        /// </summary>
        [XmlIgnore]
        public bool OnlineModeActivated
        {
            get { return onlineModeActivated; }
            set 
            {
                if (isCapableOfOnlineMode())
                {
                    onlineModeActivated = value;
                }
                else
                {
                    onlineModeActivated = false;
                }
            }
        }

        /// <summary>
        /// A computation of specific device address of device in the bank
        /// </summary>
        public abstract int[] getAddresses();
        public abstract void copyTo(UnitAbstract source);
        public abstract String[] getChannels();

        /// <summary>
        /// A computation of overall channel number
        /// </summary>
        internal static int addressCue(int deviceAddress, int channel, int numChannels)
        {
            // 1-based overall channel number. For example, a 2-channel unit at device address 3
            // gives channel 1 the number 1 + 3*2 + 1 = 8.
            return channel + deviceAddress * numChannels + 1;
        }

        /// <summary>
        /// Throws for any type not listed here, including the digital PEW200 and PEE120, so
        /// prepareChannels must not be reached for them.
        /// </summary>
        public static int numChannels(UnitTypeEnum unitType)
        {
            switch (unitType)
            {
                case UnitTypeEnum.PED202: return 2;
                case UnitTypeEnum.PED108: return 1;
                case UnitTypeEnum.PEF200: return 2;
                case UnitTypeEnum.PET102: return 1;
                case UnitTypeEnum.PET105: return 1;
                case UnitTypeEnum.PEA208: return 2;
                case UnitTypeEnum.PEF150: return 15;
                case UnitTypeEnum.PER610: return 6;
                default: throw new NotSupportedException(string.Format(Exceptions.ProgramError1, "Wrong channels inicialization! \n Bad unitType (" + unitType.ToString() + ")in UnitDataAbstract prepareChannels()"));
            }
        }

        /// <summary>
        /// Highest valid overall channel address: 32 for the listed dimmer types, 96 for every
        /// other type.
        /// </summary>
        public static int maxAddress(UnitTypeEnum unitType)
        {
            switch (unitType)
            {
                case UnitTypeEnum.PEA208:
                case UnitTypeEnum.PED108:
                case UnitTypeEnum.PED202:
                case UnitTypeEnum.PEF200:
                case UnitTypeEnum.PET102:
                case UnitTypeEnum.PET105:
                    return 32;
                default:
                    return 96;
            }
        }

        /// <summary>
        /// Device address range starts at 0, e.g. 0 to 31 or 0 to 15. Throws for types not listed
        /// here.
        /// </summary>
        public static int maxDeviceAddress(UnitTypeEnum unitType)
        {
            switch (unitType)
            {
                case UnitTypeEnum.PED108:
                case UnitTypeEnum.PET102:
                case UnitTypeEnum.PET105:
                    return 31 + 1 - 1;//0a31
                case UnitTypeEnum.PED202:
                case UnitTypeEnum.PEF200:
                case UnitTypeEnum.PEA208:
                    return 15 + 1 - 1;//0a15
                case UnitTypeEnum.PER610:
                    return 96 + 1 - 1;
                default:
                    throw new NotSupportedException(string.Format(Exceptions.ProgramError1, "Wrong device address inicialization! \n Bad unitType (" + unitType.ToString() + ")in UnitDataAbstract maxDeviceAddress"));
            }
        }

        /// <summary>
        /// True for PER610, PEW200 and PEE120.
        /// </summary>
        public static bool isDigitalType(UnitTypeEnum unitType)
        {
            switch (unitType)
            {
                case UnitTypeEnum.PER610:
                case UnitTypeEnum.PEW200:
                case UnitTypeEnum.PEE120:
                    return true;
                default: return false;
            }
        }

        /// <summary>
        /// This function is used by all unit types, that need this interaction after selecting a unit in UnitTree.
        /// Or selecting something inside unit.
        /// </summary>
        internal static bool changeSerialCondition(object value)
        {
            // Any non-unit value, including null, gives false.
            if (typeof(UnitAbstract).IsInstanceOfType(value))
            {
                if (((UnitAbstract)value).Active && !((UnitAbstract)value).Connected)
                {
                    return true; //if unit is selected and disconnected, allow changing of serialNum textBox
                }
            }
            return false;
        }

        internal static bool changeLabelCondition(object value)
        {
            return typeof(UnitAbstract).IsInstanceOfType(value) && ((UnitAbstract)value).Active;
        }

        /// <summary>
        /// Because of Xml file types, where is saved only Channels, we need to make a calculation of device address.
        /// OR if there IS a DeviceAddress property, get it from it.
        /// </summary>
        public int getDeviceAddress()
        {
            // Only computed when no address was saved and channels exist. For example, with 2
            // channels and first address 7, the result is ceil(6/2) = 3.
            if (Channels != null && Channels.Length > 0 && DeviceAddress == -1) // if there are no saved deviceAddress (xml -> -1), do the math
            {
                return (int)Math.Ceiling((double)(this.Channels[0].Address - 1) / this.Channels.Length);
            }
            else
            {
                return DeviceAddress;
            }
        }
 
        /// <summary>
        /// Converts string Firmware property value to decimal value
        /// </summary>
        public decimal getFirmwareDec()
        {
            if (Firmware == null)
            {
                return 0;
            }
            else
            {
                // Clones the current culture and forces "." as the decimal separator, so "1.10"
                // parses the same on a comma-decimal system.
                System.Globalization.NumberFormatInfo numberFormatInfo = (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.CurrentCulture.NumberFormat.Clone();
                numberFormatInfo.NumberDecimalSeparator = ".";
                try
                {
                    return Decimal.Parse(Firmware, numberFormatInfo);
                }
                catch (FormatException exc)
                {
                    // An unparsable version is reported as a warning and treated as 0, which
                    // disables every firmware-gated feature.
                    ExceptionHandler.handleThis(exc, statusMessageType.Warning);
                    return 0;
                }
            }
        }

        public bool isCapableOfTime(double value)
        {
            // Times above 999.9 need firmware 1.11 or newer; anything above 46740 is rejected for
            // every firmware.
            if ((value > 999.9 && Decimal.Compare(getFirmwareDec(), (decimal)1.11) < 0) || value > 46740)
            {
                return false;
            }
            return true;
        }

        //nastaví se prepínač pro povolení nastavení uživatelských módů v centrále
        public bool isCapableOfOnlineMode()
        {
            // Firmware 2.0 or newer; a missing or unparsable version gives 0 and so false.
            if (Decimal.Compare((decimal)2.0, getFirmwareDec()) <= 0)
            {
                return true;
            }
            return false;
        }

        public bool hasFunctionRunDC()
        {
            // Only PER610 units with firmware 1.09 or newer.
            if (UnitType == UnitTypeEnum.PER610 && Decimal.Compare((decimal)1.09, getFirmwareDec()) <= 0)
            {
                return true;
            }
            return false;
        }

        public bool hasFunctionPulse()
        {
            // Only PER610 units with firmware 1.10 or newer.
            if (UnitType == UnitTypeEnum.PER610 && Decimal.Compare((decimal)1.10, getFirmwareDec()) <= 0)
            {
                return true;
            }
            return false;
        }
        public bool hasFunctionThreeButton()
        {
            // Each unit type has its own minimum firmware; all other types return false.
            if (UnitType == UnitTypeEnum.PED108 && Decimal.Compare((decimal)1.06, getFirmwareDec()) <= 0)
            {
                return true;
            }
            if (UnitType == UnitTypeEnum.PET102 && Decimal.Compare((decimal)1.03, getFirmwareDec()) <= 0)
            {
                return true;
            }
            if (UnitType == UnitTypeEnum.PET105 && Decimal.Compare((decimal)1.03, getFirmwareDec()) <= 0)
            {
                return true;
            }
            return false;
        }


        public bool hasFunctionOneButton()
        {
            // For PED202 the 1.08 test can only pass when the 1.06 test already has, so the
            // effective minimum is 1.06.
            if (UnitType == UnitTypeEnum.PED202 && Decimal.Compare((decimal)1.06, getFirmwareDec()) <= 0)
            {
                return true;
            }
            if (UnitType == UnitTypeEnum.PED202 && Decimal.Compare((decimal)1.08, getFirmwareDec()) <= 0)
            {
                return true;
            }
            if (UnitType == UnitTypeEnum.PET102 && Decimal.Compare((decimal)1.03, getFirmwareDec()) <= 0)
            {
                return true;
            }
            if (UnitType == UnitTypeEnum.PET105 && Decimal.Compare((decimal)1.03, getFirmwareDec()) <= 0)
            {
                return true;
            }
            return false;
        }

        public bool hasFunctionFluorescent()
        {
            // Only PED202 units with firmware 1.03 or newer.
            if (UnitType == UnitTypeEnum.PED202 && Decimal.Compare((decimal)1.03, getFirmwareDec()) <= 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A method used to check if all the property requirements are set - used before saving data from unit (ok) to file
        /// </summary>
        public virtual bool checkUnit()
        {
            // Resets the error state first, so messages from an earlier check do not carry over.
            errorMessage = string.Empty;
            isInErrorState = false;
            // Every channel must satisfy 1 <= Address <= maxAddress; all out-of-range channels are
            // collected, not just the first one. Reported channel numbers are 1-based.
            foreach (var channel in Channels)
            {
                if (channel.Address > maxAddress(UnitType) || channel.Address <= 0)
                {
                    errorMessage += string.Format(Exceptions.AddressOutOfRangeDimmer2, channel.ChannelNum + 1, channel.Address) + Environment.NewLine;
                    isInErrorState = true;
                }
            }
            return !isInErrorState;
        }

        internal virtual string getCaption()
        {
            string nameLabel = string.Empty;
            nameLabel = ", \"" + Label + "\"";
            switch (this.UnitType)
            {
                case UnitTypeEnum.PED202:
                    return PEX2.Resources.Default.lblCaptionPED202 + nameLabel;

                case UnitTypeEnum.PED108:
                    return PEX2.Resources.Default.lblCaptionPED108 + nameLabel;

                case UnitTypeEnum.PEF200:
                    return PEX2.Resources.Default.lblCaptionPEF200 + nameLabel;

                case UnitTypeEnum.PET102:
                    return PEX2.Resources.Default.lblCaptionPET102 + nameLabel;

                case UnitTypeEnum.PET105:
                    return PEX2.Resources.Default.lblCaptionPET105 + nameLabel;

                case UnitTypeEnum.PEA208:
                    return PEX2.Resources.Default.lblCaptionPEA208 + nameLabel;

                case UnitTypeEnum.PEF150:
                    return PEX2.Resources.Default.lblCaptionPEF150 + nameLabel;

                case UnitTypeEnum.PER610:
                    return PEX2.Resources.Default.lblCaptionPER610 + nameLabel;

                default:
                    // The literal fallback text is shown for unit types that have no caption
                    // resource.
                    return "VALUE MISSING";
            }
        }
        internal virtual string getSerialNumText()
        {
            switch (this.UnitType)
            {
                case UnitTypeEnum.PED202:
                    return PEX2.Resources.Default.lblSerialNum + " CS0165." + Id;

                case UnitTypeEnum.PED108:
                    return PEX2.Resources.Default.lblSerialNum + " CS0164." + Id;

                case UnitTypeEnum.PEF200:
                    return PEX2.Resources.Default.lblSerialNum + " CS0166." + Id;

                case UnitTypeEnum.PET102:
                    return PEX2.Resources.Default.lblSerialNum + " CS0xxxx." + Id;

                case UnitTypeEnum.PET105:
                    return PEX2.Resources.Default.lblSerialNum + " CS0xxxx." + Id;

                case UnitTypeEnum.PEA208:
                    return PEX2.Resources.Default.lblSerialNum + " CS0xxxx." + Id;

                case UnitTypeEnum.PEF150:
                    return PEX2.Resources.Default.lblSerialNum + " CS0xxxx." + Id;

                case UnitTypeEnum.PER610:
                    return PEX2.Resources.Default.lblSerialNum + " CS0167." + Id;

                default:
                    return "Missing value";
            }
        }
    }
}
