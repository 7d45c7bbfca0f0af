/*
 * Turns one pipe-separated log line into a log entry and builds a horizontal WPF row for it. The
 * constructor splits and parses the text. GetGui then stacks three labels for time, module and
 * message, each coloured by level through GetBackColor and GetForeColor. Debug entries are shown
 * disabled unless the PC config is in developer mode. Info entries show the module through a
 * localized string lookup instead of its raw name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using MisaVia;

namespace MD2400v3.ProgramUI.Data.Gui
{
    public class LoggingValue
    {
        #region Properties
        public LOG_LEVEL Level { get; private set; }
        public DateTime Time { get; private set; }
        public string Module { get; private set; }
        public string Message { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Expects the fields in the order level|module|time|message. Fewer than four fields throws
        /// IndexOutOfRangeException, and fields past the fourth are ignored. A non-numeric level or
        /// a mismatched time throws FormatException. A level number not in the enum still casts
        /// without error. Example: "40|modbus|&lt;time&gt;|text" gives Level ERROR and Module
        /// "modbus".
        /// </summary>
        public LoggingValue(string value)
        {
            string[] values = value.Split('|');
            this.Level = (LOG_LEVEL)int.Parse(values[0]);
            // FFF accepts zero to three fraction digits after the comma, and the invariant culture
            // makes parsing independent of the PC's locale.
            this.Time = DateTime.ParseExact(values[2], "yyyy-MM-dd HH:mm:ss,FFF", System.Globalization.CultureInfo.InvariantCulture);
            this.Module = values[1];
            this.Message = values[3];
        }
        #endregion

        #region Functions
        public FrameworkElement GetGui()
        {
            StackPanel panel = new StackPanel();
            panel.Orientation = System.Windows.Controls.Orientation.Horizontal;
            panel.Tag = this;
            panel.Height = 30;
            panel.VerticalAlignment = VerticalAlignment.Center;
            // Debug entries outside developer mode are greyed out, not hidden, because the whole
            // row is disabled.
            panel.IsEnabled = GetEnabled();
            panel.Children.Add(this.GetLabelDate());
            panel.Children.Add(this.GetLabelModule());
            panel.Children.Add(this.GetLabelMessage());
            return panel;
        }
        private bool GetEnabled()
        {
            if (this.Level == LOG_LEVEL.DEBUG && Singleton<PcConfig>.Instance.Developer == false)
                return false;
            return true;
        }
        private FrameworkElement GetLabelDate()
        {
            AccessText text = new AccessText();
            text.TextWrapping = TextWrapping.Wrap;
            // Time.ToString uses the current culture, so the displayed format follows the PC
            // locale, unlike the fixed parse format.
            text.Text = this.Time.ToString();

            Label label = new Label();
            label.Content = text;
            label.Background = new SolidColorBrush(this.GetBackColor());
            label.Foreground = new SolidColorBrush(this.GetForeColor());
            return label;
        }
        private FrameworkElement GetLabelModule()
        {
            AccessText text = new AccessText();
            text.TextWrapping = TextWrapping.Wrap;
            // For INFO entries the lookup key is "ui_" plus the module, so "modbus" looks up
            // "ui_modbus". Every other level shows the raw module text.
            text.Text = this.Level == LOG_LEVEL.INFO ? Singleton<PcConfig>.Instance.GetString($"ui_{this.Module}") : this.Module;

            Label label = new Label();
            label.Content = text;
            label.Background = new SolidColorBrush(this.GetBackColor());
            label.Foreground = new SolidColorBrush(this.GetForeColor());
            return label;
        }
        private FrameworkElement GetLabelMessage()
        {
            AccessText text = new AccessText();
            text.TextWrapping = TextWrapping.Wrap;
            text.Text = this.Message;

            Label label = new Label();
            label.Content = text;
            label.Background = new SolidColorBrush(this.GetBackColor());
            label.Foreground = new SolidColorBrush(this.GetForeColor());
            return label;
        }
        /// <summary>
        /// ERROR and CRITICAL get red and DEBUG gets orange; every other level is transparent.
        /// GetForeColor pairs the red levels with white text and all others with black.
        /// </summary>
        public System.Windows.Media.Color GetBackColor()
        {
            switch (this.Level)
            {
                case LOG_LEVEL.ERROR:
                    return System.Windows.Media.Colors.Red;
                case LOG_LEVEL.CRITICAL:
                    return System.Windows.Media.Colors.Red;
                case LOG_LEVEL.DEBUG:
                    return System.Windows.Media.Colors.Orange;
                default:
                    return System.Windows.Media.Colors.Transparent;
            }
        }
        public System.Windows.Media.Color GetForeColor()
        {
            switch (this.Level)
            {
                case LOG_LEVEL.ERROR:
                    return System.Windows.Media.Colors.White;
                case LOG_LEVEL.CRITICAL:
                    return System.Windows.Media.Colors.White;
                default:
                    return System.Windows.Media.Colors.Black;
            }
        }
        #endregion

        #region Enums
        /// <summary>
        /// The first field of each log line is cast straight to this enum, so these numeric values
        /// must stay as they are for existing lines to parse to the right level.
        /// </summary>
        public enum LOG_LEVEL : int
        {
            NOTSET = 0,
            DEBUG = 10,
            INFO = 20,
            WARNING = 30,
            ERROR = 40,
            CRITICAL = 50
        }
        #endregion
    }
}
