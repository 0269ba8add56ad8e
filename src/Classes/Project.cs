/*
 * Holds a lighting project as a list of units, loading it either from an XML file through
 * XmlSerializer or from a fixed-width text ".zar" file parsed line by line, and saving it back as
 * XML. The path-based loadProject branches on the file extension; for ".zar" it calls
 * loadZarProject, which reads the six-character type code at offset 5 of each line and hands the
 * line to loadPER610Old, loadDimmerOld or loadPEF150Old. The private projectNew flag decides
 * whether saveProject writes to Path directly or first goes through saveProjectAs, and
 * projectChanged decides whether close asks to save. The unit-editing methods change projectUnits
 * and report back through the status bar and the delegates the caller passes in.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using PEX2.Classes.Units;
using PEX2.Classes;
using PEX2.Forms;
using PEX2.Resources;

#pragma warning disable 0168 //disable warning for unused exception var

namespace PEX2.Classes
{
    /// <summary>
    /// XmlSerializer writes the public read/write properties and public fields that lack XmlIgnore
    /// into the .pex file, so adding or renaming such a member changes the file format.
    /// </summary>
    [Serializable]
    public class Project
    {
        /// <summary>
        /// Set to an empty string for new projects, to "ZAR" after a ".zar" load, and to the
        /// executing assembly's version on every save.
        /// </summary>
        public string version { get; set; }

        /// <summary>
        /// Set to true by pasteUnit and addUnitOfType and cleared only after saveProject writes the
        /// file; close prompts to save only while it is true.
        /// </summary>
        [XmlIgnore]
        public bool projectChanged = false;

        /// <summary>
        /// Kept in step with every unit's Active flag by setActive; while it is false,
        /// updateConnected only refreshes the units' Connected flags.
        /// </summary>
        [XmlIgnore]
        public bool projectActive { get; set; }

        /// <summary>
        /// Filled only by loadZarProject, one line per unreadable input line; after an XML load it
        /// stays null, which loadProject treats the same as empty.
        /// </summary>
        [XmlIgnore]
        public string errorMessage { get; set; }

        /// <summary>
        /// Private, so it is never written to XML. True means saveProject must first ask for a file
        /// name via saveProjectAs; it is false after an XML load and true after a ".zar" load.
        /// </summary>
        bool projectNew = true;

        /// <summary>
        /// Whatever value is stored in the XML is replaced on load, and again on Save As, by the
        /// file name without its extension.
        /// </summary>
        public string projectName { get; set; }        

        public string projectComments { get; set; }
        /// <summary>
        /// Set by the two-argument constructor, from the file's creation time for ".zar" files, and
        /// reset on each confirmed Save As.
        /// </summary>
        public DateTime projectCreated { get; set; }
        /// <summary>
        /// Set to the current time on every save, and from the file's last write time for ".zar"
        /// files.
        /// </summary>
        public DateTime projectModified { get; set; }

        /// <summary>
        /// Not stored in the file; set by loadProject and saveProjectAs, and saveProject writes to
        /// this path.
        /// </summary>
        [XmlIgnore]
        public string  Path { get; set; }

        /// <summary>
        /// loadProject replaces it with the value passed in, which may be null; saveProject,
        /// updateConnected and deleteUnit call it without checking for null.
        /// </summary>
        [NonSerialized]
        private StatusBarLine statusBar;        

        /// <summary>
        /// Every runtime type placed in this list has to appear in serializableUnits, or the XML
        /// cannot be written or read.
        /// </summary>
        public List<UnitAbstract> projectUnits { get; set; }

        /// <summary>
        /// Fetched anew from Settings.GetSettings() on each access; updateConnected reads
        /// useSynchronization from it.
        /// </summary>
        [XmlIgnore]
        private Settings settings
        {
            get
            {
                return Settings.GetSettings();
            }
        }
        /// <summary>
        /// Cache filled by getXmlSerializer and used by loadProject when its caller passes no
        /// serializer; saveProject builds its own serializer instead.
        /// </summary>
        public static XmlSerializer xmlSerializer;

        /// <summary>
        /// XmlSerializer needs this constructor during deserialization; it leaves version null and
        /// projectCreated at its default until the XML values are applied.
        /// </summary>
        [Obsolete("For serialization purposes: better use the all three params construcotr")]
        public Project()
        {
            projectName = Resources.Default.projectUntitled;
            projectActive = false;
            statusBar = new StatusBarLine();            
            projectUnits = new List<UnitAbstract>();
        }        

        /// <summary>
        /// Used for new projects and for ".zar" loads; statusBar may be null, since loadProject
        /// checks it before each use.
        /// </summary>
        public Project(bool active, StatusBarLine statusBar)
        {
            projectName = Resources.Default.projectUntitled;
            this.statusBar = statusBar;
            projectActive = active;
            projectCreated = DateTime.Now;            
            projectUnits = new List<UnitAbstract>();
            version = string.Empty;
        }

        /// <summary>
        /// For example "C:\p\house.pex" gives "house".
        /// </summary>
        public static string getName(string path)
        {
            return System.IO.Path.GetFileNameWithoutExtension(path);
        }

        /// <summary>
        /// Klicem xmlSerializeru predpokladame ze vsetky potencialne mozne typy su uvedene v tomto zozname
        /// </summary>
        public static Type[] serializableUnits()
        {
            // Passed to XmlSerializer as extra types so that the derived unit classes in
            // projectUnits and their nested channel and Hmi objects can be written and read;
            // serializing a type left out of this list raises InvalidOperationException, which
            // saveProject catches.
            return new Type[] { typeof(UnitAbstract),
                                typeof(UnitPEA),
                                typeof(UnitPED),
                                typeof(UnitPET),
                                typeof(UnitPER610), typeof(UnitPEF200), typeof(UnitPEF150),
                                typeof(UnitUnknown),
                                typeof(DimmerChannel), typeof(UnitPER610Channel), typeof(UnitPEF150Channel), 
                                typeof(Hmi), typeof(HmiPort), typeof(HmiScene), typeof(HmiCondition), typeof(HmiScreen), typeof(SceneChannel)};
        }

        internal static XmlSerializer getXmlSerializer()
        {
            // Built on the first call only, so every later call returns the same instance.
            if(xmlSerializer == null)
            {
                xmlSerializer = new XmlSerializer(typeof(Project), serializableUnits());  
            }
            return xmlSerializer;
        }

        /// <summary>
        /// PED and PET models share a class that receives the exact model; any other enum value
        /// gives a UnitUnknown rather than an exception, unlike loadDimmerOld.
        /// </summary>
        internal static UnitAbstract createUnitOfType(UnitTypeEnum type)
        {
            switch (type)
            {
                case UnitTypeEnum.PEA208: return new UnitPEA();
                case UnitTypeEnum.PED108: case UnitTypeEnum.PED202: return new UnitPED(type);
                case UnitTypeEnum.PEF150: return new UnitPEF150();
                case UnitTypeEnum.PEF200: return new UnitPEF200();
                case UnitTypeEnum.PER610: return new UnitPER610();
                case UnitTypeEnum.PET102: case UnitTypeEnum.PET105: return new UnitPET(type);                
                default: return  new UnitUnknown();
            }
        }

        //////////////////////////////////////////////////////////////////////////////////////
        #region DIGITAL PROJECT ////////////////////////////////////////////////////////////

        public static Project loadProject(bool active, StatusBarLine statusBar, XmlSerializer xmlSerializer)
        {
            // Returns null when the user cancels; otherwise delegates to the path-based overload.
            using (OpenFileDialog fileDialog = new OpenFileDialog())
            {
                fileDialog.Multiselect = false;
                // The filter is made of description|pattern pairs, and the first entry lists both
                // ".zar" and ".pex".
                fileDialog.Filter = Default.projectFileTypeAllCompatible + "|*.zar; *.pex|" + Default.projectFileTypePex + "|*.pex|" + Default.projectFileTypeZar + "|*.zar|" + Default.projectFileTypeAll + "|*.*";
                fileDialog.CheckFileExists = true;

                // Call the ShowDialog method to show the dialog box.
                DialogResult dialogResult = fileDialog.ShowDialog();
                // Process input if the user clicked OK.
                if (dialogResult == DialogResult.OK)
                {
                    string path = fileDialog.FileName;
                    return loadProject(active, path, statusBar, xmlSerializer);
                }
                return null;
            }
        }

        /// <summary>
        /// Returns null when any exception is thrown, after passing it to ExceptionHandler and,
        /// only when active is true and statusBar is set, showing an error.
        /// </summary>
        public static Project loadProject(bool active, string path, StatusBarLine statusBar, XmlSerializer xmlSerializer)
        {
            try
            {
                Project project;
                // Any extension other than ".zar", including ".pex" and unknown ones, is treated
                // as XML. The comparison ignores case.
                if (String.Compare(System.IO.Path.GetExtension(path), ".zar", StringComparison.OrdinalIgnoreCase) != 0) //podla koncovky pex ili zar
                {
                    // XML branch: the whole file is deserialized into a new Project, so the units
                    // come from the XML alone.
                    using (StreamReader reader = File.OpenText(path))
                    {
                        // Falls back to the shared cached serializer when the caller passes none.
                        if (xmlSerializer == null) xmlSerializer = getXmlSerializer();

                        project = (Project)xmlSerializer.Deserialize(reader);
                        reader.Close();

                        // A project loaded from XML already has its file, so later saves overwrite
                        // it without asking.
                        project.projectNew = false;
                        project.Path = path;
                    }
                }
                else //toto uz musi byt zar subor ktory je treba dekodovat
                {
                    // Path must be set before loadZarProject runs, because that method opens the
                    // file through project.Path.
                    project = new Project(active, statusBar);
                    project.Path = path;
                    loadZarProject(project);
                }

                // Pushes the active flag onto every unit loaded from either branch.
                project.setActive(active);
                project.projectName = getName(path);// project & file name renew from file system
                project.setStatusBar(statusBar);
                // Success is reported only for an active project with no line errors; an active
                // project with errors gets a warning listing them, and an inactive one reports
                // nothing.
                if (statusBar != null && active != false && String.IsNullOrEmpty(project.errorMessage)) statusBar.addStatusMessage(string.Format(Resources.Default.ProjectLoaded1, project.projectName), statusMessageType.Success);
                else if (statusBar != null) if (active) statusBar.addStatusMessage(PEX2.Resources.Exceptions.ErrorLoading, project.errorMessage, statusMessageType.Warning);
                return project;
            }
            catch (FileNotFoundException e)
            {
                // Caught ahead of the general handler so that a missing file gets its own message.
                ExceptionHandler.handleThis(e);
                if (statusBar != null) if (active) statusBar.addStatusMessage(string.Format(Exceptions.ProjectLoadingFailed1, System.IO.Path.GetFileName(path)), string.Format(Exceptions.ProjectLoadingFailed1, System.IO.Path.GetFileName(path)) + Exceptions.FileNotFound, statusMessageType.Error);
                return null;
            }
            catch (Exception e)
            {
                ExceptionHandler.handleThis(e);
                if (statusBar != null) if (active) statusBar.addStatusMessage(string.Format(Exceptions.ProjectLoadingFailed1, System.IO.Path.GetFileName(path)), string.Format(Exceptions.ProjectLoadingFailedMore2, System.IO.Path.GetFileName(path), (e.Message + System.Environment.NewLine + e.StackTrace)), statusMessageType.Error);
                return null;
            }
        }
        #endregion

        //////////////////////////////////////////////////////////////////////////////////////
        #region ANALOG PROJECT /////////////////////////////////////////////////////////////
        private static void loadZarProject(Project project)
        {
            // Each non-empty line describes one unit, with the five-character Id at offset 0 and
            // the type code at offsets 5 to 10. A failure on one line is added to errorMessage and
            // reading carries on, so the remaining units still load.
            List<UnitAbstract> units = new List<UnitAbstract>();
            using (TextReader reader = new StreamReader(project.Path, Encoding.GetEncoding(1250)))//aby sedeli ceske znaky
            {
                // The parsed lines hold no dates, so both timestamps come from the file system.
                project.projectCreated = File.GetCreationTime(project.Path);
                project.projectModified = File.GetLastWriteTime(project.Path);
                string line;
                // Reset to empty rather than null so that += appends cleanly and loadProject can
                // tell a clean load by an empty string.
                project.errorMessage = string.Empty;
                while ((line = reader.ReadLine()) != null)
                {
                    #region READ ANALOG PROJECT UNITS //////////////////////////////////
                    if (!string.IsNullOrEmpty(line))
                    {
                        string type;//typ ovladaca (PER, PED, PEF), je to postacujuce na odlisenie
                        try
                        {
                            // For a line starting "12345PED108…" this yields "PED108"; a line
                            // shorter than 11 characters throws here and is logged by the catch
                            // below.
                            type = line.Substring(5, 6);
                            switch (type)
                            {
                                case "PER610": units.Add(loadPER610Old(line)); break;
                                case "PED108": units.Add(loadDimmerOld(line, UnitTypeEnum.PED108)); break;
                                case "PED202": units.Add(loadDimmerOld(line, UnitTypeEnum.PED202)); break;
                                case "PEF200": units.Add(loadDimmerOld(line, UnitTypeEnum.PEF200)); break;
                                case "PET102": units.Add(loadDimmerOld(line, UnitTypeEnum.PET102)); break;
                                case "PET105": units.Add(loadDimmerOld(line, UnitTypeEnum.PET105)); break;
                                case "PEA208": units.Add(loadDimmerOld(line, UnitTypeEnum.PEA208)); break;
                                case "PEF150": units.Add(loadPEF150Old(line)); break;
                                // Unknown codes are recorded together with the line's first 11
                                // characters; the Substring call above already showed the line is
                                // long enough.
                                default: project.errorMessage += string.Format(Resources.Default.ProjectLineNotRecognized1,line.Substring(0, 11)) + Environment.NewLine; break;
                            }
                        }
                        catch (Exception e)
                        {
                            string substr = "";
                            // Guards the prefix, because the exception may have come from a line
                            // too short to cut.
                            if (line.Length > 11) substr = line.Substring(0, 11);
                            project.errorMessage += string.Format(Resources.Default.ProjectErrorOnLine1, substr) + e.Message + Environment.NewLine;
                            ExceptionHandler.handleThis(e);
                        }
                    #endregion
                    }
                }
                reader.Close();
            }
            // Units are added only once the whole file has been read; an I/O error outside the
            // per-line try reaches loadProject's catch and no project is returned.
            project.projectUnits.AddRange(units);
            // Marking it new makes the first save go through Save As and write XML to a new file
            // instead of over the ".zar" file.
            project.projectNew = true;
            project.version = "ZAR";
        }

        /// <summary>
        /// Header fields sit at fixed offsets: Id at 0 to 4, firmware character at 11, then bank,
        /// filter and long press at 12, 13 and 14. Up to six channel records follow from offset 15;
        /// each is 30 characters wide, or 31 when the firmware character is neither a digit nor
        /// ':'.
        /// </summary>
        private static UnitPER610 loadPER610Old(string line)
        {
            int firmwareChar = 0; //nastava v pripade ze v subore su polohy odlisene od dzuky napr. PER61012:0000123 naprosto nechapem preco to nemoze byt v polohe 11. 
            UnitPER610 unit = new UnitPER610();
            unit.Connected = false;
            unit.Id = line.Substring(0, 5);
            // A digit such as '3' gives "1.03"; any other character gives "1." plus its code minus
            // 48, so ':' (58) gives "1.10" and keeps the narrow record layout.
            if (Char.IsNumber(line, 11)) unit.Firmware = "1.0" + line.Substring(11, 1);     //staval jednotku s nazvom vzdy len 1.
            else
            {
                unit.Firmware = "1." + (Char.Parse(line.Substring(11, 1)) - 48).ToString();//v novesich subroch je pice znak =2  (napr. PE5000B)
                if (String.Compare(line.Substring(11, 1), ":") != 0) firmwareChar = 1; //zvacsuju sa odchylky offsetu - 11. pozicia je vzdy znak
            }
            unit.Bank = int.Parse(line.Substring(12, 1));
            // The single digit is scaled, so a '3' gives a Filter of 60, and on the next line a
            // '5' gives a LongPress of 500.
            unit.Filter = int.Parse(line.Substring(13, 1)) * 20;
            unit.LongPress = int.Parse(line.Substring(14, 1)) * 100;

            //NEXT SIX CHANNELS
            int nextSix = 15;
            // Stops after six channels, or as soon as the line ends before the next record's start
            // offset, so channels missing from the line keep their defaults; with 30-character
            // records, channel 2 starts at 2*30+15 = 75.
            for (int x = 30 + firmwareChar, lx = 0; (line.Length > lx * x + nextSix) && lx < 6; lx++)  //Dalsich 6 uz na rozdiel od dimmerav po 10
            {
                // Inside a record: address at nS and nS+1, function digit at nS+2, time from nS+3,
                // pair digit at nS+7, and the 22-character name at nS+8, or at nS+9 in the wide
                // layout.
                int nS = lx * x + nextSix;
                unit.ChannelsPer610[lx].Address = int.Parse(line.Substring(nS, 2));
                // For example, a time field of "0123" gives 12 seconds and 300 milliseconds.
                unit.ChannelsPer610[lx].channelPair = int.Parse(line.Substring(nS + 7, 1));
                // In the narrow layout the time field is three digits of seconds followed by one
                // digit of tenths.
                if (firmwareChar == 0) unit.ChannelsPer610[lx].time = new TimeSpan(0,0, 0, int.Parse(line.Substring(nS + 3, 3)), 100 * int.Parse(line.Substring(nS + 6, 1)));
                else switch (line.Substring(nS + 8, 1)) //1.23 and higher
                {
                    case "0": unit.ChannelsPer610[lx].time = new TimeSpan(0, 0, 0, int.Parse(line.Substring(nS + 3, 3)), 100 * int.Parse(line.Substring(nS + 6, 1))); break;
                    // Mode 1 reads minutes and seconds, so "0530" gives 5 minutes 30 seconds.
                    case "1":  unit.ChannelsPer610[lx].time = new TimeSpan(0, 0, int.Parse(line.Substring(nS + 3, 2)), int.Parse(line.Substring(nS + 5, 2))); break;
                    // Mode 2 reads hours and minutes, so "0130" gives 1 hour 30 minutes.
                    case "2":  unit.ChannelsPer610[lx].time = new TimeSpan(int.Parse(line.Substring(nS + 3, 2)), int.Parse(line.Substring(nS + 5, 2)), 0); break;
                }                                
                // If the line ends inside the name, Substring throws and the whole unit is dropped
                // and recorded as a line error.
                unit.ChannelsPer610[lx].Name = line.Substring(nS + 8 + firmwareChar, 22).TrimEnd();
                int type = int.Parse(line.Substring(nS + 2, 1));
                switch (type)
                {
                    case 0: unit.ChannelsPer610[lx].channelFunction = PEX2.Classes.Units.PERChannelFunction.NoAction; break;
                    case 1: unit.ChannelsPer610[lx].channelFunction = PEX2.Classes.Units.PERChannelFunction.Coded; break;
                    case 2: unit.ChannelsPer610[lx].channelFunction = PEX2.Classes.Units.PERChannelFunction.Relay; break;
                    case 3: unit.ChannelsPer610[lx].channelFunction = PEX2.Classes.Units.PERChannelFunction.SystemOn; break;
                    case 4: unit.ChannelsPer610[lx].channelFunction = PEX2.Classes.Units.PERChannelFunction.Run; break;
                    case 5: unit.ChannelsPer610[lx].channelFunction = PEX2.Classes.Units.PERChannelFunction.Direction; break;
                    case 6: unit.ChannelsPer610[lx].channelFunction = PEX2.Classes.Units.PERChannelFunction.DelayedOff; break;
                    case 7: unit.ChannelsPer610[lx].channelFunction = PEX2.Classes.Units.PERChannelFunction.DelayedOn; break;
                    case 8: unit.ChannelsPer610[lx].channelFunction = PEX2.Classes.Units.PERChannelFunction.RunDc; break;
                    case 9: unit.ChannelsPer610[lx].channelFunction = PEX2.Classes.Units.PERChannelFunction.Pulse; break;                    
                    default: break;
                }
                unit.Connected = false;
            }
            return unit;
        }

        /// <summary>
        /// PED108, PED202, PEF200, PET102, PET105, PEA208
        /// </summary>
        /// <param name="line"></param>
        /// <param name="unitType"></param>
        /// <returns></returns>
        private static UnitDimmerAbstract loadDimmerOld(string line, UnitTypeEnum unitType)
        {
            // Same header layout as loadPER610Old; channel records are a fixed 36 characters from
            // offset 15, and their count comes from UnitAbstract.numChannels for the unit type.
            UnitDimmerAbstract unit;
            switch (unitType)
            {
                case UnitTypeEnum.PED108: case UnitTypeEnum.PED202: unit = new UnitPED(unitType); break;
                case UnitTypeEnum.PEF200: unit = new UnitPEF200(); break;
                case UnitTypeEnum.PET102: case UnitTypeEnum.PET105: unit = new UnitPET(unitType); break;
                case UnitTypeEnum.PEA208: unit = new UnitPEA(); break;
                // loadZarProject only calls this with the six types above, so this branch is
                // reached only by other callers.
                default: throw new NotSupportedException(string.Format(Resources.Exceptions.UnitTypeNotRecognized1, unitType.ToString()));
            }
                        
            unit.Connected = false;
            unit.Id = (line.Substring(0, 5));
            // readFirmware turns the single firmware character into a version string.
            unit.Firmware = readFirmware(line.Substring(11, 1));    //1

            unit.Bank = int.Parse(line.Substring(12, 1));   //1
            unit.Filter = int.Parse(line.Substring(13, 1)) * 20; //1
            unit.LongPress = int.Parse(line.Substring(14, 1)) * 100; //1
            //FIRST TEN CHANNELS
            int firstTen = 15;
            int Ofst = 36;
            // As in loadPER610Old, the loop stops early once the line ends before the next record,
            // leaving the later channels unset.
            for (int i = 0, li = UnitAbstract.numChannels(unit.UnitType); (line.Length > i * Ofst + firstTen) && i < li; i++)  //do line.Length umoznuje aj niekolko nenastavenych
            {
                // Record layout: address 2, function 1, min 2, intermediate 2, max 2, short fade 2
                // plus 1 tenths digit, long fade 2, name 22, which adds up to 36.
                int nf = i * Ofst + firstTen;

                DimmerChannel ch = unit.ChannelsDimmer[i];
                ch.ChannelNum = i;
                ch.Address = int.Parse(line.Substring(nf, 2));
                    
                int outputType = int.Parse(line.Substring(nf + 2, 1));
                switch (outputType)
	            {
                    case 0: ch.channelFunction = DimmerChannelFunction.NoAction; break;
                    case 1: ch.channelFunction = DimmerChannelFunction.Toggle; break;
                    case 2: ch.channelFunction = DimmerChannelFunction.SolidState; break;
                    case 3: ch.channelFunction = DimmerChannelFunction.Dimmer; break;
                    case 4: ch.channelFunction = DimmerChannelFunction.ThreeButton; break;
                    case 5: ch.channelFunction = DimmerChannelFunction.Fluorescent; break;
                    default: ch.channelFunction = DimmerChannelFunction.NoAction; break;//ak je maj nezname nastav na noaction
                }
                ch.minVal = int.Parse(line.Substring(nf + 3, 2));
                ch.interVal = int.Parse(line.Substring(nf + 5, 2));
                ch.maxVal = int.Parse(line.Substring(nf + 7, 2));
                // For example, the characters "123" give a shortFade of 12 + 3/10 = 12.3.
                ch.shortFade = (decimal)int.Parse(line.Substring(nf + 9, 2)) + ((decimal)int.Parse(line.Substring(nf + 11, 1)) / (decimal)10);
                ch.longFade = int.Parse(line.Substring(nf + 12, 2));                    
                ch.Name = line.Substring(nf + 14, 22).TrimEnd(); 
            }                    
            return unit;                    
        }

        /// <summary>
        /// char.Parse throws unless the string is exactly one character. A digit '5' gives "1.05";
        /// codes from 64 upward give "2." plus code minus 64, so 'A' (65) gives "2.1"; any other
        /// character gives "1." plus code minus 48, so ':' gives "1.10".
        /// </summary>
        private static string readFirmware(string firmware)
        {
            char firm = char.Parse(firmware);

            if (char.IsNumber(firm)) return "1.0" + firm;
            else if (firm >= 64) return "2." + (firm - 64).ToString();
            else return "1." + (firm - 48).ToString();
        }

        /// <summary>
        /// The first two 36-character records are parsed as full dimmer channels; records 2 to 14
        /// use the same width but only their address and name are read. The first record starts at
        /// offset 17 when AllowsChangeButtonsChannel returns true and at 15 otherwise.
        /// </summary>
        private static UnitPEF150 loadPEF150Old(string line)
        {
            UnitPEF150 unit = new UnitPEF150();

            unit.Id = (line.Substring(0, 5));
            unit.Firmware = readFirmware(line.Substring(11, 1));    //1
            unit.Bank = int.Parse(line.Substring(12, 1));   //1
            unit.Filter = int.Parse(line.Substring(13, 1)) * 20; //1
            unit.LongPress = int.Parse(line.Substring(14, 1)) * 100; //1            

            int thirtyTenStart;
            if (unit.AllowsChangeButtonsChannel()) thirtyTenStart = 17; else thirtyTenStart = 15;

            int offset = 36;
            int dimmerLimit = 2;

            for (int i = 0, limit = dimmerLimit; (line.Length > i * offset + thirtyTenStart) && i < limit; i++)  //do line.Length umoznuje aj niekolko nenastavenych
            {
                int nf = i * offset + thirtyTenStart;
                DimmerChannel ch = unit.ChannelsDimmer[i];
                ch.ChannelNum = i;
                string adr = line.Substring(nf, 2);
                // '@' is read as '0', so "@5" gives address 5.
                adr = adr.Replace('@', '0');
                ch.Address = int.Parse(adr);
               

                int outputType = int.Parse(line.Substring(nf + 2, 1));
                // There is no default case here, so an unknown function digit leaves the channel's
                // current function, unlike loadDimmerOld.
                switch (outputType)
                {
                    case 0: ch.channelFunction = DimmerChannelFunction.NoAction; break;
                    case 1: ch.channelFunction = DimmerChannelFunction.Toggle; break;
                    case 2: ch.channelFunction = DimmerChannelFunction.SolidState; break;
                    case 3: ch.channelFunction = DimmerChannelFunction.Dimmer; break;
                    case 4: ch.channelFunction = DimmerChannelFunction.ThreeButton; break;
                    case 5: ch.channelFunction = DimmerChannelFunction.Fluorescent; break;
                }
                ch.minVal = int.Parse(line.Substring(nf + 3, 2));
                ch.interVal = int.Parse(line.Substring(nf + 5, 2));
                ch.maxVal = int.Parse(line.Substring(nf + 7, 2));
                ch.shortFade = (decimal)int.Parse(line.Substring(nf + 9, 2)) + ((decimal)int.Parse(line.Substring(nf + 11, 1)) / (decimal)10);
                ch.longFade = int.Parse(line.Substring(nf + 12, 2));
                ch.Name = line.Substring(nf + 14, 22).TrimEnd();
            }

            // Indexing continues from 2 with the same arithmetic, so channel 2 starts at 2*36 plus
            // the start offset.
            for (int i = dimmerLimit, limit = 15; (line.Length > i * offset + thirtyTenStart) && i < limit; i++)  //do line.Length umoznuje aj niekolko nenastavenych
            {
                int nf = i * offset + thirtyTenStart;
                // Slots 0 and 1 of unitPEF150Channel are not filled here, because those positions
                // were parsed as dimmer channels.
                UnitPEF150Channel ch = unit.unitPEF150Channel[i];
                ch.ChannelNum = i;
                int val;
                if (int.TryParse(line.Substring(nf, 2), out val)) //normal adress
                {
                    ch.Address = val;
                    ch.enabled = true;
                }
                else
                {
                    // A non-numeric address marks the channel disabled and maps '@', 'A', 'B' and
                    // 'C' to 0 to 3 character by character, so "A3" becomes 13; any other
                    // character makes int.Parse throw and the line fails.
                    ch.enabled = false;//disable channel in UnitPEF150a
                    string adr = line.Substring(nf, 2);
                    adr = adr.Replace('@', '0');//0
                    adr = adr.Replace('A', '1');
                    adr = adr.Replace('B', '2');
                    adr = adr.Replace('C', '3');
                    ch.Address = int.Parse(adr);
                }
                // Only address, enabled flag and name are read from these records; the characters
                // between them are skipped.
                ch.Name = line.Substring(nf + 14, 22).TrimEnd(); //+ trim, aby sa neukladali prvky o velkosti 22 znakov                 
            }
            return unit;
        }
        #endregion

        /// <summary>
        /// Returns false if the dialog is cancelled, with nothing changed. Once confirmed, Path and
        /// projectName keep the new values even when the write fails.
        /// </summary>
        public bool saveProjectAs()
        {
            //zobrazim si dialogove okno a ponukam zadat zaist a ulozim
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.OverwritePrompt = true;
                saveFileDialog.ValidateNames = true;
                saveFileDialog.FileName = projectName;
                saveFileDialog.DefaultExt = "pex";
                // Together with DefaultExt, this appends ".pex" when the typed name has no
                // extension.
                saveFileDialog.AddExtension = true;//otherwise second doty
                saveFileDialog.Filter = Resources.Default.projectFileTypePex + " |*.pex|" + Resources.Default.projectFileTypeAll + " |*.*";

                DialogResult result = saveFileDialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // projectCreated is reset on every confirmed Save As, so a copy saved under a
                    // new name counts as newly created.
                    projectCreated = DateTime.Now;
                    Path = saveFileDialog.FileName;
                    projectName = getName(Path);
                    // Cleared before calling saveProject so that call writes the file instead of
                    // calling back into this method.
                    projectNew = false;

                    if (this.saveProject())
                    {
                        this.projectNew = false;
                        return true;
                    }
                    else
                    {
                        // Restored after a failed write so that the next Save asks for a name
                        // again.
                        this.projectNew = true;
                        return false;
                    }
                }
                else return false;//ELSE v pripade ze sa nevykona save v povodnom projekte                
            }
        }

        public bool saveProject()
        {
            // A project without a file delegates to saveProjectAs, which calls back into this
            // method with projectNew false.
            if (projectNew)
            {
                if (!this.saveProjectAs())
                {
                    this.projectNew = true;
                    return false;
                }
                else return true;
            }
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                this.version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                projectModified = DateTime.Now;
                // File.CreateText truncates an existing file at Path before the serializer writes
                // to it.
                using (StreamWriter writer = File.CreateText(Path))
                {
                    // A fresh serializer with the same extra types is built on every save; the
                    // cached one is not used.
                    XmlSerializer xmlSerializer = new XmlSerializer(this.GetType(), serializableUnits());
                    xmlSerializer.Serialize(writer, this);
                    writer.Flush();
                    writer.Close();
                    // Cleared only after a write that completes, so close still prompts after a
                    // failed save.
                    projectChanged = false;
                    statusBar.addStatusMessage(PEX2.Resources.Default.ProjectSaved, statusMessageType.Success);
                    return true;
                }
            }
            catch (Exception e) when (e is InvalidOperationException || e is IOException || e is UnauthorizedAccessException)
            {
                ExceptionHandler.handleThis(e);
                statusBar.addStatusMessage(PEX2.Resources.Exceptions.ErrorWritingXml1, e.Message, statusMessageType.Error);
                return false;
            }
            finally
            {
                // Restores the cursor on success, on a caught failure and on any exception that
                // escapes.
                Cursor.Current = Cursors.Default;
            }
        }

        public void updateConnected(List<UnitAbstract> connectedUnits)
        {
            // RemoveAll on the next line changes the caller's list, so the caller's disconnected
            // entries are gone afterwards.
            if (connectedUnits == null) return; //nerobim ak neprisiel nil = null = nepodarilo sa scanovat
            connectedUnits.RemoveAll(u => u.Connected == false); //zo zoznamu odstranim odpojene jednotky            

            // An inactive project only has its units' Connected flags refreshed; the unit list
            // itself is not replaced.
            if (!projectActive) { updateConnectedArchive(connectedUnits);   return; }

            if (settings.useSynchronization) // if synchronization switched on
            {
                using (FormBusSynchronizer bus = new FormBusSynchronizer(connectedUnits, projectUnits, true))
                {
                    bus.ShowDialog();
                    // On OK the user's filtered selection replaces the unit list. Otherwise (Cancel)
                    // every pair takes the default direction (Cancel's own result, so a pair is
                    // written to the bus once) and every other unit is merged in.
                    if (bus.DialogResult == DialogResult.OK) this.projectUnits = bus.resultSet;//v tomto momente sa synchronizuje lebo je to prefiltrovane v BusSynchronize
                    else this.projectUnits = bus.resultSet ?? bus.getAllUnits(true); //synchronize all and add all new units
                }
            }
            else
            {
                // Without synchronization the synchronizer is created but never shown, and its
                // merged list replaces projectUnits directly.
                FormBusSynchronizer bus = new FormBusSynchronizer(connectedUnits, projectUnits, false);
                //synchronizuje podla BUS
                this.projectUnits = bus.getAllUnits(); //synchronize all and add all new units
                if (!string.IsNullOrEmpty(bus.getStatusInfo())) this.statusBar.addStatusMessage(bus.getStatusInfo(), statusMessageType.Success);
            }
        }

        /// <summary>
        /// Clears every Connected flag, then sets it on the first project unit whose Id matches a
        /// scanned unit; for example, scanned Ids {"00012"} mark only that unit. Scanned units
        /// missing from the project are not added.
        /// </summary>
        private void updateConnectedArchive(List<UnitAbstract> connectedUnits)
        {
            foreach (UnitAbstract item in projectUnits) item.Connected = false;
            foreach (UnitAbstract pU in connectedUnits)
                foreach (UnitAbstract item in projectUnits)
                    if (pU.Id == item.Id) { item.Connected = true; break; }
        }

        /// <summary>
        /// Is there unit with specified id in project?
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public UnitAbstract unitWithSameId(object id)
        {
            // Returns null for any non-string id and for strings that are not five characters
            // long; otherwise it returns the first unit with that Id, so duplicate Ids resolve to
            // the first one.
            if (typeof(string) != id.GetType()) return null; //ak to nie je string urobi error
            string strId = id.ToString();
            if (strId.Length != 5) return null;  //ak to nie je dlzka 5 urobi error

            return projectUnits.Find(u => u.Id == strId);
        }

        /// <summary>
        /// Sets the same flag on every unit and on the project, which keeps them consistent.
        /// </summary>
        public void setActive(bool active)
        {
            foreach (UnitAbstract item in this.projectUnits) { item.Active = active; }
            this.projectActive = active;
        }        
        public void setStatusBar(StatusBarLine statusBar)
        {
            this.statusBar = statusBar;
        }

        /// <summary>
        /// insert/replace unit in project if its new - creates a new unit
        /// </summary>
        public bool pasteUnit(selectTabDlg selectTab, UnitAbstract unitCopy)
        {
            // An existing unit with the same Id is reused even if its type differs from the
            // copy's; otherwise a new unit of the copy's type is created with the copy's Id and
            // added.
            UnitAbstract unit = unitWithSameId(unitCopy.Id);
            bool newUnit = false;                        
            if (unit == null) //nenasiel sa ziaden unit tento unit musim vytvorit a pridat previet properties
            {
                unit = createUnitOfType(unitCopy.UnitType);
                projectUnits.Add(unit);
                unit.Active = true; 
                unit.Connected = false; //nikdy nechaj vznikut connected elementu
                unit.Id = unitCopy.Id; 
                unit.Firmware = UnitAbstract.NewestFirmware;
                unit.NewUnit = true; 
                newUnit = true;
            }

            // Runs for both new and existing units, after Id, Firmware and flags have been set on
            // new ones.
            unit.copyTo(unitCopy); //jednodoucho skopiruj jednoduho rodica je ISE od parameteru paste

            projectChanged = true;
            // The delegate receives the target unit so the caller can open its tab.
            selectTab.Invoke(unit);  //show tab for adding channels

            // True only when a new unit was created.
            return newUnit;
        }

        public void addNewUnit(selectTabDlg selectTab)
        {
            UnitTypeEnum selectedType;
            using (FormSelectUnitType unitType = new FormSelectUnitType())
            {
                // Returns without changing the project unless the type dialog ends with OK.
                if (unitType.ShowDialog() != DialogResult.OK) return;
                selectedType = unitType.selectedUnit;
            }
            addUnitOfType(selectTab, selectedType);
        }

        public void addUnitOfType(selectTabDlg selectTab, UnitTypeEnum type)
        {
            UnitAbstract unit = createUnitOfType(type);
            unit.Active = true;
            unit.Connected = false; //nikdy nechaj vznikut connected elementu
            // Every unit added here gets Id "00000", so several can share it, and unitWithSameId
            // then returns the first of them.
            unit.Id = "00000";
            unit.Firmware = UnitAbstract.NewestFirmware;
            unit.NewUnit = true;

            projectUnits.Add(unit);
            projectChanged = true;
            selectTab.Invoke(unit);   //show tab for adding channels
        }

        public void deleteUnit(UnitAbstract unit, reloadTreeListDlg reloadTreeList)
        {
            // Connected units are refused with a status message, before any confirmation dialog.
            if (unit.Connected) { statusBar.addStatusMessage("Cannot delete connected unit", statusMessageType.Error); return; }

            if (System.Windows.Forms.MessageBox.Show(String.Format(Resources.Default.DeleteUnitConfirmation2, unit.UnitType.ToString(), unit.Label), Resources.Default.Confirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) != System.Windows.Forms.DialogResult.Yes) // If 'No', do something here.
            {
                return; //skoncim ak niesom si isty
            }
            // reloadTreeList is called only after a unit has actually been removed.
            projectUnits.Remove(unit);
            reloadTreeList();
        }

        internal bool close()
        {
            // Returns true when the project may close; an unchanged project closes without a
            // prompt.
            if (!projectChanged) return true;
            else
            {
                var result = MessageBox.Show(Resources.Default.ProjectModifiedSaveChanges, Resources.Default.ProjectClosing, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                // When saving fails or the Save As dialog is cancelled, the project stays open.
                if (result == System.Windows.Forms.DialogResult.Yes) { return this.saveProject(); }
                else if (result == System.Windows.Forms.DialogResult.No) { /* do not save */ }
                else { return false; }
            }
            //finaly see if we wanted to quit after all
            return true;
        }
        

    }
}
