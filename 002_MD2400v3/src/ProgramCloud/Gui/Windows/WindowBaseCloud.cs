/*
 * Base class for cloud windows that ties their event subscriptions to their lifetime. On Loaded it
 * subscribes to language changes, connection changes and received serial packets, then calls the
 * language and connection hooks once so the window starts with the current state. On Unloaded it
 * removes the same handlers, so a closed window stops receiving events. Subclasses must implement
 * LanguageChanged and may override the other two hooks.
 */
using MD2400v3.Gui.Windows;
using MD2400v3.ProgramCloud;

namespace MD2400v3.ProgramCloud.Gui.Windows
{
    public abstract class WindowBaseCloud : WindowScaling
    {
        public WindowBaseCloud() : base(false)
        {
            this.Loaded += WindowBaseCloud_Loaded;
            this.Unloaded += WindowBaseCloud_Unloaded;
        }

        private void WindowBaseCloud_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            PcConfig.Instance.LanguageChanged += this.LanguageChanged;
            CloudConfig.Instance.ModuleConnected += this.ModuleConnected;
            CloudConfig.Instance.Serial.PacketReceived += this.PacketReceived;
            this.LanguageChanged(this);
            this.ModuleConnected(this, CloudConfig.Instance.Connected);
        }
        private void WindowBaseCloud_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            PcConfig.Instance.LanguageChanged -= this.LanguageChanged;
            CloudConfig.Instance.ModuleConnected -= this.ModuleConnected;
            CloudConfig.Instance.Serial.PacketReceived -= this.PacketReceived;
        }

        protected abstract void LanguageChanged(object sender);
        protected virtual void PacketReceived(object sender, MisaVia.SerialProtocolEventArgs e)
        {
        }
        protected virtual void ModuleConnected(object sender, bool e)
        {
        }
    }
}
