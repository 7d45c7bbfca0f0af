using MisaVia;
using static MisaVia.Delegates;
using MD2400v3.Gui.Windows;
using System.Windows;

namespace MD2400v3.ProgramRenbelia.Gui.Windows
{
    public abstract class WindowBaseRenbelia : WindowScaling
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        public WindowBaseRenbelia()
            : base(false)
        {
            //Because we register here, we don't need to be subscribed to this event manually.
            //Required for WPF window.
            Loaded += WindowBaseRenbelia_Loaded;
            // Subscribing in Loaded and unsubscribing in Unloaded keeps the singletons from
            // holding closed windows alive and calling into them.
            Unloaded += WindowBaseRenbelia_Unloaded;
        }

        /// <summary>
        /// Whenever this function is activated we can register for devices connected messages.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WindowBaseRenbelia_Loaded(object sender, RoutedEventArgs e)
        {
            // These events live on singletons that outlive the window, so each += here must be
            // matched by the -= in Unloaded.
            PcConfig.Instance.LanguageChanged += LanguageChanged;
            RenbeliaConfig.Instance.ModuleConnected += ModuleConnected;
            RenbeliaConfig.Instance.Serial.PacketReceived += PacketReceived;
            // Called right away so the window shows the current language and connection state
            // without waiting for the next change event.
            LanguageChanged(this);
            ModuleConnected(this, RenbeliaConfig.Instance.Connected);
        }

        /// <summary>
        /// Whenever this function is disactivated we should unregister for messages.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WindowBaseRenbelia_Unloaded(object sender, RoutedEventArgs e)
        {
            PcConfig.Instance.LanguageChanged -= LanguageChanged;
            RenbeliaConfig.Instance.ModuleConnected -= ModuleConnected;
            // A window that is loaded again subscribes again; because this runs on every unload,
            // handlers do not pile up.
            RenbeliaConfig.Instance.Serial.PacketReceived -= PacketReceived;
        }

        /// <summary>
        /// This function is called when the language changes, but can also be called from the constructor.
        /// </summary>
        /// <param name="sender">Language should not be null.</param>
        protected abstract void LanguageChanged(object sender);

        /// <summary>
        /// This function need to be overloaded for processing messages received.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void PacketReceived(object sender, SerialProtocolEventArgs e)
        {
        }

        /// <summary>
        /// This function needs to be overloaded for processing devices connected.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void ModuleConnected(object sender, bool e)
        {
        }
    }
}
