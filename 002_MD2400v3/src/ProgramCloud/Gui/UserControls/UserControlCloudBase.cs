/*
 * Base for cloud user controls that ties them to shared singletons only while they are on screen.
 * On load it subscribes to language changes, module connection changes and received serial
 * packets, then calls the language and connection handlers at once so the control starts with
 * current text and connection state. On unload it removes the same handlers, so a control out of
 * the tree stops getting events. Both steps are skipped in the designer. Subclasses must supply
 * LanguageChanged and may override the other two, whose defaults do nothing.
 */
using System.ComponentModel;
using System.Windows;
using MD2400v3.Gui.UserControls;
using MisaVia;
using static MisaVia.Delegates;

namespace MD2400v3.ProgramCloud.Gui.UserControls
{
    public abstract class UserControlCloudBase : UserControlValidation
    {
        public UserControlCloudBase()
        {
            Loaded += UserControlCloudBase_Loaded;
            Unloaded += UserControlCloudBase_Unloaded;

            // Bindings in derived controls resolve against the control's own properties.
            DataContext = this;
        }

        private void UserControlCloudBase_Loaded(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this) == false)
            {
                Singleton<PcConfig>.Instance.LanguageChanged += LanguageChanged;
                Singleton<CloudConfig>.Instance.ModuleConnected += ModuleConnected;
                Singleton<CloudConfig>.Instance.Serial.PacketReceived += PacketReceived;
                LanguageChanged(this);
                ModuleConnected(this, Singleton<CloudConfig>.Instance.Connected);
            }
        }

        private void UserControlCloudBase_Unloaded(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this) == false)
            {
                Singleton<PcConfig>.Instance.LanguageChanged -= LanguageChanged;
                Singleton<CloudConfig>.Instance.ModuleConnected -= ModuleConnected;
                Singleton<CloudConfig>.Instance.Serial.PacketReceived -= PacketReceived;
            }
        }

        protected abstract void LanguageChanged(object sender);

        protected virtual void PacketReceived(object sender, SerialProtocolEventArgs e)
        {
        }

        protected virtual void ModuleConnected(object sender, bool e)
        {
        }
    }
}
