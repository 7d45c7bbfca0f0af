using MisaVia;
using MisaVia.Detector;
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MD2400v3.Properties;
using MD2400v3.Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using static MisaVia.Delegates;
using Protocol = MisaVia.Protocol;

namespace MD2400v3
{
    /// <summary>
    /// Program-wide state: panel link, current parameters, settings, language, licence and the
    /// catalogues (detector types, behaviours, control flags) the windows read.
    /// </summary>
    public class PcConfig : Singleton<PcConfig>
    {
        #region Variables
        private static readonly ResourceManager mStrings = new ResourceManager("MD2400v3.Properties.Strings", typeof(PcConfig).Assembly);
        private bool mConnected;
        private string mSerialNumber;
        private bool mSerialNumberError;
        private string mParameterFile;
        private CultureInfo mCulture;

        public event VoidGeneric LanguageChanged;
        public event VoidGeneric<bool> CentralConnected;
        public event VoidGeneric<bool> DirtyChanged;
        public event VoidGeneric<string> FileChanged;
        public event VoidGeneric<bool> SerialNumberErrorChanged;
        public event VoidGeneric<Protocol.TechnicianModeV3, int> TechnicianChanged;
        #endregion

        #region Getter/Setter
        public SerialProtocol Serial { get; private set; }
        public byte CentralSelected { get; set; }
        public Parameters Parameters { get; private set; }
        /// <summary>
        /// The copy last exchanged with the panel (upload or download); null when none.
        /// </summary>
        public Parameters ParametersDownload { get; set; }
        public string ParameterFile => mParameterFile;

        public List<DetectorType> Detectors { get; private set; }
        public List<NameValue<Protocol.DetectorBehaviourV3>> Behaviour { get; private set; }
        public List<ControlFlag> ControlFlags { get; private set; }
        public Dictionary<PeripheryType, List<AskPeripheryVersion>> Versions { get; private set; }
        public List<ConfigLanguage> ConfigLanguages { get; private set; }
        public ConfigLanguage Language { get; private set; }

        /// <summary>
        /// Raises CentralConnected on a change only.
        /// </summary>
        public bool Connected
        {
            get => mConnected;
            set
            {
                if (mConnected != value)
                {
                    mConnected = value;
                    CentralConnected?.Invoke(this, value);
                }
            }
        }
        public string CentralConnectedText { get; set; }
        public double ConnectedVersion { get; set; }
        public byte ConnectedNumber { get; set; }
        public bool HeartBeat { get; set; }
        public bool FTDIProgrammed { get; set; }
        public bool PrinterEnabled { get; set; }
        public bool PrinterFunction { get; set; }
        public byte EncryptionData { get; private set; }
        public Protocol.TechnicianModeV3 TechnicianMode { get; private set; }
        public int TechnicianCount { get; private set; }

        /// <summary>
        /// Setting the panel's serial number checks it against the licence limit: a new serial is
        /// taken into LimitSerials while places are left, else SerialNumberError is raised.
        /// </summary>
        public string SerialNumber
        {
            get => mSerialNumber;
            set
            {
                mSerialNumber = value;
                bool error = false;
                if (Limit && !string.IsNullOrEmpty(value) && value != Constants.LICENSE_SERIAL_DEMO && !LimitSerials.Contains(value))
                {
                    if (LimitSerials.Count < LimitSerialsCount)
                    {
                        LimitSerials.Add(value);
                        Save("limitSerials", string.Join(";", LimitSerials));
                    }
                    else
                        error = true;
                }
                if (error != mSerialNumberError)
                {
                    mSerialNumberError = error;
                    SerialNumberErrorChanged?.Invoke(this, error);
                }
            }
        }
        public bool SerialNumberError => mSerialNumberError;

        public string Comport => Settings.Default["comport"].ToString();
        public int Scaling { get => (int)Settings.Default["scaling"]; set => Save("scaling", value); }
        public double ScalingFactor => Scaling / 100.0;
        public bool StandardFileFormat { get => (bool)Settings.Default["standardFileFormat"]; set => Save("standardFileFormat", value); }
        public bool ExportJson { get => (bool)Settings.Default["exportJson"]; set => Save("exportJson", value); }
        public bool Legacy { get => (bool)Settings.Default["legacy"]; set => Save("legacy", value); }
        public bool Soteria { get => (bool)Settings.Default["soteria"]; set => Save("soteria", value); }
        public DateTime LastUsed { get => (DateTime)Settings.Default["lastUsed"]; set => Save("lastUsed", value); }
        public DateTime LastUsedExtendedLicense { get => (DateTime)Settings.Default["lastUsedExtendedLicense"]; set => Save("lastUsedExtendedLicense", value); }
        public bool LastUsedExtendedLicenseNotSet => LastUsedExtendedLicense == DateTime.MinValue;
        public DateTime LicenseDate { get => (DateTime)Settings.Default["licenseDate"]; set => Save("licenseDate", value); }

        public LicenseData DataLicense { get; private set; }
        public bool ApplicationEnabled { get; private set; }
        public bool Developer { get; private set; }
        public bool Admin { get; private set; }
        public bool Production { get; private set; }
        public bool Beta { get; private set; }
        public bool LicenseTypeInstaller { get; private set; }
        public bool LicenseTypeMaintenance { get; private set; }
        public bool LicenseTypeEndCustomer { get; private set; }
        /// <summary>
        /// True when the licence allows only LimitSerialsCount panels (the serials in LimitSerials).
        /// </summary>
        public bool Limit { get; private set; }
        public int LimitSerialsCount { get; private set; }
        public List<string> LimitSerials { get; private set; }
        #endregion

        #region Functions
        protected override void Initialise()
        {
            Serial = new SerialProtocol(SynchronizationContext.Current, CheckPacket, 0xE0, 0xE1, false);
            CentralSelected = Constants.LOCAL_CENTRAL;
            Parameters = new Parameters();
            mParameterFile = string.Empty;
            mSerialNumber = string.Empty;
            HeartBeat = true;
            LimitSerials = new List<string>(Settings.Default["limitSerials"].ToString().Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
            Detectors = typeof(DetectorType).Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(DetectorType)) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                .Select(t => (DetectorType)Activator.CreateInstance(t)).OrderBy(d => d.TypeCode).ToList();
            // One entry per DetectorBehaviourV3 member, keyed behaviour_<member> without the common prefix.
            Behaviour = Enum.GetValues(typeof(Protocol.DetectorBehaviourV3)).Cast<Protocol.DetectorBehaviourV3>()
                .Select(b => new NameValue<Protocol.DetectorBehaviourV3>(b, "behaviour_" + b.ToString().Replace("DETECTOR_BEHAVIOUR_", "").ToLowerInvariant(), true, true)).ToList();
            // One flag per ControlFlagValueV3 bit (0x00-0x17); the bit number is the index.
            ControlFlagGroup G = ControlFlagGroup.GENERAL, D = ControlFlagGroup.DETECTOR, R = ControlFlagGroup.GROUP, V = ControlFlagGroup.VARIA;
            var flags = new (string, ControlFlagGroup, bool)[] { ("general_alarm", G, false), ("general_error", G, false), ("power_supply_error", G, false), ("token_error", G, false), ("reset_pulse", G, false), ("service_test", G, false),
                ("alarm_1", D, false), ("alarm_2", D, false), ("pre_alarm", D, false), ("fault", D, false), ("detector_dependant_been_ack", D, true), ("detector_dependant_is_ack", D, true),
                ("group_dependant_been_ack", R, true), ("group_dependant_is_ack", R, true), ("warning", D, false), ("evac_reset", R, false), ("evac_silence", R, false), ("evac_sirenes", R, false),
                ("detector_test", D, false), ("rwa", D, false), ("token_group_been_ack", R, true), ("token_group_is_ack", R, true), ("silence", V, false), ("evacuation_panel", V, false) };
            ControlFlags = flags.Select((f, i) => new ControlFlag(i, $"flag_{f.Item1}", $"flag_{f.Item1}_tt", f.Item2, f.Item3)).ToList();
            // No firmware versions are known yet: every version read reports UNKNOWN.
            Versions = Enum.GetValues(typeof(PeripheryType)).Cast<PeripheryType>().ToDictionary(t => t, t => new List<AskPeripheryVersion>());
            ConfigLanguages = new List<ConfigLanguage>
            {
                new ConfigLanguage((int)LanguagePcConfig.English, "English", "en"),
                new ConfigLanguage((int)LanguagePcConfig.French, "Français", "fr"),
                new ConfigLanguage((int)LanguagePcConfig.Dutch, "Nederlands", "nl"),
            };
            SetLanguage(ConfigLanguages.FirstOrDefault(l => l.Culture == (int)Settings.Default["language"]) ?? ConfigLanguages[0]);
        }

        /// <summary>
        /// Accepts a reply whose code is one the sent request lists.
        /// </summary>
        private bool CheckPacket(List<byte> packet, Protocol.SendValue buffervalue)
        {
            return buffervalue.ReplyCodes.Contains(new Protocol.IoPacket(packet).Code);
        }

        private void Save(string key, object value)
        {
            Settings.Default[key] = value;
            Settings.Default.Save();
        }

        /// <summary>
        /// Text of a language key in the current language.
        /// </summary>
        public string GetString(string key)
        {
            return mStrings.GetString(key, mCulture);
        }

        /// <summary>
        /// Switches strings and thread culture (detector names follow it), stores the choice and
        /// raises LanguageChanged.
        /// </summary>
        public void SetLanguage(ConfigLanguage language)
        {
            Language = language;
            mCulture = new CultureInfo(language.Culture);
            Thread.CurrentThread.CurrentCulture = mCulture;
            Thread.CurrentThread.CurrentUICulture = mCulture;
            Save("language", language.Culture);
            LanguageChanged?.Invoke(this);
        }

        /// <summary>
        /// Image file of src/Resources, loaded when asked.
        /// </summary>
        public ImageSource GetImage(string name)
        {
            return new BitmapImage(new Uri($"pack://application:,,,/MD2400v3;component/src/Resources/{name}"));
        }

        /// <summary>
        /// Icon file of src/Resources, its largest frame.
        /// </summary>
        public ImageSource GetIcon(string name)
        {
            BitmapDecoder decoder = BitmapDecoder.Create(new Uri($"pack://application:,,,/MD2400v3;component/src/Resources/{name}"), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            BitmapFrame largest = decoder.Frames[0];
            foreach (BitmapFrame frame in decoder.Frames)
            {
                if (frame.PixelWidth > largest.PixelWidth)
                    largest = frame;
            }
            return largest;
        }

        /// <summary>
        /// Takes a new configuration (download, wizard, file): sets its dirty flag and file name.
        /// Unless keepDownload, ParametersDownload becomes a copy of it when it was just received
        /// from the panel (a download names no file), else none: an opened file is uploaded whole.
        /// </summary>
        public void SetParameters(Parameters parameters, string fileName, bool dirty, bool keepDownload)
        {
            Parameters = parameters;
            Parameters.Dirty = dirty;
            if (!keepDownload)
                ParametersDownload = parameters.FromCentral && string.IsNullOrEmpty(fileName) ? ObjectUtilities.CloneObject(parameters) : null;
            mParameterFile = fileName;
            FileChanged?.Invoke(this, fileName);
            DirtyChanged?.Invoke(this, dirty);
        }

        /// <summary>
        /// Takes the configuration edited by a window and reports its dirty state.
        /// </summary>
        public void SetParametersConfigure(Parameters parameters)
        {
            Parameters = parameters;
            DirtyChanged?.Invoke(this, parameters.Dirty);
        }

        /// <summary>
        /// Raises TechnicianChanged when mode or count differ from the last reply.
        /// </summary>
        public void SetTechnicianMode(Protocol.TechnicianModeV3 mode, int count)
        {
            if (mode != TechnicianMode || count != TechnicianCount)
            {
                TechnicianMode = mode;
                TechnicianCount = count;
                TechnicianChanged?.Invoke(this, mode, count);
            }
        }

        /// <summary>
        /// The frame key: the XOR of all characters of the panel's name and version.
        /// </summary>
        public void SetEncryptionData(string name, string version)
        {
            EncryptionData = (byte)(name + version).Aggregate(0, (k, c) => k ^ c);
        }

        /// <summary>
        /// Catalogue types of a scanned code: same ApolloFullCode, or with full false the same
        /// ApolloCode in any protocol. An unknown code gives an Other type of that code. Each type
        /// is a copy of the catalogue's, so its NVM belongs to the caller.
        /// </summary>
        public List<DetectorType> GetDetectorType(int code, bool full = true)
        {
            List<DetectorType> types = Detectors.FindAll(d => full ? d.ApolloFullCode == (code & 0xFFFF) : d.ApolloCode == (code & 0x1FFF)).Select(d => ObjectUtilities.CloneObject(d)).ToList();
            if (types.Count == 0)
                types.Add(new Other(code));
            return types;
        }

        /// <summary>
        /// A new periphery of the class that has this protocol group and address (the class with
        /// the lowest number when ranges share a group), or null.
        /// </summary>
        public Periphery GetPeriphery(byte group, byte address)
        {
            var makers = new List<Func<int, Periphery>> { n => new LCD(n), n => new LegacyControlPanel(n), n => new LegacyLCD(n), n => new LegacyRepeatPanel(n), n => new LegacyEAM(n),
                n => new Printer(n), n => new Relay(n), n => new Supply(n), n => new Redundancy(), n => new RedundancyToken(), n => new ESPA() };
            Periphery found = null;
            int number = int.MaxValue;
            foreach (Func<int, Periphery> make in makers)
            {
                int n = Math.Max(1, address - make(0).Address);
                Periphery p = make(n);
                if (p.Group == group && p.Address == address && n < number)
                {
                    found = p;
                    number = n;
                }
            }
            return found;
        }

        /// <summary>
        /// Suggested file name: date, name and (if asked) the panel's serial number, with the
        /// extension (given without dot) in the folder.
        /// </summary>
        public string GetDefaultFileName(string folder, string name, bool serialNumber, string extension)
        {
            string file = $"{DateTime.Now:yyyyMMdd_HHmm} {name}{(serialNumber && !string.IsNullOrEmpty(Parameters.General.SerialNumber) ? $" {Parameters.General.SerialNumber}" : string.Empty)}{(string.IsNullOrEmpty(extension) ? string.Empty : $".{extension}")}";
            return Path.Combine(folder, string.Concat(file.Split(Path.GetInvalidFileNameChars())));
        }

        /// <summary>
        /// Prints every element as one page.
        /// </summary>
        public void PrintDocument(string title, List<UIElement> pages)
        {
            PrintDialog dialog = new PrintDialog();
            if (dialog.ShowDialog() == true)
            {
                FixedDocument document = new FixedDocument();
                foreach (UIElement element in pages)
                {
                    FixedPage page = new FixedPage { Width = dialog.PrintableAreaWidth, Height = dialog.PrintableAreaHeight };
                    page.Children.Add(element);
                    PageContent content = new PageContent();
                    ((IAddChild)content).AddChild(page);
                    document.Pages.Add(content);
                }
                dialog.PrintDocument(document.DocumentPaginator, title);
            }
        }

        /// <summary>
        /// Reads the licence file and sets the rights. The application runs with a valid licence,
        /// or for LICENSE_EXTRA_DAYS after it expired or was found corrupt.
        /// </summary>
        public void CheckLicenseGui()
        {
            DataLicense = License.ReadLicense(Constants.LICENSE_FILE_PATH, Constants.LICENSE_APPLICATION);
            List<string> rights = DataLicense.Rights.Select(r => r.Trim().ToLowerInvariant()).ToList();
            bool grace = (DataLicense.Status == LicenseData.LicenseStatus.EXPIRED || DataLicense.Status == LicenseData.LicenseStatus.CHEATING)
                && !LastUsedExtendedLicenseNotSet && LastUsedExtendedLicense.AddDays(Constants.LICENSE_EXTRA_DAYS) > DateTime.Now;
            ApplicationEnabled = DataLicense.Status == LicenseData.LicenseStatus.OK || grace;
            Developer = rights.Contains("developer");
            Admin = rights.Contains("admin");
            Production = rights.Contains("production");
            Beta = rights.Contains("beta");
            LicenseTypeInstaller = rights.Contains("installer");
            LicenseTypeMaintenance = rights.Contains("maintenance");
            LicenseTypeEndCustomer = rights.Contains("end_customer");
            // A number among the rights limits the panels the licence may be used with.
            string limit = rights.FirstOrDefault(r => int.TryParse(r, out _));
            Limit = limit != null;
            LimitSerialsCount = Limit ? int.Parse(limit) : 0;
            LanguageChanged?.Invoke(this);
        }
        #endregion
    }
}
