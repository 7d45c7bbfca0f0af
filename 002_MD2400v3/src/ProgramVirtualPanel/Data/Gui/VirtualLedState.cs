/*
 * Keeps two packed integer LED words and a buzzer value for a virtual panel, and exposes the flags
 * read from those words as read-only boolean properties for data binding. Callers write whole
 * words through GeneralLed and GeneralSubLed. When a word actually changes, its setter raises
 * PropertyChanged for the seven flags derived from it, because the flags have no setters of their
 * own to announce a change. Buzzer is stored and announced as a plain integer, and all three
 * values start at zero.
 */
using System;
using System.ComponentModel;
using MisaVia;

namespace MD2400v3.ProgramVirtualPanel.Data.Gui
{
    public class VirtualLedState : INotifyPropertyChanged
    {
        /// <summary>
        /// The field: target puts NonSerialized on the event's compiler-generated backing field
        /// rather than on the event itself.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// When name is omitted, CallerMemberName fills it with the calling member's name; the word
        /// setters pass explicit names because they announce properties other than themselves.
        /// </summary>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private int mGeneralLed;
        private int mGeneralSubLed;
        private int mBuzzer;


        /// <summary>
        /// Indices 0 to 6 of mGeneralLed, passed to Utils.CheckBit, each yield one flag; these
        /// getters raise nothing themselves and are refreshed only through the GeneralLed setter.
        /// </summary>
        public bool Alarm { get { return Utils.CheckBit(mGeneralLed,0); } }
        public bool Evacuation { get { return Utils.CheckBit(mGeneralLed, 1); } }
        public bool Fault { get { return Utils.CheckBit(mGeneralLed, 2); } }
        public bool SystemFault { get { return Utils.CheckBit(mGeneralLed, 3); } }
        public bool SireneFault { get { return Utils.CheckBit(mGeneralLed,4); }  }
        public bool SireneOutService { get { return Utils.CheckBit(mGeneralLed,5); }  }
        public bool GeneralOutService { get { return Utils.CheckBit(mGeneralLed,6); }  }
        /// <summary>
        /// Indices 0 to 6 of mGeneralSubLed map to these seven flags in the same way, refreshed
        /// only through the GeneralSubLed setter.
        /// </summary>
        public bool InTest { get { return Utils.CheckBit(mGeneralSubLed, 0); } }
        public bool Transmission { get { return Utils.CheckBit(mGeneralSubLed, 1); } }
        public bool TransmissionSucceed { get { return Utils.CheckBit(mGeneralSubLed, 2); } }
        public bool Silence { get { return Utils.CheckBit(mGeneralSubLed, 3); } }
        public bool EvacuationDelayed { get { return Utils.CheckBit(mGeneralSubLed, 4); } }
        public bool SireneSilenceVisible { get { return Utils.CheckBit(mGeneralSubLed, 5); } }
        public bool SireneSilenceOnOff { get { return Utils.CheckBit(mGeneralSubLed, 6); } }


        public int GeneralLed 
        { 
            get
            {
                return mGeneralLed;
            }
            set
            {
                // Writing the same value again raises nothing: setting 5 twice notifies only once.
                // A change announces all seven flags, but not GeneralLed itself.
                if (value != mGeneralLed)
                {
                    mGeneralLed = value;
                    OnPropertyChanged(nameof(Alarm));
                    OnPropertyChanged(nameof(Evacuation));
                    OnPropertyChanged(nameof(Fault));
                    OnPropertyChanged(nameof(SystemFault));
                    OnPropertyChanged(nameof(SireneFault));
                    OnPropertyChanged(nameof(SireneOutService));
                    OnPropertyChanged(nameof(GeneralOutService));
                }
            }
        }
        public int GeneralSubLed
        {
            get
            {
                return mGeneralSubLed;
            }
            set
            {
                // A changed word refreshes all seven sub-flags, even those whose index kept its
                // value.
                if (value != mGeneralSubLed)
                {
                    mGeneralSubLed = value;
                    OnPropertyChanged(nameof(InTest));
                    OnPropertyChanged(nameof(Transmission));
                    OnPropertyChanged(nameof(TransmissionSucceed));
                    OnPropertyChanged(nameof(Silence));
                    OnPropertyChanged(nameof(EvacuationDelayed));
                    OnPropertyChanged(nameof(SireneSilenceVisible));
                    OnPropertyChanged(nameof(SireneSilenceOnOff));
                }
            }
        }
        public int Buzzer
        {
            get
            {
                return mBuzzer;
            }
            set
            {
                if (mBuzzer != value)
                {
                    mBuzzer = value;
                    OnPropertyChanged(nameof(Buzzer));
                }
            }
        }

        public VirtualLedState()
        {
            mGeneralLed = 0;
            mGeneralSubLed = 0;
            mBuzzer = 0;
        }
    }
}
