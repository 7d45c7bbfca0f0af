/*
 * Code-behind of the home tab. It names and enables the tiles from the PcConfig singleton and
 * reacts to that singleton's language, connection and serial number events. It opens the modeless
 * parameter or documentation editor, and at most one of the two at a time. It runs the project
 * file actions and the send and receive flows; these first check that no editor is open and that
 * unsaved changes may be lost. All other tiles only open a modal window owned by this page's
 * window.
 */
using MisaVia;
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.UserControls;
using MD2400v3.Gui.Windows;
using MD2400v3.ProgramCloud.Gui.Windows;
using MD2400v3.ProgramRenbelia.Gui.Windows;
using MD2400v3.ProgramUI.Gui.Windows;
using MD2400v3.ProgramVirtualPanel.Gui.Windows;
using MD2400v3.Utilities;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.Gui.Pages
{
    /// <summary>
    /// Home tab of WindowMain: the project file, the parameter editors, the panel functions, the
    /// tests and the sub-programs, each a tile.
    /// </summary>
    public partial class PageHome : UserControl
    {
        #region Variables
        /// <summary>
        /// Each field holds the open editor window or null. Its Closed handler resets it to null,
        /// so ParametersOpen can rely on it. LoadComponent creates a parameter editor only when no
        /// docu editor exists, and LoadComponentDocu creates one only when neither exists, so never
        /// both are open.
        /// </summary>
        private WindowParameters mWindowParameters;
        private WindowDocu mWindowDocu;
        #endregion

        #region Getter/Setter
        /// <summary>
        /// True while the parameter or documentation editor is open.
        /// </summary>
        public bool ParametersOpen => mWindowParameters != null || mWindowDocu != null;
        #endregion

        #region Functions
        public PageHome()
        {
            InitializeComponent();
            // Subscribing to the singleton's events happens in Loaded and is undone in Unloaded,
            // so the page is attached to PcConfig only while it is shown.
            Loaded += PageHome_Loaded;
            Unloaded += PageHome_Unloaded;
        }

        private void PageHome_Loaded(object sender, RoutedEventArgs e)
        {
            // In the designer PcConfig is not touched, so the XAML preview works without the
            // application's configuration.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                PcConfig.Instance.LanguageChanged += LanguageChanged;
                PcConfig.Instance.CentralConnected += CentralConnected;
                // The serial number event has the same signature as CentralConnected, so one
                // handler serves both. Either event only re-runs the enable check.
                PcConfig.Instance.SerialNumberErrorChanged += CentralConnected;
                // This first call fills every text and image once; after that only a language
                // change refreshes them.
                LanguageChanged(this);
                CheckApplicationEnabled();
            }
        }

        private void PageHome_Unloaded(object sender, RoutedEventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // These removals must match the three subscriptions in PageHome_Loaded one for
                // one. A handler left attached would keep the singleton holding this page and
                // updating it after it was unloaded.
                PcConfig.Instance.LanguageChanged -= LanguageChanged;
                PcConfig.Instance.CentralConnected -= CentralConnected;
                PcConfig.Instance.SerialNumberErrorChanged -= CentralConnected;
            }
        }

        private void LanguageChanged(object sender)
        {
            lblFileManagement.Content = PcConfig.Instance.GetString("file_management");
            lblParameters.Content = PcConfig.Instance.GetString("parameters");
            lblCentralManagement.Content = PcConfig.Instance.GetString("central_management");
            lblTests.Content = PcConfig.Instance.GetString("tests");
            lblPrograms.Content = PcConfig.Instance.GetString("programs");
            // The first argument of SetTile is a string key of PcConfig, not the visible text;
            // that text is looked up in the current language.
            SetTile(ucNew, "new_project", PcConfig.Instance.GetImage("parameters.png"));
            SetTile(ucOpenFile, "open_file", PcConfig.Instance.GetIcon("parameter_docu.ico"));
            SetTile(ucSave, "save_file", PcConfig.Instance.GetIcon("ok.ico"));
            SetTile(ucSaveAs, "save_file_as", PcConfig.Instance.GetIcon("ok.ico"));
            SetTile(ucParameters, "configuration_parameters", PcConfig.Instance.GetImage("parameters.png"));
            SetTile(ucDocu, "docu", PcConfig.Instance.GetIcon("parameter_docu.ico"));
            SetTile(ucPrintOverview, "parameter_docu", PcConfig.Instance.GetIcon("multi.ico"));
            SetTile(ucSend, "send", PcConfig.Instance.GetImage("version_update.png"));
            SetTile(ucReceive, "receive", PcConfig.Instance.GetImage("connect.png"));
            SetTile(ucPeriphery, "periphery", PcConfig.Instance.GetIcon("pcb.ico"));
            SetTile(ucDateTime, "date_time", PcConfig.Instance.GetIcon("timer_on.ico"));
            SetTile(ucTechnicianMode, "technician_mode", PcConfig.Instance.GetIcon("reset.ico"));
            SetTile(ucPrinterFunction, "printer_function", PcConfig.Instance.GetIcon("pulse.ico"));
            SetTile(ucSerialNumber, "serial_number", PcConfig.Instance.GetImage("version_ok.png"));
            SetTile(ucSetLanguage, "language_central", PcConfig.Instance.GetIcon("help.ico"));
            SetTile(ucAnalogValues, "analog_values", PcConfig.Instance.GetIcon("detector.ico"));
            SetTile(ucDetectorTest, "detectortest", PcConfig.Instance.GetIcon("sounder.ico"));
            SetTile(ucTestControl, "test_control", PcConfig.Instance.GetIcon("relay_on.ico"));
            SetTile(ucSoteria, "soteria", PcConfig.Instance.GetIcon("mcp.ico"));
            SetTile(ucVirtualPanel, "virtual_panel", PcConfig.Instance.GetIcon("silence.ico"));
            SetTile(ucUI, "ui_config", PcConfig.Instance.GetIcon("pcb.ico"));
            SetTile(ucCloud, "cloud_config", PcConfig.Instance.GetImage("connect.png"));
            SetTile(ucRenbelia, "renbelia", PcConfig.Instance.GetIcon("sounder_on.ico"));
            // The licence info tile shows only an image with a tooltip, so SetTile, which sets
            // Text, is not used for it.
            ucLicenseInfo.Source = PcConfig.Instance.GetIcon("help.ico");
            ucLicenseInfo.ToolTip = PcConfig.Instance.GetString("license_info");
        }

        private void SetTile(UserControlHomeIcon tile, string key, System.Windows.Media.ImageSource source)
        {
            tile.Text = PcConfig.Instance.GetString(key);
            tile.Source = source;
        }

        /// <summary>
        /// The bool carried by the event is ignored; CheckApplicationEnabled reads the current
        /// state from PcConfig itself.
        /// </summary>
        private void CentralConnected(object sender, bool e)
        {
            CheckApplicationEnabled();
        }

        /// <summary>
        /// As WindowMain does its buttons: nothing but the licence info without an enabled
        /// application, the panel tiles while a panel is connected without serial number error,
        /// and no sending for an end customer licence.
        /// </summary>
        public void CheckApplicationEnabled()
        {
            bool enabled = PcConfig.Instance.ApplicationEnabled;
            // Example: ApplicationEnabled true, Connected true and SerialNumberError false give
            // central = true. A serial number error alone makes it false, and ApplicationEnabled
            // false makes both flags false.
            bool central = enabled && PcConfig.Instance.Connected && !PcConfig.Instance.SerialNumberError;
            // File and sub-program tiles need only an enabled application, not a connected panel.
            foreach (UserControlHomeIcon tile in new[] { ucNew, ucOpenFile, ucSave, ucSaveAs, ucParameters, ucDocu, ucPrintOverview, ucUI, ucCloud, ucRenbelia })
            {
                tile.IsEnabled = enabled;
            }
            // Panel tiles follow central. The licence info tile is in neither list, so it stays
            // usable in every state.
            foreach (UserControlHomeIcon tile in new[] { ucReceive, ucPeriphery, ucDateTime, ucTechnicianMode, ucPrinterFunction, ucSetLanguage, ucAnalogValues, ucDetectorTest, ucSoteria, ucVirtualPanel })
            {
                tile.IsEnabled = central;
            }
            // With an end customer licence, send, test control and serial number stay off even
            // with a connected panel. For example, central = true and LicenseTypeEndCustomer =
            // true give false for all three.
            ucSend.IsEnabled = central && !PcConfig.Instance.LicenseTypeEndCustomer;
            ucTestControl.IsEnabled = central && !PcConfig.Instance.LicenseTypeEndCustomer;
            ucSerialNumber.IsEnabled = central && !PcConfig.Instance.LicenseTypeEndCustomer;
        }

        /// <summary>
        /// Opens the parameter editor on the given section, or shows it there when it is open.
        /// </summary>
        public void LoadComponent(ParameterType type, object parameter)
        {
            // While the docu editor is open the parameter editor is not created; the docu editor
            // is only brought to front, and the asked section is not shown.
            if (mWindowDocu != null)
            {
                mWindowDocu.Activate();
                return;
            }
            if (mWindowParameters == null)
            {
                // The window is modeless (Show), so the home page stays usable. Setting Owner
                // makes it start centred on the main window and stay above it.
                mWindowParameters = new WindowParameters(PcConfig.Instance.Parameters, type, parameter)
                {
                    Owner = Window.GetWindow(this),
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };
                // Clearing the field on close makes the next call build a new window instead of
                // using a closed one.
                mWindowParameters.Closed += (o, a) => mWindowParameters = null;
                mWindowParameters.Show();
            }
            else
            {
                // An open editor is reused and moved to the asked section, so repeated tile or
                // message clicks never open a second editor.
                mWindowParameters.LoadComponent(type, parameter);
                mWindowParameters.Activate();
            }
        }

        /// <summary>
        /// Opens the documentation editor on the given part.
        /// </summary>
        public void LoadComponentDocu(ParameterTypeDocu type)
        {
            // When the parameter editor is open it is the one brought to front. The cast lets ??
            // choose between the two window types.
            if (ParametersOpen)
            {
                ((Window)mWindowParameters ?? mWindowDocu).Activate();
                return;
            }
            mWindowDocu = new WindowDocu(PcConfig.Instance.Parameters, type)
            {
                Owner = Window.GetWindow(this),
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            mWindowDocu.Closed += (o, a) => mWindowDocu = null;
            mWindowDocu.Show();
        }

        /// <summary>
        /// An open editor holds a copy of the project: it is shown, and the asked action waits
        /// until it is closed.
        /// </summary>
        private bool CheckEditorsClosed()
        {
            // Send, Receive, New and OpenFile all go through this check first. The editor is
            // raised before the warning box, so the user sees which window to close.
            if (ParametersOpen)
            {
                ((Window)mWindowParameters ?? mWindowDocu).Activate();
                MessageBox.Show(PcConfig.Instance.GetString("warning_parameters_open"), PcConfig.Instance.GetString("warning"), MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// True when there are no unsaved changes or the user agrees to lose them.
        /// </summary>
        private bool CheckChangesLost()
        {
            // Because of the short-circuit, the question is asked only when Dirty is set. Any
            // answer other than Yes keeps the changes and stops the action.
            return !PcConfig.Instance.Parameters.Dirty
                || MessageBox.Show(PcConfig.Instance.GetString("warning_changes_not_saved_continue"), PcConfig.Instance.GetString("warning"), MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes;
        }

        /// <summary>
        /// ShowDialog blocks until the window closes. Owner keeps it centred on, and modal to, the
        /// main window.
        /// </summary>
        private void ShowDialog(Window window)
        {
            window.Owner = Window.GetWindow(this);
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.ShowDialog();
        }

        /// <summary>
        /// Sends the project to the panel: errors of CheckErrorBehaviour stop, warnings are asked.
        /// </summary>
        public void Send()
        {
            // These are the same conditions that enable ucSend, so a call made while the tile
            // would be disabled does nothing. CheckEditorsClosed comes last, so its warning shows
            // only when all other conditions pass.
            if (!PcConfig.Instance.ApplicationEnabled || !PcConfig.Instance.Connected || PcConfig.Instance.SerialNumberError || PcConfig.Instance.LicenseTypeEndCustomer || !CheckEditorsClosed())
            {
                return;
            }
            List<SendMessage> messages = PcConfig.Instance.Parameters.CheckErrorBehaviour(false, PcConfig.Instance.ConnectedVersion, true, PcConfig.Instance.ConnectedNumber);
            // One error is enough to stop the send. Only the errors are listed; the warnings are
            // not shown in that case.
            if (messages.Exists(m => m.Error))
            {
                ShowDialog(new WindowSendMessages(messages.FindAll(m => m.Error), LoadMessage, true, PcConfig.Instance.GetString("parameters_send_error")));
                return;
            }
            if (messages.Count > 0)
            {
                // At this point the list holds only warnings. ShowDialog returns bool?, so closing
                // the window without confirming (false or null) cancels the send.
                WindowSendMessages warnings = new WindowSendMessages(messages, LoadMessage, false, PcConfig.Instance.GetString("parameters_send_warning"))
                {
                    Owner = Window.GetWindow(this),
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };
                if (warnings.ShowDialog() != true)
                {
                    return;
                }
            }
            // The upload window is reached only with no errors and either no warnings or confirmed
            // warnings.
            ShowDialog(new WindowUpload());
        }

        /// <summary>
        /// A message of the send check opens the editor on what it names.
        /// </summary>
        private void LoadMessage(object type, object parameter)
        {
            // Only messages whose type is a ParameterType lead to an editor; any other type does
            // nothing.
            if (type is ParameterType parameterType)
            {
                LoadComponent(parameterType, parameter);
            }
        }

        /// <summary>
        /// Reads the project from the panel, after asking when unsaved changes would be lost.
        /// </summary>
        public void Receive()
        {
            // Unlike Send, there is no end customer check, so receiving is allowed with that
            // licence.
            if (!PcConfig.Instance.ApplicationEnabled || !PcConfig.Instance.Connected || PcConfig.Instance.SerialNumberError || !CheckEditorsClosed())
            {
                return;
            }
            if (PcConfig.Instance.Parameters.Dirty)
            {
                WindowMessageBox question = new WindowMessageBox(PcConfig.Instance.GetString("warning"), PcConfig.Instance.GetString("warning_receive_parameters"))
                {
                    Owner = Window.GetWindow(this),
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };
                // As with the send warnings, only a true result goes on; cancelling or closing
                // keeps the unsaved project.
                if (question.ShowDialog() != true)
                {
                    return;
                }
            }
            ShowDialog(new WindowDownload());
        }

        /// <summary>
        /// Saves to the project file, or asks for one when there is none.
        /// </summary>
        public void Save()
        {
            // A null or empty project path, as with a project that has not been saved yet, goes
            // through the dialog instead.
            if (string.IsNullOrEmpty(PcConfig.Instance.ParameterFile))
            {
                SaveAs();
            }
            else
            {
                SaveParameters(PcConfig.Instance.ParameterFile);
            }
        }

        private void SaveAs()
        {
            // For a name N and extension E the filter reads "N (*.E)|*.E". That is one entry, so
            // the dialog offers only project files.
            SaveFileDialog saveDialog = new SaveFileDialog
            {
                Filter = string.Format("{0} (*.{1})|*.{1}", PcConfig.Instance.GetString("extension_name"), Constants.FILE_EXTENSION),
                DefaultExt = Constants.FILE_EXTENSION
            };
            // A default file name built from the central's name is proposed only when
            // StandardFileFormat is set; otherwise the field starts empty.
            if (PcConfig.Instance.StandardFileFormat)
            {
                saveDialog.FileName = PcConfig.Instance.GetDefaultFileName(string.Empty, PcConfig.Instance.Parameters.General.CentralName, true, string.Empty);
            }
            // Cancelling the dialog saves nothing and leaves the project path as it was.
            if (saveDialog.ShowDialog() == true)
            {
                SaveParameters(saveDialog.FileName);
            }
        }

        /// <summary>
        /// Writes the project (and its JSON when ExportJson is set) and makes it the project file.
        /// </summary>
        private void SaveParameters(string path)
        {
            // If writing fails, the method stops here: no JSON is exported and the project path is
            // not changed.
            if (!FileUtilities.SaveObjectToFile(path, PcConfig.Instance.Parameters))
            {
                MessageBox.Show(PcConfig.Instance.GetString("error_action"), PcConfig.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // A failed JSON export is only reported. The project file was written, so the path
            // below is still taken over.
            if (PcConfig.Instance.ExportJson && !FileUtilities.ExportJson(path, PcConfig.Instance.Parameters))
            {
                MessageBox.Show(PcConfig.Instance.GetString("error_export_json"), PcConfig.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // This runs only after a successful write, and passes the same Parameters object with
            // the path just written.
            PcConfig.Instance.SetParameters(PcConfig.Instance.Parameters, path, false, true);
        }

        /// <summary>
        /// Opens a project file, imports an old V2 file, or applies a CSV name file to the open
        /// project, by the file's extension.
        /// </summary>
        private void OpenFile(string path)
        {
            // GetExtension keeps the dot, for example "a.CSV" gives ".CSV" and then "CSV", which
            // matches "csv" ignoring case. A path without extension gives "" and falls through to
            // the project file branch.
            string extension = Path.GetExtension(path).TrimStart('.');
            if (extension.Equals("csv", StringComparison.OrdinalIgnoreCase))
            {
                List<CsvErrorWarning> errors = new List<CsvErrorWarning>();
                // The CSV is applied to the open Parameters object itself, not to a new one.
                if (!FileUtilities.ImportCsvFile(path, PcConfig.Instance.Parameters, errors))
                {
                    MessageBox.Show(PcConfig.Instance.GetString("error_action"), PcConfig.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                // The project path is not changed, so the change is marked as unsaved before the
                // open project is configured again.
                PcConfig.Instance.Parameters.Dirty = true;
                PcConfig.Instance.SetParametersConfigure(PcConfig.Instance.Parameters);
                // Rows reported here did not make the import fail. Each row is shown with its
                // error or warning label.
                if (errors.Count > 0)
                {
                    MessageBox.Show($"{PcConfig.Instance.GetString("csv_import_bad_rows")}{Environment.NewLine}{string.Join(Environment.NewLine, errors.Select(e => $"{PcConfig.Instance.GetString(e.Error ? "error" : "warning")} : {e.Value}"))}",
                        PcConfig.Instance.GetString("warning"), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            else if (extension.Equals(Constants.FILE_EXTENSION_LEGACY, StringComparison.OrdinalIgnoreCase))
            {
                List<List<byte>> chunks = new List<List<byte>>();
                List<string> errors = new List<string>();
                // The V2 file is parsed into a fresh Parameters object, so a failed import leaves
                // the open project as it was.
                Parameters parameters = new Parameters();
                if (!FileUtilities.GetChunksV2File(path, chunks, errors) || !parameters.ParseOldFile(chunks, errors))
                {
                    // The general error text heads the list, above the reasons collected while
                    // reading.
                    errors.Insert(0, PcConfig.Instance.GetString("error_action"));
                    MessageBox.Show(string.Join(Environment.NewLine, errors), PcConfig.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                // An empty path is passed instead of the V2 file's path.
                PcConfig.Instance.SetParameters(parameters, string.Empty, true, false);
                if (errors.Count > 0)
                {
                    // Errors collected during a successful parse are shown only as warnings, after
                    // the project was already set.
                    MessageBox.Show(string.Join(Environment.NewLine, errors), PcConfig.Instance.GetString("warning"), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            else if (FileUtilities.GetObjectFromFile(path, out Parameters parameters))
            {
                PcConfig.Instance.SetParameters(parameters, path, false, false);
            }
            else
            {
                MessageBox.Show(PcConfig.Instance.GetString("error_action"), PcConfig.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region Tiles
        private void New_Clicked(object sender, EventArgs e)
        {
            // Short-circuit: the question about unsaved changes is asked only when no editor is
            // open, and the wizard opens only after both checks pass.
            if (CheckEditorsClosed() && CheckChangesLost())
            {
                ShowDialog(new WindowWizard());
            }
        }

        private void OpenFile_Clicked(object sender, EventArgs e)
        {
            if (!CheckEditorsClosed())
            {
                return;
            }
            OpenFileDialog openDialog = new OpenFileDialog
            {
                Filter = string.Format("{0} (*.{1})|*.{1}|{2} (*.{3})|*.{3}|{4} (*.csv)|*.csv", PcConfig.Instance.GetString("extension_name"), Constants.FILE_EXTENSION,
                    PcConfig.Instance.GetString("extension_name_v2"), Constants.FILE_EXTENSION_LEGACY, PcConfig.Instance.GetString("extension_name_csv"))
            };
            // A CSV file renames within the open project; the others replace it.
            if (openDialog.ShowDialog() == true && (Path.GetExtension(openDialog.FileName).Equals(".csv", StringComparison.OrdinalIgnoreCase) || CheckChangesLost()))
            {
                OpenFile(openDialog.FileName);
            }
        }

        private void Save_Clicked(object sender, EventArgs e)
        {
            Save();
        }

        private void SaveAs_Clicked(object sender, EventArgs e)
        {
            SaveAs();
        }

        private void Parameters_Clicked(object sender, EventArgs e)
        {
            // The parameter editor opens on its General section, or moves there if it is already
            // open.
            LoadComponent(ParameterType.General, null);
        }

        private void Docu_Clicked(object sender, EventArgs e)
        {
            // When an editor is already open, it is only brought to front.
            LoadComponentDocu(ParameterTypeDocu.General);
        }

        private void PrintOverview_Clicked(object sender, EventArgs e)
        {
            ShowDialog(new WindowPrintOverview());
        }

        private void Send_Clicked(object sender, EventArgs e)
        {
            Send();
        }

        private void Receive_Clicked(object sender, EventArgs e)
        {
            Receive();
        }

        private void Periphery_Clicked(object sender, EventArgs e)
        {
            // This panel window and the ones below do not check the connection themselves. They
            // rely on the enabled state that CheckApplicationEnabled gives their tiles.
            ShowDialog(new WindowPeriphery());
        }

        private void DateTime_Clicked(object sender, EventArgs e)
        {
            ShowDialog(new WindowDateTime());
        }

        private void TechnicianMode_Clicked(object sender, EventArgs e)
        {
            ShowDialog(new WindowTechnicianMode());
        }

        private void PrinterFunction_Clicked(object sender, EventArgs e)
        {
            ShowDialog(new WindowPrinterFunction());
        }

        private void SerialNumber_Clicked(object sender, EventArgs e)
        {
            ShowDialog(new WindowSerialNumber());
        }

        private void SetLanguage_Clicked(object sender, EventArgs e)
        {
            ShowDialog(new WindowSetLanguage());
        }

        private void AnalogValues_Clicked(object sender, EventArgs e)
        {
            ShowDialog(new WindowAnalogValues());
        }

        private void DetectorTest_Clicked(object sender, EventArgs e)
        {
            ShowDialog(new WindowDetectorTest());
        }

        private void TestControl_Clicked(object sender, EventArgs e)
        {
            // The test control window gets the current project's Parameters object, so it works on
            // the project now open.
            ShowDialog(new WindowTestControl(PcConfig.Instance.Parameters));
        }

        private void Soteria_Clicked(object sender, EventArgs e)
        {
            ShowDialog(new WindowSoteria());
        }

        private void VirtualPanel_Clicked(object sender, EventArgs e)
        {
            ShowDialog(new WindowVirtualPanel());
        }

        private void UI_Clicked(object sender, EventArgs e)
        {
            ShowDialog(new WindowUIMain());
        }

        private void Cloud_Clicked(object sender, EventArgs e)
        {
            ShowDialog(new WindowCloudMain());
        }

        private void Renbelia_Clicked(object sender, EventArgs e)
        {
            ShowDialog(new WindowRenbeliaMain());
        }

        private void LicenseInfo_Clicked(object sender, EventArgs e)
        {
            // This tile is never disabled by CheckApplicationEnabled, so this window can open in
            // every state.
            ShowDialog(new WindowLicenseInfo());
        }
        #endregion
    }
}
