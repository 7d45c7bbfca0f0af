/*
 * Lists the messages about a parameter upload, shown as either an error or a warning. Clicking a
 * message jumps to its parameter, and a button runs each message's correction callback. The
 * constructor stamps every message with the error flag. mError then sets the header colour,
 * decides whether Cancel is shown, and decides whether OK reports a true result.
 */
using MisaVia;
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MD2400v3.Gui.Windows
{
    /// <summary>
    /// Interaction logic for WindowSendMessages.xaml
    /// </summary>
    public partial class WindowSendMessages : WindowBase
    {
        private Boolean mError;
        private String mMessage;
        private Action<Object, Object> mCallback;
        private List<SendMessage> mMessages;

        public WindowSendMessages(List<SendMessage> messages, Action<Object, Object> callback, Boolean error, String message) :
            base(false, false, false)
        {
            InitializeComponent();

            // A new list is built so the removals below leave the caller's list intact. The
            // SendMessage objects are shared, though, so the Error assignment in the loop also
            // reaches the caller's items.
            mMessages = new List<SendMessage>(messages);
            mMessage = message;
            foreach (var m in mMessages)
            {
                m.Error = error;
            }

            mError = error;
            mCallback = callback;

            // The correction button appears only when at least one message carries a callback.
            if (messages.Exists(sm => sm.CallBack != null))
            {
                btnCorrection.Visibility = Visibility.Visible;
            }
            lblType.Foreground = new SolidColorBrush(mError ? Colors.Tomato : Colors.Orange);
            lbMessages.ItemsSource = mMessages;

            // In error mode Cancel is hidden, and OK closes without a true result.
            btnCancel.Visibility = mError ? Visibility.Hidden : Visibility.Visible;
        }

        protected override void LanguageChanged(Object sender)
        {
            Title = Singleton<PcConfig>.Instance.GetString("parameters_upload");
            lblType.Text = Singleton<PcConfig>.Instance.GetString(mError ? "error" : "warning");
            lblTypeInfo.Text = mMessage;
            btnCorrection.Content = Singleton<PcConfig>.Instance.GetString("replace_invalid_chars");
            btnOk.Content = Singleton<PcConfig>.Instance.GetString("ok");
            btnCancel.Content = Singleton<PcConfig>.Instance.GetString("cancel");
        }

        private void TextBlock_MouseEnter(Object sender, MouseEventArgs e)
        {
            (sender as TextBlock).Foreground = Constants.StandardGreenBrush;
        }

        private void TextBlock_MouseLeave(Object sender, MouseEventArgs e)
        {
            (sender as TextBlock).Foreground = new SolidColorBrush(Colors.Black);
        }

        private void TextBlock_MouseDown(Object sender, MouseButtonEventArgs e)
        {
            var data = (sender as TextBlock).DataContext as SendMessage;
            // The dialog closes before the callback runs, so whatever the caller opens for that
            // parameter happens after this window is gone.
            Close();
            mCallback.Invoke(data.ParameterType, data.Parameter);
        }

        private void btnCorrection_Click(Object sender, RoutedEventArgs e)
        {
            foreach (var m in mMessages)
            {
                // Messages without a callback are skipped by the null-conditional call.
                m?.CallBack?.Invoke();
            }
            // Messages that had a callback count as corrected and are dropped; those without one
            // stay listed.
            mMessages.RemoveAll(m => m.CallBack != null);
            // A List<T> raises no change notification, so the list box must be refreshed by hand
            // after the removal.
            lbMessages.Items.Refresh();
            // If every message had a callback, for example 3 of 3, the list is now empty. The
            // error is cleared, and the OK path closes with a true result.
            if (mMessages.Count == 0)
            {
                mError = false;
                btnOk_Click(this, null);
            }
        }

        private void btnOk_Click(Object sender, RoutedEventArgs e)
        {
            // While mError is set, the window closes without a dialog result, so ShowDialog
            // returns false.
            if (!mError) DialogResult = true;
            Close();
        }

        private void btnCancel_Click(Object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
