/*
 * Gives program windows a shared event lifecycle. On Loaded it subscribes to language, connection
 * and serial-packet events from the singleton configs, then calls LanguageChanged and
 * ModuleConnected once so the window starts with current text and connection state. On Unloaded it
 * removes the same three handlers. Subclasses must implement LanguageChanged and may override the
 * other two.
 */
using MisaVia;
using static MisaVia.Delegates;
using MisaVia.Protocol;
using MD2400v3.Gui.Windows;
using System.Windows;

namespace MD2400v3.ProgramUI.Gui.Windows
{
    public abstract class WindowBaseUI : WindowScaling
    {
        public WindowBaseUI() : base(false)
        {
            Loaded += WindowBaseUI_Loaded;
            Unloaded += WindowBaseUI_Unloaded;
        }

        private void WindowBaseUI_Loaded(object sender, RoutedEventArgs e)
        {
            Singleton<PcConfig>.Instance.LanguageChanged += LanguageChanged;
            Singleton<UIConfig>.Instance.ModuleConnected += ModuleConnected;
            Singleton<UIConfig>.Instance.Serial.PacketReceived += PacketReceived;

            // Called directly here so a new window shows current text and connection state without
            // waiting for the next event.
            LanguageChanged(this);
            ModuleConnected(this, Singleton<UIConfig>.Instance.Connected);
        }

        private void WindowBaseUI_Unloaded(object sender, RoutedEventArgs e)
        {
            // The singletons hold delegates to this window, so without these removals it would
            // stay reachable and keep reacting after closing.
            Singleton<PcConfig>.Instance.LanguageChanged -= LanguageChanged;
            Singleton<UIConfig>.Instance.ModuleConnected -= ModuleConnected;
            Singleton<UIConfig>.Instance.Serial.PacketReceived -= PacketReceived;
        }

        protected abstract void LanguageChanged(object sender);
        protected virtual void PacketReceived(object sender, SerialProtocolEventArgs e) { }
        protected virtual void ModuleConnected(object sender, bool e) { }
        
    }
}
