/*
 * Lets the user edit a cloned Parameters object, one configuration page at a time, inside
 * borderContent. Each side icon builds a page bound to the clone. The shown page can be replaced
 * only after it reports itself Validated, and its CheckValid event enables or disables Accept. The
 * Closing handler decides the outcome: an accepted clone is handed to
 * PcConfig.SetParametersConfigure. Edits that were not accepted are discarded, after a
 * confirmation prompt unless ForceClose is set.
 */
using MisaVia;
using MD2400v3.Data;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.Pages;
using MD2400v3.Gui.UserControls;
using MD2400v3.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace MD2400v3.Gui.Windows
{
    /// <summary>
    /// Lógica de interacción para WindowParameters.xaml
    /// </summary>
    public partial class WindowParameters : WindowBase
    {
        /// <summary>
        /// Only the Accept button sets this; the Closing handler reads it to choose between
        /// committing and discarding.
        /// </summary>
        private bool mAccepted;
        /// <summary>
        /// The caller's Dirty flag at construction, restored onto an accepted clone that was not
        /// edited, so accepting does not clear pending changes.
        /// </summary>
        private bool mDirty;
        /// <summary>
        /// Working copy that every page edits, so the caller's object stays untouched unless the
        /// user accepts.
        /// </summary>
        private Parameters mParameter;
        /// <summary>
        /// The ten icons, walked in SelectConfiguringPart so that only the chosen one is marked
        /// Selected.
        /// </summary>
        private List<UserControlParameterIcon> mItems;
        /// <summary>
        /// Icon whose page is currently shown; null until the first page is loaded.
        /// </summary>
        private UserControlParameterIcon mCurrent;

        /// <summary>
        /// When true, closing with unaccepted edits skips the confirmation prompt and drops the
        /// edits silently.
        /// </summary>
        public bool ForceClose { get; set; }

        public WindowParameters(Parameters parameter, ParameterType initialType, object initialParameter) : base(false, false, false)
        {
            InitializeComponent();
            ForceClose = false;
            mParameter = ObjectUtilities.CloneObject(parameter);
            // Clearing Dirty on the clone means it later reflects only edits made in this window.
            mParameter.Dirty = false;
            mAccepted = false;
            mDirty = parameter.Dirty;
            mItems = new List<UserControlParameterIcon>
            {
                ucGeneral,
                ucToken,
                ucAdvanced,
                ucPeriphery,
                ucZone,
                ucGroup,
                ucLevel,
                ucDetector,
                ucOutput,
                ucControl
            };

            // Runs while mCurrent is null and borderContent is empty, so the initial selection
            // cannot be blocked by validation.
            LoadComponent(initialType, initialParameter);
            Closing += WindowConfigureParameters_Closing;
        }

        private void WindowConfigureParameters_Closing(object sender, CancelEventArgs e)
        {
            if (!mAccepted)
            {
                // Edits that were not accepted trigger a warning. Answering No cancels the close
                // so the user keeps editing; Yes lets the window close and the clone is dropped.
                if (mParameter.Dirty && !ForceClose)
                {
                    if (MessageBox.Show(Singleton<PcConfig>.Instance.GetString("warning_close_parameters_cancel"), Singleton<PcConfig>.Instance.GetString("warning"),
                        MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }
            else
            {
                // Example: the caller's object was already dirty (mDirty true) and the user
                // accepts without editing. The clone's Dirty is false, so it is set back to true
                // before being stored. If the clone was edited, its own true flag is kept.
                if (!mParameter.Dirty)
                {
                    mParameter.Dirty = mDirty;
                }
                Singleton<PcConfig>.Instance.SetParametersConfigure(mParameter);
            }
        }
        protected override void OnContentRendered(EventArgs e)
        {
            Focus();
            base.OnContentRendered(e);
        }
        protected override void LanguageChanged(object sender)
        {
            Title = Singleton<PcConfig>.Instance.GetString("configuration_parameters");
            ucGeneral.Text = Singleton<PcConfig>.Instance.GetString("general");
            ucToken.Text = Singleton<PcConfig>.Instance.GetString("token");
            ucAdvanced.Text = Singleton<PcConfig>.Instance.GetString("advanced");
            ucPeriphery.Text = Singleton<PcConfig>.Instance.GetString("periphery");
            ucGroup.Text = Singleton<PcConfig>.Instance.GetString("group");
            ucZone.Text = Singleton<PcConfig>.Instance.GetString("zone");
            ucLevel.Text = Singleton<PcConfig>.Instance.GetString("level");
            ucDetector.Text = Singleton<PcConfig>.Instance.GetString("detector");
            ucOutput.Text = Singleton<PcConfig>.Instance.GetString("output");
            ucControl.Text = Singleton<PcConfig>.Instance.GetString("control");
            btnAccept.Content = Singleton<PcConfig>.Instance.GetString("ok");
            btnCancel.Content = Singleton<PcConfig>.Instance.GetString("cancel");
            ttAccept.Content = Singleton<PcConfig>.Instance.GetString("ok_parameters_tt");
            ttCancel.Content = Singleton<PcConfig>.Instance.GetString("cancel_parameters_tt");
        }
        /// <summary>
        /// Opens the page that matches type. For Periphery, Zone, Group, Level and Detector,
        /// parameter is passed through an "as" cast, so an object of another type reaches the
        /// page's load method as null. For Control, parameter is unboxed to int, which throws if it
        /// is null or not an int. General, Advanced, Token and Output ignore parameter. A type with
        /// no case opens no page.
        /// </summary>
        public void LoadComponent(ParameterType type, object parameter)
        {
            switch (type)
            {
                case ParameterType.General:
                    SelectConfiguringPart(ucGeneral, new PageParameterOptions(mParameter));
                    break;
                case ParameterType.Advanced:
                    SelectConfiguringPart(ucAdvanced, new PageParameterAdvanced(mParameter));
                    break;
                case ParameterType.Token:
                    SelectConfiguringPart(ucToken, new PageParameterToken(mParameter));
                    break;
                case ParameterType.Periphery:
                    PageParameterPeriphery page = new PageParameterPeriphery(mParameter);
                    page.LoadPeripheryExtern(parameter as Periphery);
                    SelectConfiguringPart(ucPeriphery, page);
                    break;
                case ParameterType.Zone:
                    PageParameterZone page2 = new PageParameterZone(mParameter);
                    page2.LoadZoneExtern(parameter as Zone);
                    SelectConfiguringPart(ucZone, page2);
                    break;
                case ParameterType.Group:
                    PageParameterGroup page3 = new PageParameterGroup(mParameter);
                    page3.LoadGroup(parameter as Group);
                    SelectConfiguringPart(ucGroup, page3);
                    break;
                case ParameterType.Level:
                    PageParameterLevel page4 = new PageParameterLevel(mParameter);
                    page4.LoadLevelExtern(parameter as DetectorLevel);
                    SelectConfiguringPart(ucLevel, page4);
                    break;
                case ParameterType.Detector:
                    PageParameterDetector page5 = new PageParameterDetector(mParameter);
                    page5.LoadDetectorExtern(parameter as Data.Parameters.Detector);
                    SelectConfiguringPart(ucDetector, page5);
                    break;
                case ParameterType.Output:
                    SelectConfiguringPart(ucOutput, new PageParameterOutput(mParameter));
                    break;
                case ParameterType.Control:
                    PageParameterControl page7 = new PageParameterControl(mParameter);
                    page7.LoadControlExtern((int)parameter);
                    SelectConfiguringPart(ucControl, page7);
                    break;
            }
        }
        /// <summary>
        /// Clicking the icon that is already current does nothing, and the newly built control is
        /// discarded. A switch is also refused, leaving both the icon selection and the page
        /// unchanged, while the shown page is not Validated.
        /// </summary>
        private void SelectConfiguringPart(UserControlParameterIcon item, UserControlBase control)
        {
            if (mCurrent != item)
            {
                if (borderContent.Child == null || (borderContent.Child as UserControlBase).Validated)
                {
                    foreach (UserControlParameterIcon icon in mItems)
                    {
                        icon.Selected = icon.Equals(item);
                    }
                    mCurrent = item;
                    // Subscribing before the control is shown lets the page drive the Accept
                    // button as soon as it reports validity.
                    control.CheckValid += ConfigurePart_CheckValid;
                    borderContent.Child = control;
                }
            }
        }

        private void ConfigurePart_CheckValid(object sender, bool e)
        {
            btnAccept.IsEnabled = e;
        }
        /// <summary>
        /// Each icon click builds a fresh page on the shared clone. Unlike LoadComponent, these
        /// handlers preload no specific item into the page.
        /// </summary>
        private void General_Clicked(object sender, EventArgs e)
        {
            SelectConfiguringPart(sender as UserControlParameterIcon, new PageParameterOptions(mParameter));
        }
        private void Token_Clicked(object sender, EventArgs e)
        {
            SelectConfiguringPart(sender as UserControlParameterIcon, new PageParameterToken(mParameter));
        }
        private void Advanced_Clicked(object sender, EventArgs e)
        {
            SelectConfiguringPart(sender as UserControlParameterIcon, new PageParameterAdvanced(mParameter));
        }
        private void Periphery_Clicked(object sender, EventArgs e)
        {
            SelectConfiguringPart(sender as UserControlParameterIcon, new PageParameterPeriphery(mParameter));
        }
        private void Zone_Clicked(object sender, EventArgs e)
        {
            SelectConfiguringPart(sender as UserControlParameterIcon, new PageParameterZone(mParameter));
        }
        private void Group_Clicked(object sender, EventArgs e)
        {
            SelectConfiguringPart(sender as UserControlParameterIcon, new PageParameterGroup(mParameter));
        }
        private void Level_Clicked(object sender, EventArgs e)
        {
            SelectConfiguringPart(sender as UserControlParameterIcon, new PageParameterLevel(mParameter));
        }
        private void Detector_Clicked(object sender, EventArgs e)
        {
            SelectConfiguringPart(sender as UserControlParameterIcon, new PageParameterDetector(mParameter));
        }
        private void Output_Clicked(object sender, EventArgs e)
        {
            SelectConfiguringPart(sender as UserControlParameterIcon, new PageParameterOutput(mParameter));
        }
        private void Control_Clicked(object sender, EventArgs e)
        {
            SelectConfiguringPart(sender as UserControlParameterIcon, new PageParameterControl(mParameter));
        }
        private void btnAccept_Click(object sender, RoutedEventArgs e)
        {
            // The flag must be set before Close, because Close raises Closing, which reads it to
            // commit the clone.
            mAccepted = true;
            Close();
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Whether to confirm discarding edits is left to the Closing handler.
            Close();
        }
    }
}
