/*
 * Lets the user pick one detector type and applies it to every detector passed in. Each detector
 * is marked as scanned OK, and then the parameters are flagged as changed. The window closes
 * without setting a dialog result, so ShowDialog returns false even after the change is applied.
 */
using MisaVia;
using MisaVia.Detector;
using MD2400v3.Data.Parameters;
using MD2400v3.Utilities;
using System;
using System.Collections.Generic;
using System.Windows;

namespace MD2400v3.Gui.Windows
{
    /// <summary>
    /// Interaction logic for WindowSelectDetectorType.xaml
    /// </summary>
    public partial class WindowSelectDetectorType : WindowBase
    {
        private Parameters mParameter;
        private List<Detector> mDetector;

        public WindowSelectDetectorType(Parameters parameter, List<DetectorType> types, List<Detector> detector) :
            base(false, false, false)
        {
            InitializeComponent();

            mParameter = parameter;
            mDetector = detector;
            // The combo box shows each type's Name property, while the items themselves stay
            // DetectorType objects.
            cbDetectorType.DisplayMemberPath = "Name";
            foreach (DetectorType type in types)
            {
                cbDetectorType.Items.Add(type);
            }
            // The first type is preselected, so Apply acts on a selection without the user
            // touching the combo box.
            cbDetectorType.SelectedIndex = 0;
        }

        protected override void LanguageChanged(Object sender)
        {
            Title = Singleton<PcConfig>.Instance.GetString("select_detector_type");
            lblDetectorType.Content = Singleton<PcConfig>.Instance.GetString("type");
            btnApply.Content = Singleton<PcConfig>.Instance.GetString("apply");
            ttDetectorType.Content = Singleton<PcConfig>.Instance.GetString("type_detector_tt");
        }

        private void btnApply_Click(Object sender, RoutedEventArgs e)
        {
            foreach (var detector in mDetector)
            {
                // CloneObject runs once per detector, so the combo box item itself is not handed
                // to ChangeDetectorType.
                mParameter.ChangeDetectorType(detector, ObjectUtilities.CloneObject(cbDetectorType.SelectedItem as DetectorType), false);
                detector.Scanned = Data.ScannedStatus.OK;
            }
            // Dirty is set only once, after every detector in the list has been changed.
            if (mParameter != null)
            {
                mParameter.Dirty = true;
            }
            Close();
        }
    }
}
