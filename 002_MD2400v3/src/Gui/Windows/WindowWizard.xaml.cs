/*
 * Runs the new-project wizard over one shared Parameters object that every page edits. The pages
 * sit in a list whose order is the step order, each paired with its sidebar icon; mCurrent indexes
 * that list and LoadControl swaps the visible page and icon. Pages report validity through
 * CheckValid to enable the buttons, and Next moves on only when the page's NextCallBack agrees.
 * Moving past the last page asks for confirmation, adds control lines and ESPA messages, hands the
 * parameters to PcConfig and closes; mFinished lets that close pass without the exit warning.
 */
namespace MD2400v3.Gui.Windows
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.ComponentModel;
	using System.Windows.Controls;

	using MisaVia;
	using static MisaVia.Delegates;
	using MisaVia.Detector;
	using MisaVia.Protocol;

	using MD2400v3.Data;
	using MD2400v3.Data.Parameters;
	using MD2400v3.Gui.Pages;
	using MD2400v3.Gui.UserControls;
	using MD2400v3.Utilities;

	/// <summary>
	/// Interaction logic for WindowWizard.xaml
	/// </summary>
	public partial class WindowWizard : WindowBase
	{
		private Parameters mParameter;
		/// <summary>
		/// Set only after the parameters are handed to PcConfig; while false, closing asks the user
		/// to confirm.
		/// </summary>
		private bool mFinished;
		private int mCurrent;
		private List<Tuple<PageWizard, UserControlParameterIcon>> mPages;

		public WindowWizard() : base (false, false, false)
		{
			// Init and factory evacuation 
			this.InitializeComponent();

			this.mParameter = new Parameters();
			this.mParameter.InitMinimalConfiguration(false, false, true, true);
			this.mParameter.FactoryEvacuationControl(this.mParameter.Token.CentralNumber);

			this.mFinished = false;

			// Paint controls first time
			this.ucGeneral.BackGroundSelected = Constants.SelectionColorWizard;
			this.ucToken.BackGroundSelected = Constants.SelectionColorWizard;
			this.ucZone.BackGroundSelected = Constants.SelectionColorWizard;
			this.ucDetectors.BackGroundSelected = Constants.SelectionColorWizard;
			this.ucGroup.BackGroundSelected = Constants.SelectionColorWizard;

			// List order is the step order; Item1 is the page and Item2 its sidebar icon.
			this.mPages = new List<Tuple<PageWizard, UserControlParameterIcon>>();
			this.mPages.Add(Tuple.Create<PageWizard, UserControlParameterIcon>(new PageWizardGeneral(this.mParameter), this.ucGeneral));
			this.mPages.Add(Tuple.Create<PageWizard, UserControlParameterIcon>(new PageWizardToken(this.mParameter), this.ucToken));
			this.mPages.Add(Tuple.Create<PageWizard, UserControlParameterIcon>(new PageWizardZone(this.mParameter), this.ucZone));
			this.mPages.Add(Tuple.Create<PageWizard, UserControlParameterIcon>(new PageWizardDetector(this.mParameter), this.ucDetectors));
			this.mPages.Add(Tuple.Create<PageWizard, UserControlParameterIcon>(new PageWizardGroup(this.mParameter), this.ucGroup));
			this.mPages.Add(Tuple.Create<PageWizard, UserControlParameterIcon>(new PageWizardOutput(this.mParameter), this.ucOutput));

			// Events
			this.Closing += this.WindowWizard_Closing;
			foreach (Tuple<PageWizard, UserControlParameterIcon> item in this.mPages)
			{
				// Every page shares this one handler, so validity of the visible page drives both
				// buttons.
				item.Item1.CheckValid += this.PageWizard_CheckValid;
			}

			this.LoadControl(0);
		}

		protected override void LanguageChanged(object sender)
		{
			base.Title = Singleton<PcConfig>.Instance.GetString("new_project");

			// With six pages, mCurrent 5 gives "finish" and any lower index gives "next".
			this.btnNext.Content = Singleton<PcConfig>.Instance.GetString(this.mCurrent < this.mPages.Count - 1 ? "next" : "finish");
			this.btnPrevious.Content = Singleton<PcConfig>.Instance.GetString("previous");

			this.ucGeneral.Text = Singleton<PcConfig>.Instance.GetString("general");
			this.ucToken.Text = Singleton<PcConfig>.Instance.GetString("token");
			this.ucZone.Text = Singleton<PcConfig>.Instance.GetString("zone");
			this.ucDetectors.Text = Singleton<PcConfig>.Instance.GetString("detector");
			this.ucGroup.Text = Singleton<PcConfig>.Instance.GetString("group");
			this.ucOutput.Text = Singleton<PcConfig>.Instance.GetString("output");
		}

		private void WindowWizard_Closing(object sender, CancelEventArgs e)
		{
			// Check exit without finished wizard
			if (!this.mFinished && MessageBox.Show(Singleton<PcConfig>.Instance.GetString("warning_wizard"), Singleton<PcConfig>.Instance.GetString("warning"), MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
			{
				// Cancelling keeps the wizard open when the user does not answer Yes.
				e.Cancel = true;
			}
		}

		private void PageWizard_CheckValid(object sender, bool e)
		{
			this.btnNext.IsEnabled = e;
			this.btnPrevious.IsEnabled = e;
			// The first page has nowhere to go back to, so Previous stays disabled whatever the
			// page reports.
			if (this.mCurrent == 0)
			{
				this.btnPrevious.IsEnabled = false;
			}
		}

		private void LoadControl(int index)
		{
			// An index equal to the page count, reached by Next on the last page, starts the
			// finishing step instead.
			if (index < this.mPages.Count)
			{
				this.mCurrent = index;
				// Only one page is shown at a time, so the panel is emptied before the new page
				// goes in.
				this.pnlContent.Children.Clear();
				this.pnlContent.Children.Add(this.mPages[index].Item1);
				// Refresh
				this.mPages[index].Item1.LoadControl();
				// Validation runs after LoadControl so it checks the freshly loaded values.
				this.mPages[index].Item1.TriggerValidation();
				// Style control
				for (int i = 0; i < this.mPages.Count; i++)
				{
					this.mPages[i].Item2.Selected = i == index;
				}
				// Re-applied on every page change so Next turns into Finish on the last page.
				this.LanguageChanged(this);
			}
			else
			{
				bool save = false;
				if (MessageBox.Show(Singleton<PcConfig>.Instance.GetString("warning_wizard_finish"), Singleton<PcConfig>.Instance.GetString("warning"), MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
				{
					List<string> warnings = new List<string>();

					// Detectors
					for (int i = 1; i <= 16; i++)
					{
						if (this.mParameter.Detectors.Exists(d => d.Type.Image == DetectorTypeIcon.SOUNDER && d.Zone == i && d.Type.SireneGroup && d.SireneGroup == 126))
						{
							ControlLine line = new ControlLine(1, this.mParameter.Token.CentralNumber);
							line.Module = ControlModuleV3.CONTROL_MODULE_SIRENE_FLASH;
							line.Zone = i;
							line.Address = 126;
							line.UpdateValues(ControlModuleV3.S126, true);
							line.Flags = Utils.SetBit(0, 17, true);
							this.mParameter.ControlLines.Add(line);
						}
					}
					// Panel
					List<Detector> detectors = this.mParameter.Detectors.FindAll(d => d.Type.ControlModulesV3.Contains(ControlModuleV3.ECL_PANEL));
					foreach (var item in detectors)
					{
						ControlLine line = new ControlLine(1, this.mParameter.Token.CentralNumber);
						line.Module = ControlModuleV3.ECL_PANEL;
						line.Zone = item.Zone;
						line.Address = item.Address;
						line.UpdateValues(ControlModuleV3.S126, true);
						line.Flags = Utils.SetBit(0, 0, true);
						this.mParameter.ControlLines.Add(line);
					}
					// MCP PLUS
					detectors = this.mParameter.Detectors.FindAll(d => d.Type.ControlModulesV3.Contains(ControlModuleV3.ECL_MCPPLUS));
					foreach (var item in detectors)
					{
						ControlLine line = new ControlLine(1, this.mParameter.Token.CentralNumber);
						line.Module = ControlModuleV3.ECL_MCPPLUS;
						line.Zone = item.Zone;
						line.Address = item.Address;
						line.UpdateValues(ControlModuleV3.S126, true);
						line.Flags = Utils.SetBit(0, 0, true);
						this.mParameter.ControlLines.Add(line);
					}
					// OPTIMIZER
					detectors = this.mParameter.Detectors.FindAll(d => d.Type.ControlModulesV3.Contains(ControlModuleV3.ECL_OPTIMIZER));
					foreach (var item in detectors)
					{
						ControlLine line = new ControlLine(1, this.mParameter.Token.CentralNumber);
						line.Module = ControlModuleV3.ECL_OPTIMIZER;
						line.Zone = item.Zone;
						line.Address = item.Address;
						line.UpdateValues(ControlModuleV3.S126, true);
						line.Flags = Utils.SetBit(0, 0, true);
						this.mParameter.ControlLines.Add(line);
					}
					// ESPA, alarm message for detectors without control
					if (this.mParameter.General.CheckPeriphery(22, 1))
					{
						// Only detectors whose types support none of E_SIRENE, ECL_PANEL and
						// ECL_OPTIMIZER get the alarm ESPA message, taken at index 1 of the alarm
						// messages numbered above 1.
						List<Detector> cclList = this.mParameter.Detectors.FindAll(d => !d.Type.ControlModulesV3.Contains(ControlModuleV3.E_SIRENE) && !d.Type.ControlModulesV3.Contains(ControlModuleV3.ECL_PANEL) && !d.Type.ControlModulesV3.Contains(ControlModuleV3.ECL_OPTIMIZER));
						foreach (var item in cclList)
						{
							item.EspaMessageNumber = this.mParameter.GetEspaMessages(em => em.Type == MD2400v3.Data.EspaMessageType.ALARM && em.Number > 1, true)[1].Value;
						}
					}

					if (warnings.Count > 0)
					{
						MessageBox.Show(string.Join(Environment.NewLine, warnings), Singleton<PcConfig>.Instance.GetString("warning"), MessageBoxButton.OK, MessageBoxImage.Warning);
					}

					save = true;
				}

				if (save)
				{
					Singleton<PcConfig>.Instance.SetParameters(this.mParameter.CloneObject(), string.Empty, true, false);
					// Set before Close so the Closing handler lets the window shut without the
					// unfinished-wizard warning.
					this.mFinished = true;
					this.Close();
				}
			}
		}

		private void btnPrevious_Click(object sender, RoutedEventArgs e)
		{
			// Previous is disabled on the first page by PageWizard_CheckValid, so this runs only
			// from index 1 upward.
			this.LoadControl(this.mCurrent - 1);
		}

		private void btnNext_Click(object sender, RoutedEventArgs e)
		{
			// The page can refuse to move on by returning false; from the last page mCurrent + 1
			// equals the page count and LoadControl finishes the wizard.
			if (this.mPages[this.mCurrent].Item1.NextCallBack())
			{
				this.LoadControl(this.mCurrent + 1);
			}
		}
	}
}
