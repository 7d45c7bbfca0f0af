/*
 * A text box that checks its text with a supplied function on every change. It switches between
 * the normal and error templates, shows the supplied tooltip on failure, and raises ValidChanged
 * each time. AfterValidation is raised only when the text passes.
 */
using MisaVia;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.Gui.UserControls
{
    /// <summary>
    /// Interaction logic for UserControlTextBox.xaml
    /// </summary>
    public partial class UserControlTextBox : TextBox
    {
        public event Delegates.VoidGeneric<string> AfterValidation = (a, b) => { };
        public event Delegates.VoidGeneric<bool> ValidChanged = (a, b) => { };
        private Func<string, bool> mValidate;
        private Func<Object, string> mInvalidTooltip;

        public UserControlTextBox(Func<string, bool> validation, Func<Object, string> invalidTooltip, string current)
        {
            InitializeComponent();
            mValidate = validation;
            mInvalidTooltip = invalidTooltip;
            // Setting the base Text here triggers the text-changed check if that handler is
            // already attached.
            base.Text = current;
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var tooltip = new ToolTip();
            tooltip.Content = mInvalidTooltip(this);

            // The variable named invalid holds mValidate's result, so true means the text passed:
            // normal template, no tooltip and AfterValidation raised.
            bool invalid = mValidate(Text);
            Template = FindResource(invalid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            ToolTip = invalid ? null : tooltip;
            ValidChanged(this, invalid);
            if(invalid)
                AfterValidation?.Invoke(this, Text);
        }
    }
}
