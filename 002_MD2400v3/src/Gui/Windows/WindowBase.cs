/*
 * Adds shared behaviour to the application's windows: optional Silence, Reset and overview buttons
 * in the content grid, and wiring to the shared PcConfig events. Handlers are attached when the
 * window is constructed, and on Loaded it builds the buttons. It then subscribes the virtual
 * handlers to language, connection, technician and serial packet events and calls each handler
 * once with the current state. On Unloaded it removes those subscriptions and closes the overview
 * windows it opened. Derived windows override the handlers to refresh their own controls and to
 * react to incoming packets.
 */
using MisaVia;
using MisaVia.Protocol;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MD2400v3.Gui.Windows
{
    public abstract class WindowBase : WindowScaling
    {
        protected abstract void LanguageChanged(object sender);
        /// <summary>
        /// Does nothing unless the window was built with silence_reset, and the buttons are null
        /// until Loaded has run; Loaded calls this once after creating them, so they start in the
        /// current connection state.
        /// </summary>
        protected virtual void CentralConnected(object sender, bool e)
        {
            if (mSilenceReset)
            {
                if (mBtnSilence != null)
                    mBtnSilence.IsEnabled = e;
                if (mBtnReset != null)
                    mBtnReset.IsEnabled = e;
            }
        }
        protected virtual void TechnicianChanged(object sender, TechnicianModeV3 mode, int count)
        {

        }
        protected virtual void PacketReceived(object sender, SerialProtocolEventArgs e)
        {

        }
        private bool mSilenceReset;
        private bool mOverview;
        private Button mBtnSilence;
        private Button mBtnReset;
        /// <summary>
        /// Overview windows opened from this window, which are closed when this window unloads.
        /// </summary>
        private List<Window> mCloseOnClose;
        /// <summary>
        /// The main flag is handed to WindowScaling unchanged; silence_reset and overview only
        /// decide which buttons Loaded builds.
        /// </summary>
        public WindowBase(bool silence_reset = false, bool main = false, bool overview = false) : base(main)
        {
            mSilenceReset = silence_reset;
            mOverview = overview;
            mBtnReset = null;
            mBtnSilence = null;
            mCloseOnClose = new List<Window>();
            Loaded += WindowBase_Loaded;
            Unloaded += WindowBase_Unloaded;
        }
        private void WindowBase_Loaded(object sender, RoutedEventArgs e)
        {
            // If the content is not a Grid, no buttons are added, but the event subscriptions
            // below still happen.
            if (this.Content is Grid)
            {
                Grid g = this.Content as Grid;
                StackPanel panelBtnParent = new StackPanel();
                panelBtnParent.VerticalAlignment = VerticalAlignment.Center;
                // The button column sits in column 2, row 1, so a derived window's grid must
                // define at least three columns and two rows for it to appear there.
                Grid.SetColumn(panelBtnParent, 2);
                Grid.SetRow(panelBtnParent, 1);

                if (mSilenceReset)
                {
                    StackPanel panelBtnSilence = new StackPanel();
                    Image imgBtnSilence = new Image();
                    imgBtnSilence.Source = Singleton<PcConfig>.Instance.GetIcon("silence.ico");
                    RenderOptions.SetBitmapScalingMode(imgBtnSilence, BitmapScalingMode.HighQuality);
                    panelBtnSilence.Children.Add(imgBtnSilence);
                    Button btnSilence = new Button();
                    btnSilence.Style = FindResource("LightGradientButton") as Style;
                    btnSilence.ToolTip = Singleton<PcConfig>.Instance.GetString("silence");
                    btnSilence.Click += (object o, RoutedEventArgs i) =>
                    {
                        // Sends the silence command to the currently selected central; a timeout
                        // has no visible effect because TimeoutCallBack is empty.
                        Singleton<PcConfig>.Instance.Serial.Send(PcConfigV3.Silence(Singleton<PcConfig>.Instance.CentralSelected), TimeoutCallBack);
                    };
                    btnSilence.Content = panelBtnSilence;
                    StackPanel panelBtnReset = new StackPanel();
                    Image imgBtnReset = new Image();
                    imgBtnReset.Source = Singleton<PcConfig>.Instance.GetIcon("reset.ico");
                    RenderOptions.SetBitmapScalingMode(imgBtnReset, BitmapScalingMode.HighQuality);
                    panelBtnReset.Children.Add(imgBtnReset);
                    Button btnReset = new Button();
                    btnReset.Style = FindResource("LightGradientButton") as Style;
                    btnReset.ToolTip = Singleton<PcConfig>.Instance.GetString("reset");
                    btnReset.Click += (object o, RoutedEventArgs i) =>
                    {
                        Singleton<PcConfig>.Instance.Serial.Send(PcConfigV3.Reset(Singleton<PcConfig>.Instance.CentralSelected), TimeoutCallBack);
                    };
                    btnReset.Content = panelBtnReset;
                    panelBtnParent.Children.Add(btnSilence);
                    panelBtnParent.Children.Add(btnReset);
                    mBtnSilence = btnSilence;
                    mBtnReset = btnReset;
                }
                if (mOverview)
                {
                    StackPanel panelBtnDocu = new StackPanel();
                    Image imgBtnDocu = new Image();
                    imgBtnDocu.Source = Singleton<PcConfig>.Instance.GetIcon("parameter_docu.ico");
                    RenderOptions.SetBitmapScalingMode(imgBtnDocu, BitmapScalingMode.HighQuality);
                    panelBtnDocu.Children.Add(imgBtnDocu);
                    Button btnOverview = new Button();
                    btnOverview.Style = FindResource("LightGradientButton") as Style;
                    btnOverview.ToolTip = Singleton<PcConfig>.Instance.GetString("parameter_docu");
                    // Opens one print overview window at a time: the button stays disabled while
                    // that window is open.
                    btnOverview.Click += (object o, RoutedEventArgs i) =>
                    {
                        WindowPrintOverview wpo = new WindowPrintOverview();
                        wpo.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                        wpo.Show();
                        wpo.Closing += (object a, System.ComponentModel.CancelEventArgs b) =>
                        {
                            // A null Tag means the user closed the overview, so the button is
                            // enabled again and the window leaves the list. Unloaded sets Tag
                            // first, which skips this step, so the list is not changed while
                            // Unloaded is iterating over it. Changing it during the foreach would
                            // throw.
                            if (wpo.Tag == null)
                            {
                                btnOverview.IsEnabled = true;
                                mCloseOnClose.Remove(wpo);
                            }
                        };
                        mCloseOnClose.Add(wpo);
                        btnOverview.IsEnabled = false;
                    };

                    btnOverview.Content = panelBtnDocu;
                    panelBtnParent.Children.Add(btnOverview);
                }
                g.Children.Add(panelBtnParent);
            }
            // Subscriptions come after the buttons exist, so CentralConnected can reach them.
            Singleton<PcConfig>.Instance.LanguageChanged += LanguageChanged;
            Singleton<PcConfig>.Instance.CentralConnected += CentralConnected;
            Singleton<PcConfig>.Instance.TechnicianChanged += TechnicianChanged;
            Singleton<PcConfig>.Instance.Serial.PacketReceived += PacketReceived;
            // The immediate calls give derived windows their text, enabled states and technician
            // view before the first real event arrives.
            LanguageChanged(this);
            CentralConnected(this, Singleton<PcConfig>.Instance.Connected);
            TechnicianChanged(this, Singleton<PcConfig>.Instance.TechnicianMode, Singleton<PcConfig>.Instance.TechnicianCount);
        }
        private void WindowBase_Unloaded(object sender, RoutedEventArgs e)
        {
            Singleton<PcConfig>.Instance.LanguageChanged -= LanguageChanged;
            Singleton<PcConfig>.Instance.CentralConnected -= CentralConnected;
            Singleton<PcConfig>.Instance.TechnicianChanged -= TechnicianChanged;
            Singleton<PcConfig>.Instance.Serial.PacketReceived -= PacketReceived;
            foreach (Window w in mCloseOnClose)
            {
                // Marks the window as closed by its owner so its Closing handler leaves
                // mCloseOnClose alone during this loop.
                w.Tag = 1;
                w.Close();
            }
        }
        /// <summary>
        /// Save dialog for a CSV export. With the standard file format on, it proposes a file name
        /// made of the date and the given name.
        /// </summary>
        protected SaveFileDialog CsvSaveDialog(string name)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.DefaultExt = ".csv";
            saveFileDialog.AddExtension = true;
            saveFileDialog.Filter = "CSV (.csv)|*.csv";

            // A file name is proposed only when the standard file format setting is on; otherwise
            // the dialog starts with no name.
            if (Singleton<PcConfig>.Instance.StandardFileFormat)
                saveFileDialog.FileName = Singleton<PcConfig>.Instance.GetDefaultFileName(string.Empty, name, false, string.Empty);

            return saveFileDialog;
        }
        /// <summary>
        /// Timeout callback for Silence and Reset; it does nothing.
        /// </summary>
        private void TimeoutCallBack(List<byte> data)
        {

        }
    }
}
