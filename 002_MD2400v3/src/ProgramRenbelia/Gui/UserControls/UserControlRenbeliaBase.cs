/*
 * A base for Renbelia pages that listens to the language, module-connection and serial-packet
 * events of the config singletons only while the control is loaded. On load it also applies the
 * current language and connection state at once. Subclasses must supply LanguageChanged and may
 * override the other two handlers.
 */
using MisaVia;
using MD2400v3.Gui.UserControls;
using System.ComponentModel;
using System.Windows;

namespace MD2400v3.ProgramRenbelia.Gui.UserControls
{
    public abstract class UserControlRenbeliaBase : UserControlValidation
    {
        public UserControlRenbeliaBase()
        {
            Loaded += new RoutedEventHandler(UserControlRenbeliaBase_Loaded);
            Unloaded += new RoutedEventHandler(UserControlRenbeliaBase_Unloaded);
            // XAML bindings in derived pages resolve against the control itself.
            DataContext = this;
        }

        protected abstract void LanguageChanged(object sender);

        protected virtual void PacketReceived(object sender, SerialProtocolEventArgs e)
        {

        }

        protected virtual void ModuleConnected(object sender, bool e)
        {

        }

        private void UserControlRenbeliaBase_Loaded(object sender, RoutedEventArgs e)
        {
            // Subscriptions are skipped in the designer so that the singletons are not touched
            // there.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                Singleton<PcConfig>.Instance.LanguageChanged += LanguageChanged;
                Singleton<RenbeliaConfig>.Instance.ModuleConnected += ModuleConnected;
                Singleton<RenbeliaConfig>.Instance.Serial.PacketReceived += PacketReceived;

                // The immediate calls bring text and connection state up to date without waiting
                // for the next event.
                LanguageChanged(this);
                ModuleConnected(this, Singleton<RenbeliaConfig>.Instance.Connected);
            }
        }

        /// <summary>
        /// Unsubscribing matters because the singletons' events would otherwise keep holding these
        /// handlers, and with them the control.
        /// </summary>
        private void UserControlRenbeliaBase_Unloaded(object sender, RoutedEventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                Singleton<PcConfig>.Instance.LanguageChanged -= LanguageChanged;
                Singleton<RenbeliaConfig>.Instance.ModuleConnected -= ModuleConnected;
                Singleton<RenbeliaConfig>.Instance.Serial.PacketReceived -= PacketReceived;
            }
        }
    }
}
