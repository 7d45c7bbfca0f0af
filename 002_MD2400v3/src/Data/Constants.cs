/*
 * Gathers the program's fixed settings: version parts, serial baud rates and heartbeat periods for
 * each device type, license file paths and application names, CSV name tags, print sizes, bulk
 * sizes and per-send counts, string buffer lengths, table limits, file extensions, and the shared
 * WPF colors and brushes. The const members are inlined at compile time into every place that
 * reads them, so an assembly using them must be rebuilt to pick up a change. The static readonly
 * colors, the brushes and the ScaleTransform are built once, in declaration order, when the class
 * is first initialized, and all readers share them.
 */
using System;
using System.Windows.Media;

namespace MD2400v3.Data
{
    public static class Constants
    {
        /// <summary>
        /// Read in order, the three parts come to 3, 3 and 0.
        /// </summary>
        public const int MAIN_VERSION = 3;
        public const int SUB_VERSION = 3;
        public const int EXTRA_SUB_VERSION = 0;

        //Versión Beta para indicar a que Beta pertenece la versión
        public const string BETA_VERSION = "";

        /// <summary>
        /// Each device type has its own rate: 1000000 here, 115200 for UI and cloud, 9600 for
        /// Renbelia.
        /// </summary>
        public const int BAUDRATE = 1000000;
        /// <summary>
        /// Each rate pairs with a heartbeat period in seconds: this 1000000 rate with 3, UI 115200
        /// with 2, Renbelia 9600 with 3 and cloud 115200 with 2.
        /// </summary>
        public const int HARTBEAT_TIMER = 3; // en segundos
        public const int LICENSE_EXTRA_DAYS = 5;

    

        #region SYSTEM

        public const string LICENSE_KEY = "LICENSE_KEY_PLACEHOLDER";
        #endregion
        #region - CONFIG DOWNLOADER CONSTANTS -

        public const int UI_BAUDRATE = 115200;
        public const int UI_HARTBEAT_TIMER = 2; // en segundos

        /// <summary>
        /// This extension and CLOUD_FileExtension and FILE_EXTENSION carry no leading dot, so one
        /// has to be added when a file name or dialog filter is built from them.
        /// </summary>
        public const String UI_FileExtension = "eam";
        /// <summary>
        /// The verbatim string keeps the backslash literal, and the path points at the root of
        /// drive C.
        /// </summary>
        public const String UI_LICENSE_FILE_PATH = @"C:\license_uiconfig.lic";
        public const String UI_LICENSE_APPLICATION = "UI_CONFIG";

        #endregion

        #region - RENBELIA CONSTANTS -

        public const int RENBELIA_BAUDRATE = 9600;
        public const int RENBELIA_HARTBEAT_TIMER = 3; // en segundos

        #endregion

        #region - CLOUD CONSTANTS -

        public const int CLOUD_BAUDRATE = 115200;
        public const int CLOUD_HARTBEAT_TIMER = 2; // en seg

        public const String CLOUD_FileExtension = "ltconnect";

        public const int CLOUD_ADDRESS = 1;

        #endregion

        #region -- MD2400 CONSTANTS --

        #region SYSTEM

        /// <summary>
        /// Fichero de licencia. 
        /// ! NO SE DEBE cambiar !, en caso de cambiar se debe de informar a los programadores
        /// </summary>
        public const String LICENSE_FILE_PATH = @"C:\license_md2400v3.lic";

        /// <summary>
        /// aplicación del programa. 
        /// ! NO SE DEBE cambiar !, en caso de cambiar se debe de informar a los programadores
        /// </summary>
        public const String LICENSE_APPLICATION = "MD2400V3";
        public const String LICENSE_SERIAL_DEMO = "DEMO";
        #endregion


        public const int MAX_INT = -1;
        /// <summary>
        /// 255 is the largest value a byte can hold, the same number as AUTOADDRESSING_ADDRESS.
        /// </summary>
        public const int MAX_CHAR = 255;

        public const int RECONNECT_COUNT = 5;

        #region CSV Constants 

        /// <summary>
        /// "D" for detectors is a prefix of "DP" for levels, so a prefix test for "D" also matches
        /// level names, and only a whole-string comparison tells them apart.
        /// </summary>
        public const String CSV_CENTRAL_NAME = "C";
        public const String CSV_PROJECT_NAME = "P";
        public const String CSV_LEVEL_NAME = "DP";
        public const String CSV_RELAY_NAME = "R";
        public const String CSV_DETECTOR_NAME = "D";
        public const String CSV_GROUP_NAME = "G";
        public const String CSV_ZONE_NAME = "Z";

        #endregion

        #region Printing Constants

        public const double PRINT_HEIGHT = 890;
        public const double PRINT_HEIGHT_LANDSCAPE = 550;
        public const double PRINT_DOCU_SCALING = 0.7;
        public const int PRINT_MAX_CHARS = 70;

        #endregion

        #region COMUNICATION

        public const int MAX_PACKET_SIZE = 950;
        #endregion

        #region struct sizes

        // esto da igual lo convierte a byte
        public const byte LOCAL_CENTRAL = 32;

        /// <summary>
        /// Each MAX_SEND value in this region is below the max in its inline comment (3 of 15, 15
        /// of 50, 6 of 22), while DETECTOR_NVM_MAX_SEND sits at its stated max of 110.
        /// </summary>
        public const int PERIPHERY_BULK_SIZE = 257;
        public const int PERIPHERY_MAX_SEND = 3; //max=15

        public const int ZONE_BULK_SIZE = 35;

        public const int GROUP_BULK_SIZE = 119;
        public const int GROUP_MAX_SEND = 8;

        public const int DETECTORLEVEL_BULK_SIZE = 46;//23*2;

        public const int CONTROLLINE_BULK_SIZE = 61; //15*4 + 1;
        public const int CONTROLLINE_MAX_SEND = 15;//max=50


        public const int DETECTOR_BULK_SIZE = 55; //13*4+3;
        public const int DETECTOR_MAX_SEND = 6; //max=22

        public const int DETECTOR_NVM_BULK_SIZE = 8;
        public const int DETECTOR_NVM_MAX_SEND = 110; //max = 110

        public const int LOG_BULK_SIZE = 144;

        public const int ESPA_MESSAGE_BULK_SIZE = 35;
        /// <summary>
        /// This equals CENTRAL_MAX_ESPA_MESSAGES, both being 24.
        /// </summary>
        public const int ESPA_MESSAGE_MAX_SEND = 24;

        #endregion

        #region OlDTIDUINO

        public const byte OLD_CONTROL_PANEL_OFFSET_ADDRESS = 0;
        public const byte OLD_REPEAT_PANEL_OFFSET_ADDRESS = 32;
        public const byte OLD_LCD_PANEL_OFFSET_ADDRES = 16;
        public const byte OLD_EAM_OFFSET_ADDRESS = 48;

        #endregion

        #region STRING LENGTH 

        public const int USER_NAME_LENGTH = 20; // 19chars + \0 
        public const int USER_CODE_LENGTH = 6; // 5chars + \0
        public const int PROJECT_NAME_LENGTH = 32;// 31 + \0
        public const int CENTRAL_NAME_LENGTH = 20; // 19chars + \0
        public const int GROUP_NAME_LENGTH = 20; // 19chars + 
        /// <summary>
        /// Evaluates to 27 at compile time, while LEVEL_NAME_LENGTH comes to 32 and
        /// DETECTOR_NAME_LENGTH to 28.
        /// </summary>
        public const int ZONE_NAME_LENGTH = 20 + 7;
        public const int LEVEL_NAME_LENGTH = 20 + 1 + 11; // 20 + \0 + 11 contractor
        public const int DETECTOR_NAME_LENGTH = 20 + 8; // 20 + 1 position at left + 7 position at right
        public const int PANEL_NAME_LENGTH = 20; // 19 + \0
        public const int SERIAL_NUMER_LENGTH = 20; // 19 + \0
        #endregion

        #region TABLE DEFINITION 

        public const int MAX_USERS = 10;
        public const int DETECTOR_MAX_GROUPBEHAVIOUR = 16;
        public const int TEMP_OUT_SERVICE_RESOLUTION = 5;

        public const int CONTROL_LINE_VALUES = 16;

        /// LIMITS

        public const int CENTRAL_MAX_LCD = 32;
        public const int CENTRAL_MAX_ZONES = 16;
        /// <summary>
        /// Current and legacy limits sit side by side: 1000 against 64 groups here, and 256 against
        /// 126 detectors below, where the legacy detector count matches
        /// CENTRAL_MAX_DETECTOR_ADDRESS_OLD.
        /// </summary>
        public const int CENTRAL_MAX_GROUPS = 1000; //64 retrocompatibilidad;
        public const int CENTRAL_MAX_GROUPS_LEGACY = 64;
        public const int CENTRAL_MAX_RWA_PROXY_GROUPS = 8;
        public const int CENTRAL_MAX_GROUPS_SUPRESSED_PERIPHERY = 32;
        public const int CENTRAL_MAX_TOKEN_GROUPS = 50;
        public const int CENTRAL_MAX_DETECTOR_LEVELS = 20;
        public const int CENTRAL_MAX_RELAY = 15;

        public const int CENTRAL_MAX_PRINTER = 8;
        public const int CENTRAL_MAX_SUPPLY_CHECK = 8;
        public const int CENTRAL_MAX_EAM = 8;
        public const int CENTRAL_MAX_DETECTORS = 256;
        public const int CENTRAL_MAX_DETECTORS_LEGACY = 126;
        public const int CENTRAL_MAX_MODULES = 2048;
        /// <summary>
        /// This and CENTRAL_SOUNDER_OFFSET_ADDRESS are both 1024, half of CENTRAL_MAX_MODULES
        /// (2048).
        /// </summary>
        public const int CENTRAL_APOLLO_SOUNDER_OFFSET = 1024;
        /// <summary>
        /// The new address ceiling, 254, is one below AUTOADDRESSING_ADDRESS (255).
        /// </summary>
        public const int CENTRAL_MAX_DETECTOR_ADDRESS_NEW = 254;
        public const int CENTRAL_ADDRESS_SIRENEGROUP_START = 112;
        public const int CENTRAL_MAX_DETECTOR_ADDRESS_OLD = 126;

        public const int CENTRAL_MAX_CONTROL_LINES = 4096;
        public const int CENTRAL_MAX_DETECTOR_NVM = 40960;

        public const int CENTRAL_MAX_PANEL_EVACUATION_GROUPS = 64;
        public const int CENTRAL_MAX_ESPA_MESSAGES = 24;
        public const int CENTRAL_MAX_TEMP_OUT_SERVICE = 20;

        public const int CENTRAL_MAX_PERIPHERY = 64;

        public const int CENTRAL_DEFAULT_EVACUATION_INTERVENTION = 5;

        public const int CENTRAL_SOUNDER_OFFSET_ADDRESS = 1024;

        public const int AUTOADDRESSING_ADDRESS = 255; //0xFF
        public const int AUTOADDRESSING_NVM_PAGE = 0;
        public const int AUTOADDRESSING_NVM_POSITION = 15;

        public const int MAX_CENTRALS_TOKEN = 32;
        public const int MAX_TOKEN_CONTROL_BUFFER = 25;

        public const int CONTROL_MIN_TIMER = 1;
        public const int CONTROL_MAX_TIMER = 30;
        public const int CONTROL_SEC_INTERVAL = 5;

        public const int ESPA_LENGTH_ANNOUNCE = 15;
        public const int ESPA_LENGTH_CALL_NUMBER = 15;
        #endregion

        #region Virtual

        public const int VIRTUAL_ADDRESS = 63;
        public const int VIRTUAL_MAX_MESSAGES = 64;

        public const double VIRTUAL_LED_SIZE = 60;

        #endregion

        #region Document constants 

        public const int DOCU_MAX_CONTACTS = 10;
        public const int DOCU_MAX_CHARS_NOTES = 8000;

        #endregion

        #region FILE 

        public const String FILE_EXTENSION = "MD24";
        public const String FILE_EXTENSION_LEGACY = "lim";

        #endregion


        #region DetectorTest

        public const int DETECTORTEST_ANALOG_REFRESH_TIME_SEC = 10;
        public const int DETECTORTEST_ANALOG_MAX_VALUES = 20;

        #endregion


        #region Logo

        public const int LOGO_MAX_SIZE = 150000;
        public const int LOGO_WIDTH = 600;
        public const int LOGO_HEIGHT = 350;

        #endregion

        #endregion

        #region Common Constants

        /// <summary>
        /// A single mutable ScaleTransform that is not readonly: every element using it scales
        /// together, and assigning a new instance to the field does not change elements that
        /// already hold the old one.
        /// </summary>
        public static ScaleTransform ScaleTransform = new ScaleTransform();

        /// <summary>
        /// Static readonly fields initialize top to bottom, so StandardLightGreen and PrintGreen
        /// must stay above StandardLightGreenBrush and PrintGreenBrush, which are built from them;
        /// moved below, those brushes would get a default Color.
        /// </summary>
        public static readonly Color StandardLightGreen = Color.FromArgb(202, 212, 233, 197);
        public static readonly Color PrintGreen = Color.FromRgb(122, 192, 79);
        /// <summary>
        /// These brushes are unfrozen WPF objects, so they belong to the thread that first reads a
        /// static field of Constants (reading a const does not trigger that), use from another
        /// thread throws InvalidOperationException, and changing one changes every element that
        /// shares it.
        /// </summary>
        public static readonly System.Windows.Media.SolidColorBrush BorderTitleDarkGreenBrush = new SolidColorBrush(Color.FromRgb(63, 91, 71));
        public static readonly SolidColorBrush StatusLightGreenBrush = new SolidColorBrush(Color.FromArgb(225, 233, 243, 224));
        public static readonly System.Windows.Media.SolidColorBrush StandardGreenBrush = new SolidColorBrush(Color.FromRgb(151, 198, 118));
        public static readonly System.Windows.Media.SolidColorBrush StandardDarkGreenBrush = new SolidColorBrush(Color.FromRgb(89, 145, 58));
        public static readonly System.Windows.Media.SolidColorBrush StandardLightGreenBrush = new SolidColorBrush(StandardLightGreen);
        public static readonly System.Windows.Media.SolidColorBrush PrintGreenBrush = new SolidColorBrush(PrintGreen);
        public static readonly System.Windows.Media.Color SelectionColorWizard = Color.FromArgb(100, 224, 229, 224);

        /// <summary>
        /// OpenColor and ShortColor hold the same value, Colors.Blue.
        /// </summary>
        public static readonly Color OpenColor = Colors.Blue;
        public static readonly Color RestColor = Colors.Green;
        public static readonly Color PreAlarmColor = Colors.Orange;
        public static readonly Color Alarm1Color = Colors.DarkRed;
        public static readonly Color Alarm2Color = Colors.Brown;
        public static readonly Color ShortColor = Colors.Blue;
        public static readonly SolidColorBrush VersionOkBrush = new SolidColorBrush(Colors.Green);
        public static readonly SolidColorBrush VersionUnknownBrush = new SolidColorBrush(Colors.BlueViolet);
        public static readonly SolidColorBrush VersionUpdateNeededBrush = new SolidColorBrush(Colors.Red);
        public static readonly SolidColorBrush VersionUpdateRecommendedBrush = new SolidColorBrush(Colors.DarkOrange);
        public static readonly Color ObservationColor = Colors.DarkOrange;
        /// <summary>
        /// Color.FromArgb takes alpha first, so at 75 of 255 these two tints are mostly
        /// transparent, and SelectionColorWizard at 100 and the light greens at 202 and 225 are
        /// partly so.
        /// </summary>
        public static readonly Color NotSupportedColor = Color.FromArgb(75, 150, 150, 150);
        public static readonly Color InAlarmColor = Color.FromArgb(75, 255, 0, 0);
        public static readonly Color InRestColor = Colors.LightGreen;
        public static readonly SolidColorBrush RelayFailSafeBrush = new SolidColorBrush(Colors.Gold);


        #endregion

    }

}
