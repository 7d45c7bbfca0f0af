/*
 * Provides a modal editor for one module of a parameter set. It edits a deep clone, shows the
 * matching module's own GUI control, and enables OK from that control's validity events. Closing
 * after OK writes the clone back through `SetParameters`. Closing any other way asks for
 * confirmation and discards the changes.
 */
using MisaVia;
using MD2400v3.ProgramUI.Data.Parameters;
using MD2400v3.ProgramUI.Gui.UserControls;
using MD2400v3.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Media.Animation;

namespace MD2400v3.ProgramUI.Gui.Windows
{
    /// <summary>
    /// Interaction logic for WindowUIParameter.xaml
    /// </summary>
    public partial class WindowUIParameter : WindowBaseUI
    {
        private bool mAccepted = false;
        private ParametersUI mParameter = null;
        private ParameterUIModule mModule = null;

        public WindowUIParameter(ParametersUI parameter, ParameterUIModule module)
        {
            InitializeComponent();

            mAccepted = false;

            // The window works on a clone, so cancelling leaves the shared parameters untouched.
            mParameter = ObjectUtilities.CloneObject(parameter);
            mModule = module;

            // get the correct UI element
            var elements = new List<ParameterUIModule>();
            elements.Add(mParameter.GeneralModule);
            elements.AddRange(mParameter.Modules);

            foreach (var element in elements)
            {
                // The matching module is looked up by name inside the clone, so the editor binds
                // the cloned module rather than the passed one. If no name matches, the content
                // area stays empty.
                if (element.ModuleName.Equals(module.ModuleName))
                {
                    var control = element.Gui;
                    // The control's validity events toggle OK, so invalid input cannot be
                    // accepted.
                    control.CheckValid += Gui_CheckValid;
                    borderContent.Child = control;
                    break;
                }
            }

            Closing += WindowParameter_Closing;
        }

        private void Gui_CheckValid(object sender, bool e)
        {
            btnAccept.IsEnabled = e;
        }

        private void WindowParameter_Closing(object sender, CancelEventArgs e)
        {
            if (!mAccepted)
            {
                if (MessageBox.Show(Singleton<PcConfig>.Instance.GetString("warning_close_parameters_cancel"), Singleton<PcConfig>.Instance.GetString("warning"), MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                {
                    // Cancelling the close keeps the window open with its edits intact.
                    e.Cancel = true;
                    return;
                }
            }
            else
            {
                // Only an accepted close commits the clone, with `false` and an empty file name.
                Singleton<UIConfig>.Instance.SetParameters(mParameter, false, "");
            }
        }

        protected override void LanguageChanged(object sender)
        {
            Title = Singleton<PcConfig>.Instance.GetString(string.Format("ui_{0}", mModule.ModuleName));
            btnAccept.Content = Singleton<PcConfig>.Instance.GetString("ok");
            btnCancel.Content = Singleton<PcConfig>.Instance.GetString("cancel");
        }

        private void btnAccept_Click(object sender, RoutedEventArgs e)
        {
            // The flag must be set before `Close`, because the `Closing` handler reads it to
            // decide whether to commit.
            mAccepted = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
