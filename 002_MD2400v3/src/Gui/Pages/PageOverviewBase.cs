using MD2400v3.Gui.UserControls;
using System.Windows;
using System.Windows.Controls;
using MisaVia;
using MD2400v3.Data;
using System.CodeDom.Compiler;
using System.ComponentModel;

namespace MD2400v3.Gui.Pages
{
    /// <summary>
    /// Class that defines the required setting needed for all pages that overview all.
    /// </summary>
    public abstract class PageOverviewBase : UserControl
    {
        /// <summary>
        /// Abstract function for reloading the content when needed
        /// </summary>
        public abstract void ReloadContent();

        /// <summary>
        /// Class that defines the required setting needed for all pages that overview all.
        /// </summary>
        public PageOverviewBase()
        {
            // Subscribing to the shared config happens on Loaded, not here, so a page built but
            // never shown holds no handlers on the singleton.
            this.Loaded += PageOverviewBase_Loaded;
            this.Unloaded += PageOverviewBase_Unloaded;
        }

        /// <summary>
        /// Event when the page is loaded
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">Additional arguments</param>
        private void PageOverviewBase_Loaded(object sender, RoutedEventArgs e)
        {
            // In the designer the singleton config is not touched, so the page can render without
            // runtime data.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                Singleton<PcConfig>.Instance.DirtyChanged += Instance_DirtyChanged;
                Singleton<PcConfig>.Instance.LanguageChanged += LanguageChanged;

                // Texts are set before ReloadContent so reloaded content is shown with current
                // language strings.
                LanguageChanged(this);
                //update content
                ReloadContent();
            }
        }

        /// <summary>
        /// Event when the page is unloaded.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">Additional arguments</param>
        private void PageOverviewBase_Unloaded(object sender, RoutedEventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // Detaching here keeps the long-lived singleton from holding unloaded pages alive
                // and reloading them after they leave the screen.
                Singleton<PcConfig>.Instance.DirtyChanged -= Instance_DirtyChanged;
                Singleton<PcConfig>.Instance.LanguageChanged -= LanguageChanged;
            }
        }

        /// <summary>
        /// Event when the dirty flag changed
        /// </summary>
        /// <param name="sender">The parameters</param>
        /// <param name="e">Additional arguments</param>
        private void Instance_DirtyChanged(object sender, bool e)
        {
            // Any dirty-flag change, including a save that clears it, reloads the whole page.
            ReloadContent();
        }

        /// <summary>
        /// Change the language of all objects.
        /// </summary>
        /// <param name="sender">The sender</param>
        protected abstract void LanguageChanged(object sender);
    }
}
