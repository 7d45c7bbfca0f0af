/*
 * Edits a single name in a modal dialog. Each edit is checked by a caller-supplied predicate,
 * which decides the text box style and whether Apply is enabled. Apply closes the dialog with a
 * true result, and the caller then reads NameValue.
 */
using MisaVia;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.Gui.Windows
{
    /// <summary>
    /// Interaction logic for WindowRename.xaml
    /// </summary>
    public partial class WindowRename : WindowBase
    {
        /// <summary>
        /// The predicate's result alone decides the error template and the Apply state on every
        /// text change.
        /// </summary>
        private Func<String, Boolean> mValidation;
        private String mTitleKey;

        public String NameValue
        {
            get
            { return tbName.Text; }
        }

        public WindowRename(String titleKey, String initial, Func<String, Boolean> validation, Int32 maxLength) :
            base(false, false, false)
        {
            InitializeComponent();

            mValidation = validation;
            mTitleKey = titleKey;
            tbName.Text = initial;
            // In WPF, MaxLength only limits what the user types. It does not shorten the initial
            // text assigned just above.
            tbName.MaxLength = maxLength;
        }

        protected override void LanguageChanged(Object sender)
        {
            // The title comes from the caller's key, so the same dialog can serve different rename
            // contexts.
            Title = Singleton<PcConfig>.Instance.GetString(mTitleKey);
            lblName.Content = Singleton<PcConfig>.Instance.GetString("name");
            btnApply.Content = Singleton<PcConfig>.Instance.GetString("apply");
            ttName.Content = Singleton<PcConfig>.Instance.GetString("name_tt");
        }

        private void tbName_TextChanged(Object sender, TextChangedEventArgs e)
        {
            Boolean valid = mValidation.Invoke(tbName.Text);
            tbName.Template = FindResource(valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            btnApply.IsEnabled = valid;
        }

        private void btnApply_Click(Object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window shown with ShowDialog also closes it, so no
            // explicit Close is needed.
            DialogResult = true;
        }
    }
}
