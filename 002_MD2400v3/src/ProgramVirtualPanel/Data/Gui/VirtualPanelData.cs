using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Collections.ObjectModel;

namespace MD2400v3.ProgramVirtualPanel.Data.Gui
{
    /// <summary>
    /// Top-level state of the virtual panel. LedState and the message lists are created once and
    /// afterwards only their contents change.
    /// </summary>
    public class VirtualPanelData : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler? PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string? name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Token per styilizzazione led on GUI
        /// </summary>
        private bool mToken;
        /// <summary>
        /// Token per styilizzazione led on GUI
        /// </summary>
        public bool Token { 
            get
            {
                return mToken;
            }
            set
            {
                if (value != mToken)
                {
                    mToken = value;
                    // With no argument the event carries "Token". It fires only on a real change.
                    OnPropertyChanged();
                }
            }
        }


        /// <summary>
        /// Data ora centrale 
        /// </summary>
        public DateTime? DateTimeCentral { get; set; }
        /// <summary>
        /// Stato assegnato ai led
        /// </summary>
        public VirtualLedState LedState { get; private set; }
        /// <summary>
        /// Lista di Allarmi visulizzata nella sequenza di arrivo
        /// </summary>
        public ObservableCollection<VirtualEventMessage> AlarmMessages { get; private set; }
        /// <summary>
        /// Lista di Guasti visulizzata nella sequenza di arrivo
        /// </summary>
        public ObservableCollection<VirtualEventMessage> FaultMessages { get; private set; }
        /// <summary>
        /// Lista di Guasti di sistema visulizzata nella sequenza di arrivo
        /// </summary>
        public ObservableCollection<VirtualEventMessage> SystemFaultMessages { get; private set; }
        /// <summary>
        /// Lista di esclusioni visulizzata nella sequenza di arrivo
        /// </summary>
        public ObservableCollection<VirtualEventMessage> OutServiceMessages { get; private set; }
        /// <summary>
        /// Lista di test visulizzata nella sequenza di arrivo
        /// </summary>
        public ObservableCollection<VirtualEventMessage> InTestMessages { get; private set; }

        public VirtualPanelData()
        {
            mToken = false;
            // DateTimeCentral is a plain auto-property, so setting it raises no change event. It
            // stays null until set.
            DateTimeCentral = null;
            // Assigned only here, so bindings never need to pick up a new instance. Updates arrive
            // through the objects' own change events.
            LedState = new VirtualLedState();
            AlarmMessages = new ObservableCollection<VirtualEventMessage>();
            FaultMessages = new ObservableCollection<VirtualEventMessage>();
            SystemFaultMessages = new ObservableCollection<VirtualEventMessage>();
            OutServiceMessages = new ObservableCollection<VirtualEventMessage>();
            InTestMessages = new ObservableCollection<VirtualEventMessage>();
        }
    }
}
