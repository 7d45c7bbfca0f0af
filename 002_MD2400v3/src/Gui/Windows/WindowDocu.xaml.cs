/*
 * Lets the user edit the documentation part of a parameter set on a private copy, one page at a
 * time: general data, notes and LCD texts. The constructor clones the parameters, clears the
 * copy's dirty flag and opens the requested page. The icons swap pages, but only when the page
 * shown now reports itself validated. Nothing reaches the shared configuration until the window
 * closes after OK or CloseForced. Closing without OK after edits asks for confirmation first.
 */
using MisaVia;
using MD2400v3.Data;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.Pages;
using MD2400v3.Gui.UserControls;
using MD2400v3.Utilities;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.Gui.Windows
{
    public partial class WindowDocu : WindowBase
    {
        private bool mAccepted;
        private bool mDirty;
        private Parameters mParameter;
        private List<UserControlParameterIcon> mItems;
        private UserControlParameterIcon mCurrent;

        public WindowDocu(Parameters parameter, ParameterTypeDocu initialType) : base(false, false, false)
        {
            this.InitializeComponent();

            // Pages work on this clone, so cancelling leaves the shared parameters untouched. Its
            // Dirty flag is reset so that it records only the edits made in this window.
            this.mParameter = parameter.CloneObject();
            this.mParameter.Dirty = false;
            // Remembers the shared dirty state, so an accepted but unchanged copy can hand it back
            // on close instead of clearing it.
            this.mDirty = PcConfig.Instance.Parameters.Dirty;
            this.mAccepted = false;
            this.mItems = new List<UserControlParameterIcon>()
            {
                this.ucGeneral, this.ucNotes, this.ucEvents
            };
            this.LoadComponent(initialType);
            this.Closing += this.WindowDocu_Closing;
        }

        protected override void LanguageChanged(object sender)
        {
            this.Title = PcConfig.Instance.GetString("docu");
            this.ucGeneral.Text = PcConfig.Instance.GetString("general");
            this.ucNotes.Text = PcConfig.Instance.GetString("notes");
            this.ucEvents.Text = "LCD";
            this.btnAccept.Content = PcConfig.Instance.GetString("ok");
            this.btnCancel.Content = PcConfig.Instance.GetString("cancel");
            this.ttAccept.Content = PcConfig.Instance.GetString("ok_parameters_tt");
            this.ttCancel.Content = PcConfig.Instance.GetString("cancel_parameters_tt");
        }

        /// <summary>
        /// Marks the window as accepted, so the closing handler stores the copy without asking.
        /// </summary>
        public void CloseForced()
        {
            this.mAccepted = true;
            this.Close();
        }

        /// <summary>
        /// A type outside these three cases leaves the content panel empty.
        /// </summary>
        private void LoadComponent(ParameterTypeDocu type)
        {
            switch (type)
            {
                case ParameterTypeDocu.General:
                    this.SelectConfiguringPart(this.ucGeneral, new PageDocuGeneral(this.mParameter));
                    break;
                case ParameterTypeDocu.Lcd:
                    this.SelectConfiguringPart(this.ucEvents, new PageDocuEvents(this.mParameter));
                    break;
                case ParameterTypeDocu.Notes:
                    this.SelectConfiguringPart(this.ucNotes, new PageDocuNotes(this.mParameter));
                    break;
            }
        }

        /// <summary>
        /// Switches to the given icon's page unless that icon is already current or the page shown
        /// now is not validated. In either of those cases the new control is not added and the
        /// selection stays as it was.
        /// </summary>
        private void SelectConfiguringPart(UserControlParameterIcon item, UserControlBase control)
        {
            if (this.mCurrent != item)
            {
                if (this.pnlContent.Children.Count == 0 || (this.pnlContent.Children[0] as UserControlBase).Validated)
                {
                    foreach (UserControlParameterIcon thisItem in this.mItems)
                    {
                        thisItem.Selected = thisItem.Equals(item);
                    }
                    this.mCurrent = item;
                    // Each new page wires its validity into the OK button, so an invalid page
                    // disables accepting.
                    control.CheckValid += this.ConfigurePart_CheckValid;
                    this.pnlContent.Children.Clear();
                    this.pnlContent.Children.Add(control);
                }
            }
        }

        private void ConfigurePart_CheckValid(object sender, bool e)
        {
            this.btnAccept.IsEnabled = e;
        }

        private void WindowDocu_Closing(object sender, CancelEventArgs e)
        {
            // Without OK, a changed copy needs a Yes to the warning, and any other answer keeps
            // the window open. An unchanged copy closes without a prompt.
            if (!this.mAccepted)
            {
                if (this.mParameter.Dirty && MessageBox.Show(PcConfig.Instance.GetString("warning_close_parameters_cancel"), PcConfig.Instance.GetString("warning"), MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                {
                    e.Cancel = true;
                    return;
                }
            }
            else
            {
                // An untouched copy takes the dirty state the shared parameters had when the
                // window opened, so storing it does not mask earlier unsaved changes.
                if (!this.mParameter.Dirty)
                {
                    this.mParameter.Dirty = this.mDirty;
                }
                PcConfig.Instance.SetParametersConfigure(this.mParameter);
            }
        }

        private void General_Clicked(object sender, System.EventArgs e)
        {
            this.SelectConfiguringPart(sender as UserControlParameterIcon, new PageDocuGeneral(this.mParameter));
        }

        private void Notes_Clicked(object sender, System.EventArgs e)
        {
            this.SelectConfiguringPart(sender as UserControlParameterIcon, new PageDocuNotes(this.mParameter));
        }

        private void Events_Clicked(object sender, System.EventArgs e)
        {
            this.SelectConfiguringPart(sender as UserControlParameterIcon, new PageDocuEvents(this.mParameter));
        }

        private void btnAccept_Click(object sender, RoutedEventArgs e)
        {
            this.mAccepted = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
