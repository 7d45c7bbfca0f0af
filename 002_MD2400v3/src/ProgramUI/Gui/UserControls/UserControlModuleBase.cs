/*
 * Base for module pages: each page supplies its Module and a LanguageChanged handler, and may
 * override PacketReceived and ModuleConnected. While a page is loaded outside the designer, these
 * handlers are subscribed to the shared language, connection and serial events. They also run once
 * at load with the current connection state. Unloading unsubscribes them, so a page that is not
 * shown stops reacting. Validate applies the error look and records the result through
 * SetValidation.
 */
using MD2400v3.Gui.UserControls;
using MD2400v3.ProgramUI.Data.Parameters;
using MisaVia;
using MisaVia.Protocol;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.ProgramUI.Gui.UserControls
{
    public abstract class UserControlModuleBase : UserControlValidation
    {
        #region Abstract

        protected abstract void LanguageChanged(object sender);

        public abstract ParameterUIModule Module { get; }

        #endregion

        #region Virtual

        protected virtual void PacketReceived(object sender, SerialProtocolEventArgs e) { }

        protected virtual void ModuleConnected(object sender, bool e) { }

        #endregion

        #region Functions

        /// <summary>
        /// Shows a text box valid or in error (template and tooltip) and records it for the page's
        /// validation; returns the validation.
        /// </summary>
        protected bool Validate(TextBox tb, bool validation, string errorMessage)
        {
            ToolTip tt = new ToolTip();
            tt.Content = errorMessage;
            tb.Template = FindResource(validation ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            tb.ToolTip = validation ? null : tt;
            SetValidation(tb, validation);
            return validation;
        }

        #endregion

        #region Override

        public UserControlModuleBase()
        {
            Loaded += UserControlModuleBase_Loaded;
            Unloaded += UserControlModuleBase_Unloaded;

            // Bindings in the page XAML resolve against the control itself, for example its Module
            // property.
            DataContext = this;
        }

        private void UserControlModuleBase_Loaded(object sender, RoutedEventArgs e)
        {
            // Check for design mode
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                MisaVia.Singleton<PcConfig>.Instance.LanguageChanged += LanguageChanged;
                MisaVia.Singleton<UIConfig>.Instance.ModuleConnected += ModuleConnected;
                MisaVia.Singleton<UIConfig>.Instance.Serial.PacketReceived += PacketReceived;

                // Run right after subscribing, so labels get the current language and the page
                // sees the current connection state without waiting for an event.
                LanguageChanged(this);
                ModuleConnected(this, MisaVia.Singleton<UIConfig>.Instance.Connected);
            }
        }

        private void UserControlModuleBase_Unloaded(object sender, RoutedEventArgs e)
        {
            // Check for design mode
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // Mirrors the subscriptions made in Loaded; a page loaded again subscribes again,
                // so each Loaded needs this to avoid duplicate handlers.
                MisaVia.Singleton<PcConfig>.Instance.LanguageChanged -= LanguageChanged;
                MisaVia.Singleton<UIConfig>.Instance.ModuleConnected -= ModuleConnected;
                MisaVia.Singleton<UIConfig>.Instance.Serial.PacketReceived -= PacketReceived;
            }
        }

        #endregion
    }
}
