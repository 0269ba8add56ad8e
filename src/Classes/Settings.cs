using System;
using System.IO.Ports;
using System.IO;
using System.Xml.Serialization;
using System.Reflection;
using System.Globalization;
using System.Drawing;

namespace PEX2.Classes
{
    /// <summary>
    /// Single shared settings object, read from and written to settings.xml beside the executable;
    /// GetSettings() is the only way in and creates it on first use.
    /// </summary>
    [Serializable()]
    public class Settings
    {
        // Serializes and deserializes an instance of the Settings class.
        [NonSerialized()]
        [XmlIgnore]
        private static XmlSerializer settingsXmlSerializer;

        [NonSerialized()]
        [XmlIgnore]
        private static Settings singleInstanceSettings = null;

        // not serialized
        [XmlIgnore]
        public string statusText = String.Empty;                // last info returned
        [XmlIgnore]
        public string statusTextMore = String.Empty;            // last info returned's more info
        [XmlIgnore]
        public statusMessageType statusType = statusMessageType.Info;     // last info returned status type

        // serialized
        public static string generalHelp
        {
            get
            {
                // Calls GetSettings(), so reading the help file name can itself trigger loading
                // the settings file; any language other than Czech gets the English help.
                switch (GetSettings().language)
                {
                    case language.Czech:
                        return "PexHelpCz.chm";
                    case language.English:
                    default:
                        return "PexHelpEn.chm";
                }
            }
        }

        public bool saveArchivePathOnExit = true;
        public bool showMonitor;                        // shows window to show command log on the communication bus
        public int splitter1;                            // splitter position
        public int splitter2;                            // splitter position

        public bool enableVerboseTooltips;                // tooltips in datagrid
        public bool enableSounds = true;                // connection sound signal
        public bool remememberLastWindowPosition;         // keeps track of last window location 

        public Rectangle lastWinPosition;               // keeps last window position
        
        // appearance
        // file menu
        public bool enableArchive;                      // file archiving
        public string exportPath;                       // export path - available only by setting key inside the xml settings file
        public yesNoAsk saveUnitOnLeave;           // ask to save the archive after a unit has been edited in the table and edit has been left
        public bool loadArchiveOnStartup;               // loads archive on program startup
        public bool loadWholeArchive;                   // loads whole archive on program startup
        public bool readBusOnStartup;                   // read bus on program startup
        public bool readDaliBusOnStartup;               // read bus on program startup
        public bool useSynchronization = true;          // use synchronization bar
        public synchronizationDirection synchronizationDirectionDefault; // default direction for synchronization funcion

        // address settings
        public addressType addressType;                 // short/long, art/apollo
        public bool daliManualAddressAssign = true;     // Dali manual address assignment
        public bool checkBallastOnLoad = true;          // Load longaddress when ballast is detected

        // communication settings
        public language language;                       // language choice
        public protocolType protocol;                     // communication protocol used

        public string archiveDirectory;                 // archive folder

        public PexBusLoadingStyle pexBusLoadingStyle;     // the way to load valid, invalid or valid and invalid units together
        public bool connectPortOnStartup;                 // connects comport if protocol is valid
        public bool sendAlive;                          // PEZ ALIVE message
        public int protocolTimerRepeat;                            // loop time for automatic communication

        // PEX settings
        public baudRate comPortBaudRate;                                // com port baud rate
        public portParity parity;                   // odd/even/off
        public bool parityCheck;                    // turns on/off sending parity byte
        public int comPortDataBits;
        
        // ComPort
        [XmlIgnore]
        public int ComPortBaudRate
        {
            // Turns the stored enum into a number of bits per second; an enum value not listed
            // here yields 0, which the caller would have to handle.
            get
            {
                switch (this.comPortBaudRate)
                {
                    case baudRate.Bd19200:
                        return 19200;
                    case baudRate.Bd14400:
                        return 14400;
                    case baudRate.Bd9600:
                        return 9600;
                    case baudRate.Bd4800:
                        return 4800;
                    case baudRate.Bd2400:
                        return 2400;
                    default: return 0;
                }
            }
        }
        /// <summary>
        /// Serialized ComPort values; these are set from defaults only when the settings file
        /// cannot be loaded.
        /// </summary>
        public Parity comPortParity;
        public string comPortPortName;
        public int comPortReadTimeout;
        public StopBits comPortStopBits;

        /// <summary>
        /// Kept non-public so other code goes through GetSettings(); XmlSerializer can still build
        /// instances with it when deserializing.
        /// </summary>
        internal Settings() {}

        public static Settings GetSettings()
        {
            // Lazy creation with no locking, so the first call should come from one thread only.
            if (singleInstanceSettings == null)
            {
                try
                {
                    // loadSettings assigns singleInstanceSettings itself; if the file is missing
                    // or malformed it throws and the catch below replaces everything with
                    // defaults.
                    loadSettings();
                    singleInstanceSettings.statusText = Resources.Default.SettingsLoaded;
                    singleInstanceSettings.statusTextMore = Resources.Default.SettingsLoaded;
                    singleInstanceSettings.statusType = statusMessageType.Success;
                }
                catch(Exception)
                {
                    // create new settings if none exist
                    singleInstanceSettings = new Settings();
                    // Any load failure, not only a missing file, discards the whole file and ends
                    // in defaults with a warning status the UI can show.
                    loadDefaultSettings(singleInstanceSettings);
                    singleInstanceSettings.statusText = Resources.Default.SettingsNotLoaded;
                    singleInstanceSettings.statusTextMore = Resources.Default.SettingsNotLoadedMore;
                    singleInstanceSettings.statusType = statusMessageType.Warning;
                }
            }
            return singleInstanceSettings;
        }

        /// <summary>
        /// Overwrites settings.xml completely; fields marked XmlIgnore, such as the status texts
        /// and ComPortBaudRate, are not written. File errors propagate to the caller rather than
        /// returning false.
        /// </summary>
        public static bool saveSettings()
        {
            XmlSerializer serializer = getXmlSerializer();

            // Writes the serialized data to the file.
            StreamWriter sw = File.CreateText(getSettingsPath());
            serializer.Serialize(sw, GetSettings());
            sw.Flush();
            sw.Close();
            return true;
        }

        /// <summary>
        /// The serializer is created once and reused, because building an XmlSerializer for a type
        /// is costly.
        /// </summary>
        private static XmlSerializer getXmlSerializer()
        {
            if (settingsXmlSerializer == null)
            {
                settingsXmlSerializer = new XmlSerializer(typeof(Settings));
            }
            return settingsXmlSerializer;
        }

        /// <summary>
        /// Public and replaces the shared instance outright, so references taken earlier from
        /// GetSettings() keep pointing at the old object.
        /// </summary>
        public static void loadSettings()
        {
            XmlSerializer serializer = getXmlSerializer();
            // A StreamReader is needed to read the XML document.
            using (StreamReader sr = File.OpenText(getSettingsPath()))
            {
                singleInstanceSettings = (Settings)serializer.Deserialize(sr);
                sr.Close();
            }
        }

        /// <summary>
        /// Fills only the listed fields; everything else keeps its field initializer or type
        /// default, for example splitter1 = 0 and exportPath = null.
        /// </summary>
        public static void loadDefaultSettings(Settings s)
        {
            s.archiveDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            s.remememberLastWindowPosition = false;
            s.protocol = protocolType.Pex;
            s.addressType = addressType.ApolloArt;

            // find comport 
            string[] ports = SerialPort.GetPortNames();
            if (ports.Length > 0)
            {
                // Takes the last name returned by GetPortNames, e.g. COM4 from {COM1, COM4}; that
                // order is not guaranteed to be sorted.
                s.comPortPortName = ports[ports.Length - 1];
            }else{
                // Falls back to a fixed name when no ports are present, so comPortPortName is
                // never null after defaults.
                s.comPortPortName = "COM1";
            }
            

            // advanced
            s.parityCheck = true;
            s.comPortParity = Parity.Even;
            s.comPortDataBits = 8;
            s.comPortStopBits = StopBits.One;
            s.comPortReadTimeout = 500;
            s.loadWholeArchive = true;
            s.loadArchiveOnStartup = true;

            // get language from current culture
            if (CultureInfo.CurrentUICulture.Equals(new CultureInfo("cs-CZ")))
            {
                s.language = language.Czech;
            }
            else if (CultureInfo.CurrentUICulture.Equals(new CultureInfo("fr-FR")))
            {
                s.language = language.French;
            }
            else if (CultureInfo.CurrentUICulture.Equals(new CultureInfo("de-DE")))
            {
                s.language = language.German;
            }
            else
            {
                s.language = language.English;
            }
            s.comPortBaudRate = baudRate.Bd19200;
            s.readBusOnStartup = true;
            s.connectPortOnStartup = true;
            s.sendAlive = true;
            // Loop time for automatic communication; the shown code does not state its unit.
            s.protocolTimerRepeat = 1300;
            s.saveUnitOnLeave = yesNoAsk.ask;
            s.enableSounds = true;
            s.useSynchronization = false;
            s.synchronizationDirectionDefault = synchronizationDirection.OverwriteFromBus;
            s.enableVerboseTooltips = true;
            s.enableArchive = true;
            s.showMonitor = false;
        }

        // absolute path
        internal static string getSettingsPath()
        {
            // Stored beside the executable, so the program folder must be writable for
            // saveSettings to work.
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar + "settings.xml";
        }
    }
}
