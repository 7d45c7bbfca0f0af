/*
 * Describes one peripheral in a programming list. It maps the numeric Type, SubType and Address to
 * a display number, a localized name and a status icon. Type 6 is split further by SubType, and
 * type 7 is shown as a zone. Setting Status announces only StatusImage, so bindings refresh the
 * icon.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using MisaVia;

namespace MD2400v3.Data.Gui
{
    public class ProgramPeriphery : INotifyPropertyChanged
    {
        private int mStatus;

        public int Address { get; }

        /// <summary>
        /// Combinations that are not listed give 0. For subtype 17, each address band is renumbered
        /// by an offset: address 20 gives 4 and address 50 gives 2. Addresses above 56 give 0.
        /// </summary>
        public int Number
        {
            get
            {
                var ret = 0;

                switch (Type)
                {
                    case 6: 
                        switch (SubType)
                        {
                            case 20: 
                                ret = Address; 
                                break;
                                
                            // This subtype always has number 1, whatever the address.
                            case 22: 
                                ret = 1; 
                                break;
                            
                            case 16: 
                                ret = Address; 
                                break;
                            
                            case 17:
                                if (Address <= 8) ret = Address;
                                else if (Address <= 24) ret = Address - 16;
                                else if (Address <= 40) ret = Address - 32;
                                else if (Address <= 56) ret = Address - 48;
                                break;
                        }
                        break;

                    case 7: ret = Address;
                        break;
                }

                return ret;
            }
        }

        /// <summary>
        /// Uses the same Type, SubType and Address split as Number, so each subtype 17 band gets
        /// the panel name that matches its renumbered Number. "ESPA" and "EAM" are fixed text; the
        /// other names come from GetString. Unknown combinations give an empty string.
        /// </summary>
        public string Name
        {
            get
            {
                var ret = string.Empty;
                switch (Type)
                {
                    case 6:
                        switch (SubType)
                        {
                            case 20: 
                                ret = Singleton<PcConfig>.Instance.GetString(nameof(LanguagesStrings.relay_card)); break;

                            case 22: 
                                ret = "ESPA"; break;

                            case 16: 
                                ret = Singleton<PcConfig>.Instance.GetString(nameof(LanguagesStrings.lcd_panel)); break;

                            // These address bands match those in Number, so the name and number of
                            // a panel stay consistent.
                            case 17:
                                if (Address <= 8)
                                    ret = Singleton<PcConfig>.Instance.GetString(nameof(LanguagesStrings.control_panel));
                                else if (Address <= 24) ret = Singleton<PcConfig>.Instance.GetString(nameof(LanguagesStrings.lcd_panel));
                                else if (Address <= 40) ret = Singleton<PcConfig>.Instance.GetString(nameof(LanguagesStrings.repeat_panel));
                                else if (Address <= 56) ret = "EAM";
                                break;
                        }
                        break;

                    case 7: ret = Singleton<PcConfig>.Instance.GetString(nameof(LanguagesStrings.zone));
                        break;
                }

                return ret;
            }
        }

        /// <summary>
        /// Status 0, 1 and 3 map to icons; any other value, including 2, gives null and no image is
        /// shown.
        /// </summary>
        public ImageSource StatusImage
        {
            get
            {
                ImageSource ret = null;
                switch (Status)
                {
                    case 0: ret = Singleton<PcConfig>.Instance.GetImage("version_ok.png"); break;
                    case 1: ret = Singleton<PcConfig>.Instance.GetImage("version_update.png"); break;
                    case 3: ret = Singleton<PcConfig>.Instance.GetImage("loading.gif"); break;
                }

                return ret;
            }
        }

        public int Type { get; }

        public int SubType { get; }

        /// <summary>
        /// Notifies on every assignment, even when the value is unchanged, and never raises a
        /// change for Status itself.
        /// </summary>
        public int Status
        {
            get => mStatus;
            set
            {
                mStatus = value;
                OnPropertyChanged(nameof(StatusImage));
            }
        }
        /// <summary>
        /// subType defaults to 0, which matches no case under type 6, so Number is 0 and Name is
        /// empty.
        /// </summary>
        public ProgramPeriphery(int type, int address, int subType = 0)
        {
            Address = address;
            Type = type;
            SubType = subType;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
