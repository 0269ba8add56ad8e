namespace PEX2.Resources {
    /// <summary>
    ///   Třída prostředků se silnými typy pro vyhledávání lokalizovaných řetězců atd.
    /// </summary>
    // Tato třída byla automaticky vygenerována třídou StronglyTypedResourceBuilder.
    // pomocí nástroje, například ResGen nebo Visual Studio.
    // Chcete-li přidat nebo odebrat člena, upravte soubor .ResX a znovu spusťte ResGen
    // s parametry /str nebo znovu sestavte projekt VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class formSettings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal formSettings() {
        }
        
        /// <summary>
        ///   Vrátí třídu ResourceManager použitou touto třídou.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PEX2.Resources.formSettings", typeof(formSettings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Přepíše vlastnost CurrentUICulture aktuálního vlákna u všech
        ///   prohledávání prostředků pomocí této třídy se silným typem.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Odkazuje na lokalizovaný řetězec podobný Cancel.
        /// </summary>
        internal static string formSettingsCancel {
            get {
                return ResourceManager.GetString("formSettingsCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Odkazuje na lokalizovaný řetězec podobný Enable parity check.
        /// </summary>
        internal static string formSettingsCommunicationCheckBoxParityCheck {
            get {
                return ResourceManager.GetString("formSettingsCommunicationCheckBoxParityCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Odkazuje na lokalizovaný řetězec podobný even.
        /// </summary>
        internal static string formSettingsCommunicationComboBoxParityEven {
            get {
                return ResourceManager.GetString("formSettingsCommunicationComboBoxParityEven", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Odkazuje na lokalizovaný řetězec podobný odd.
        /// </summary>
        internal static string formSettingsCommunicationComboBoxParityOdd {
            get {
                return ResourceManager.GetString("formSettingsCommunicationComboBoxParityOdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Odkazuje na lokalizovaný řetězec podobný Baud rate:.
        /// </summary>
        internal static string formSettingsCommunicationLabelBaudRate {
            get {
                return ResourceManager.GetString("formSettingsCommunicationLabelBaudRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Odkazuje na lokalizovaný řetězec podobný Data bits:.
        /// </summary>
        internal static string formSettingsCommunicationLabelDataBits {
            get {
                return ResourceManager.GetString("formSettingsCommunicationLabelDataBits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Odkazuje na lokalizovaný řetězec podobný Parity:.
        /// </summary>
        internal static string formSettingsCommunicationLabelParity {
            get {
                return ResourceManager.GetString("formSettingsCommunicationLabelParity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Odkazuje na lokalizovaný řetězec podobný Parity check:.
        /// </summary>
        internal static string formSettingsCommunicationLabelParityCheck {
            get {
                return ResourceManager.GetString("formSettingsCommunicationLabelParityCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Odkazuje na lokalizovaný řetězec podobný Selected port:.
        /// </summary>
        internal static string formSettingsCommunicationLabelSelectedPort {
            get {
                return ResourceManager.GetString("formSettingsCommunicationLabelSelectedPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Odkazuje na lokalizovaný řetězec podobný PEX Protocol:.
        /// </summary>
        internal static string formSettingsCommunicationLabelSelectedProtocol {
            get {
                return ResourceManager.GetString("formSettingsCommunicationLabelSelectedProtocol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Odkazuje na lokalizovaný řetězec podobný Stop bits:.
        /// </summary>
        internal static string formSettingsCommunicationLabelStopBits {
            get {
                return ResourceManager.GetString("formSettingsCommunicationLabelStopBits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Odkazuje na lokalizovaný řetězec podobný Language:.
        /// </summary>
        internal static string formSettingsGeneralLabelLanguage {
            get {
                return ResourceManager.GetString("formSettingsGeneralLabelLanguage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Odkazuje na lokalizovaný řetězec podobný Česky.
        /// </summary>
        internal static string formSettingsGeneralLanguageCzech {
            get {
                return ResourceManager.GetString("formSettingsGeneralLanguageCzech", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Odkazuje na lokalizovaný řetězec podobný English.
        /// </summary>
        internal static string formSettingsGeneralLanguageEnglish {
            get {
                return ResourceManager.GetString("formSettingsGeneralLanguageEnglish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Odkazuje na lokalizovaný řetězec podobný česky.
        /// </summary>
        internal static string formSettingsGeneralLanguageRadioButtonCzech {
            get {
                return ResourceManager.GetString("formSettingsGeneralLanguageRadioButtonCzech", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Odkazuje na lokalizovaný řetězec podobný english.
        /// </summary>
        internal static string formSettingsGeneralLanguageRadioButtonEnglish {
            get {
                return ResourceManager.GetString("formSettingsGeneralLanguageRadioButtonEnglish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Odkazuje na lokalizovaný řetězec podobný german.
        /// </summary>
        internal static string formSettingsGeneralLanguageRadioButtonGerman {
            get {
                return ResourceManager.GetString("formSettingsGeneralLanguageRadioButtonGerman", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Odkazuje na lokalizovaný řetězec podobný Settings.
        /// </summary>
        internal static string formSettingsName {
            get {
                return ResourceManager.GetString("formSettingsName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Odkazuje na lokalizovaný řetězec podobný Save.
        /// </summary>
        internal static string formSettingsSaveSettings {
            get {
                return ResourceManager.GetString("formSettingsSaveSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Odkazuje na lokalizovaný řetězec podobný Communication.
        /// </summary>
        internal static string formSettingsTabPageCommunication {
            get {
                return ResourceManager.GetString("formSettingsTabPageCommunication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Odkazuje na lokalizovaný řetězec podobný General.
        /// </summary>
        internal static string formSettingsTabPageGeneral {
            get {
                return ResourceManager.GetString("formSettingsTabPageGeneral", resourceCulture);
            }
        }
    }
}
