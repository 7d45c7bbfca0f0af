/*
 * Base for the application's user controls that ties them to the shared PcConfig while they are
 * loaded. On Loaded it subscribes to language, connection and serial-packet events and at once
 * pushes the current language and connection state; on Unloaded it removes the same handlers, so
 * an unloaded control is not reached through the singleton's events. Subclasses must implement
 * LanguageChanged and may override the other two handlers.
 */
namespace MD2400v3.Gui.UserControls
{
	using System.Windows;
	using System.ComponentModel;

	using MisaVia;

	public abstract class UserControlBase : UserControlValidation
	{
		public UserControlBase() : base()
		{
			this.Loaded += this.UserControlBase_Loaded;
			this.Unloaded += this.UserControlBase_Unloaded;

			// For external properties in Controls
			this.DataContext = this;
		}

		protected abstract void LanguageChanged(object sender);

		protected virtual void CentralConnected(object sender, bool e)
		{
		}

		protected virtual void PacketReceived(object sender, SerialProtocolEventArgs e)
		{
		}

		private void UserControlBase_Loaded(object sender, RoutedEventArgs e)
		{
			// Events
			if (!DesignerProperties.GetIsInDesignMode(this))
			{
				// Skipped in the designer, where no running configuration exists.
				Singleton<PcConfig>.Instance.LanguageChanged += this.LanguageChanged;
				Singleton<PcConfig>.Instance.CentralConnected += this.CentralConnected;
				Singleton<PcConfig>.Instance.Serial.PacketReceived += this.PacketReceived;

				// Applies the current state at once instead of waiting for the next change event.
				this.LanguageChanged(this);
				this.CentralConnected(this, Singleton<PcConfig>.Instance.Connected);
			}
		}

		private void UserControlBase_Unloaded(object sender, RoutedEventArgs e)
		{
			if (!DesignerProperties.GetIsInDesignMode(this))
			{
				Singleton<PcConfig>.Instance.LanguageChanged -= this.LanguageChanged;
				Singleton<PcConfig>.Instance.CentralConnected -= this.CentralConnected;
				Singleton<PcConfig>.Instance.Serial.PacketReceived -= this.PacketReceived;
			}
		}
	}
}
