/*
 * Grid of single-line text boxes acting as one multi-line field, with one row per entry of
 * rowMaxSize and that entry as the box's length limit. Each edit validates the edited line,
 * reports the result to the parent UserControlValidation, and on success passes the joined text of
 * all lines to the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MD2400v3.Utilities;

namespace MD2400v3.Gui.UserControls
{
    public class UserControlMultiTextBox : Grid
    {
        private Action<string> mCallBack;
        private UserControlValidation mParent;
        private List<TextBox> mLines;

        public string Text
        {
            set
            {
                // Line i of the value goes into box i, and boxes past the value's line count keep
                // their text. Each assignment raises Tb_TextChanged, so the callback can fire once
                // per line while later lines still hold old text.
                string[] textLines = value.Split(Environment.NewLine);

                for (int idx = 0; idx < textLines.Length; idx++)
                {
                    mLines[idx].Text = textLines[idx];
                }
            }
            // Trailing spaces are trimmed from each line before joining.
            get => string.Join(Environment.NewLine, mLines.Select(n => n.Text.TrimEnd()));
        }

        public UserControlMultiTextBox(List<int> rowMaxSize, Action<string> callBack, UserControlValidation parent)
        {
            mCallBack = callBack;
            mParent = parent;
            mLines = new List<TextBox>();

            foreach (int size in rowMaxSize)
            {
                RowDefinitions.Add(new RowDefinition());
                TextBox tb = new TextBox();
                tb.Height = 25;
                tb.Template = FindResource("TextBoxTemplate") as ControlTemplate;
                tb.VerticalContentAlignment = VerticalAlignment.Center;
                tb.MaxLength = size;
                tb.Margin = new Thickness(0, 0, 0, 2);
                tb.TextChanged += Tb_TextChanged;
                // Places the new box in the row that was just added.
                SetRow(tb, this.RowDefinitions.Count - 1);
                mLines.Add(tb);
                Children.Add(tb);
            }
        }

        private void Tb_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            // The callback fires only when the edited line passes, so text with an invalid line is
            // never passed on from that edit.
            bool validate = ValidationUtilities.ValidateTextEmptyNoSpecial(textBox.Text);

            textBox.Template = FindResource(validate ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            mParent.SetValidation(textBox, validate);

            if (validate == true)
            {
                mCallBack.Invoke(this.Text);
            }
        }
    }
}
