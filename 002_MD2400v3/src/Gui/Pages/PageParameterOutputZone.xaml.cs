/*
 * Builds the editable list of outputs that belong to one zone and writes name edits back to the
 * shared Parameters. The constructor collects entries from the zone's detectors in three module
 * passes, then adds one entry per distinct sirene group and sorts by address before binding. Each
 * row's text box raises tbName_TextChanged. That handler either renames the detector or stores the
 * name in an action value in Parameters.Blob, and it marks Parameters dirty on accepted edits.
 */
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.UserControls;
using MD2400v3.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace MD2400v3.Gui.Pages
{
    /// <summary>
    /// Platzhalter-Klasse für Benutzeroberflächen-Element
    /// </summary>
    public partial class PageParameterOutputZone : UserControlBase
    {
        /// <summary>
        /// Bezug auf die Meldergruppe
        /// </summary>
        private Zone mZone;

        /// <summary>
        /// Bezug auf die in MD2400v3 bearbeiteten Blob-Parameter
        /// </summary>
        private Parameters mParameter;

        /// <summary>
        /// Konstruktor PageParameterOutputZone
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="zone"></param>
        public PageParameterOutputZone(Parameters parameter, Zone zone)
        {
            InitializeComponent();
            mParameter = parameter;
            mZone = zone;
            List<OutputValue> controls = new List<OutputValue>();
            // The passes are independent, so a detector whose type lists more than one of these
            // modules gets one entry per matching module.
            List<Detector> detector = mParameter.Detectors.FindAll(d => d.Zone == zone.Address && d.Type.ControlModulesV3.Contains(ControlModuleV3.Intern1));
            foreach (Detector det in detector)
                controls.Add(new OutputValue(det, false, det.Name, det.Name));
            detector = mParameter.Detectors.FindAll(d => d.Zone == zone.Address && d.Type.ControlModulesV3.Contains(ControlModuleV3.DetectorLed));
            foreach (Detector det in detector)
                controls.Add(new OutputValue(det, false, det.Name, det.Name));
            detector = mParameter.Detectors.FindAll(d => d.Zone == zone.Address && d.Type.ControlModulesV3.Contains(ControlModuleV3.CONTROL_MODULE_RELAIS_16));
            foreach (Detector det in detector)
            {
                string name = string.Empty;
                // A lookup with false as the last argument may return null, and the entry then
                // starts with an empty name.
                ActionValue av = mParameter.Blob.GetActionValue(ControlModuleV3.CONTROL_MODULE_RELAIS_16, mParameter.Token.CentralNumber, det.Address, det.Zone, 0, string.Empty, false);
                if (av != null)
                    name = av.Name;
                controls.Add(new OutputValue(det, true, det.Name, name, ControlModuleV3.CONTROL_MODULE_RELAIS_16));
            }
            // Each nonzero sirene group number is taken once; for example, detectors in groups 2,
            // 2 and 5 yield entries for 2 and 5.
            IEnumerable<int> sirenes = mParameter.Detectors.FindAll(d => d.Type.SireneGroup && d.SireneGroup != 0 && d.Zone == mZone.Address).Select(det => det.SireneGroup).Distinct();
            foreach (int sirene in sirenes)
            {
                string name = string.Empty;
                ActionValue av = mParameter.Blob.GetActionValue(ControlModuleV3.CONTROL_MODULE_SIRENE_GROUP, mParameter.Token.CentralNumber, sirene, zone.Address, 0, string.Empty, false);
                if (av != null)
                    name = av.Name;
                // The entry gets a new Detector whose address is the sirene group number, so
                // sorting and the lookup in tbName_TextChanged use that number as the call above
                // does.
                controls.Add(new OutputValue(new Detector(mZone.Address, sirene, true) { Type = new MisaVia.Detector.Xp100DbSounder() }, true, $"{Singleton<PcConfig>.Instance.GetString("sirene_group")} {sirene}", name, ControlModuleV3.CONTROL_MODULE_SIRENE_GROUP));
            }
            // List.Sort is not stable, so entries that share an address, such as a detector and a
            // sirene group with the same number, have no fixed order.
            controls.Sort((x, y) => x.Detector.Address.CompareTo(y.Detector.Address));
            lbDetectors.ItemsSource = controls;
        }

        /// <summary>
        /// Sprache wurde geändert
        /// </summary>
        /// <param name="sender"></param>
        protected override void LanguageChanged(object sender)
        {
            lblProperties.Content = Singleton<PcConfig>.Instance.GetString("properties");
        }

        /// <summary>
        /// Name des Detektors oder der Controlmodules geändert
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbName_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            OutputValue outputValue = textBox.DataContext as OutputValue;
            // Runs on every keystroke, so each valid intermediate text is written back, with
            // trailing spaces trimmed before validation and storage.
            if (outputValue.ActionValue)
            {
                bool result = ValidationUtilities.ValidateTextEmptyNoSpecial(textBox.Text.TrimEnd());
                textBox.Template = this.FindResource(result ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
                if (result)
                {
                    // Called with true as the last argument and used without a null check, so this
                    // path relies on getting an action value for the entry's module, address and
                    // zone.
                    ActionValue av = mParameter.Blob.GetActionValue(outputValue.Module.Value, mParameter.Token.CentralNumber, outputValue.Detector.Address, outputValue.Detector.Zone, 0, string.Empty, true);
                    av.Name = textBox.Text.TrimEnd();
                    // An action value that reports CheckRemove after renaming is removed from
                    // Blob.ActionValues, and Dirty is set even when the name did not change.
                    if (av.CheckRemove)
                        mParameter.Blob.ActionValues.Remove(av);
                    mParameter.Dirty = true;
                }
            }
            else
            {
                bool result = ValidationUtilities.ValidateText(textBox.Text.TrimEnd(), false);
                textBox.Template = this.FindResource(result ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
                // Unlike the action-value branch, the detector is renamed and marked dirty only
                // when the trimmed text differs from its current name. ValueName is updated too so
                // the row shows the new name.
                if (result && !(string.Equals(outputValue.Detector.Name, textBox.Text.TrimEnd())))
                {
                    outputValue.Detector.Name = textBox.Text.TrimEnd();
                    outputValue.ValueName = outputValue.Detector.Name;
                    mParameter.Dirty = true;
                }
            }
        }
    }
}
