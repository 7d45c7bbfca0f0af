/*
 * Narrows a list of control lines by control, zone, address, module type or named output. Each
 * FilterValue bundles a label key, a function that lists the values a user can pick, a check that
 * compares the picked value with a line, and an ignore test. The base class runs the checks:
 * filter lines that pick the same kind are ORed, and different kinds are ANDed. Most fill
 * functions read Parameters, so it must be set before a filter line asks for values.
 */
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using System.Collections.Generic;

namespace MD2400v3.Gui.UserControls
{
	public class UserControlFilterControlLine : UserControlFilterBase<ControlLine>
	{
		public MD2400v3.Data.Parameters.Parameters Parameters
		{
			get;
			set;
		}

		public UserControlFilterControlLine()
			: base()
		{
			// The position in this list is the filter number the base class groups by: 0 control,
			// 1 zone, 2 address, 3 module, 4 output. Reordering the list changes which lines are
			// combined.
			Filters = new List<IFilterValue<ControlLine>>()
			{
				new FilterValue<ControlLine, int>("control", FillControls, CheckControl, CheckIgnore),
				new FilterValue<ControlLine, int>("zone", FillZones, CheckZone, CheckIgnore),
				new FilterValue<ControlLine, int>("address", FillAddresses, CheckAddress, CheckIgnore),
				new FilterValue<ControlLine, ControlModuleV3>("module", FillModules, CheckModule, CheckIgnore),
				new FilterValue<ControlLine, ActionValue>("output", FillNames, CheckName, CheckIgnore)
			};
		}

		private List<NameValue<int>> FillControls()
		{
			List<NameValue<int>> values = Parameters.GetControlValues();
			// Drops the first entry returned by GetControlValues. If that list is empty,
			// RemoveAt(0) throws ArgumentOutOfRangeException.
			values.RemoveAt(0);
			return values;
		}

		private List<NameValue<int>> FillAddresses()
		{
			List<NameValue<int>> values = new List<NameValue<int>>();
			// Produces addresses 1 to 126 inclusive, which is 126 entries, without reading
			// Parameters.
			for (int i = 1; i <= 126; i++)
			{
				values.Add(new NameValue<int>(i, i.ToString(), false, true));
			}
			return values;
		}

		private List<NameValue<int>> FillZones()
		{
			List<NameValue<int>> values = new List<NameValue<int>>();
			// Zone 0 is offered first as "none", followed by each configured zone labelled with
			// its own address.
			values.Add(new NameValue<int>(0, "none", true, true));
			foreach (Zone zone in Parameters.Zones)
			{
				values.Add(new NameValue<int>(zone.Address, zone.Address.ToString(), false, true));
			}
			return values;
		}

		private List<NameValue<ControlModuleV3>> FillModules()
		{
			List<NameValue<ControlModuleV3>> values = new List<NameValue<ControlModuleV3>>();

			// A fixed set of six module types, independent of the loaded parameters.
			values.Add(new NameValue<ControlModuleV3>(ControlModuleV3.CONTROL_MODULE_RELAIS_16, "relay_card", true, true));
			values.Add(new NameValue<ControlModuleV3>(ControlModuleV3.CONTROL_MODULE_OUTPUT, "output_unit", true, true));
			values.Add(new NameValue<ControlModuleV3>(ControlModuleV3.CONTROL_MODULE_IO, "io_unit", true, true));
			values.Add(new NameValue<ControlModuleV3>(ControlModuleV3.CONTROL_MODULE_LOOP_POWERED_BEACON, "lp_beacon", true, true));
			values.Add(new NameValue<ControlModuleV3>(ControlModuleV3.CONTROL_MODULE_SIRENE_FLASH, "sirene_flash", true, true));
			values.Add(new NameValue<ControlModuleV3>(ControlModuleV3.CONTROL_MODULE_SIRENE_GROUP, "sirene_group", true, true));
			return values;
		}

		private List<NameValue<ActionValue>> FillNames()
		{
			List<NameValue<ActionValue>> values = new List<NameValue<ActionValue>>();
			// Outputs come from three sources in turn: the stored action values, an ActionValue
			// built for each detector whose type supports the output module, and one for each
			// detector supporting the sirene flash module. A detector supporting both modules
			// appears twice.
			foreach(ActionValue actionValue in Parameters.Blob.ActionValues)
			{
				values.Add(new NameValue<ActionValue>(actionValue, actionValue.Name, false, true));
			}


			foreach (Detector detector in Parameters.Detectors.FindAll(d => d.Type.ControlModulesV3.Contains(ControlModuleV3.CONTROL_MODULE_OUTPUT)))
			{
				// Built on the fly with the token's central number, the detector's zone, address
				// and name, and both remaining numeric arguments set to 0.
				ActionValue actionValue = new ActionValue(Parameters.Token.CentralNumber, detector.Zone, detector.Address, ControlModuleV3.CONTROL_MODULE_OUTPUT, 0, 0, detector.Name);
				values.Add(new NameValue<ActionValue>(actionValue, actionValue.Name, false, true));
			}

			foreach (Detector detector in Parameters.Detectors.FindAll(d => d.Type.ControlModulesV3.Contains(ControlModuleV3.CONTROL_MODULE_SIRENE_FLASH)))
			{
				ActionValue actionValue = new ActionValue(Parameters.Token.CentralNumber, detector.Zone, detector.Address, ControlModuleV3.CONTROL_MODULE_SIRENE_FLASH, 0, 0, detector.Name);
				values.Add(new NameValue<ActionValue>(actionValue, actionValue.Name, false, true));
			}
			return values;
		}

		private bool CheckControl(int control, ControlLine line)
		{
			return line.Control == control;
		}

		private bool CheckAddress(int address, ControlLine line)
		{
			return line.Address == address;
		}

		private bool CheckZone(int zone, ControlLine line)
		{
			return line.Zone == zone;
		}

		private bool CheckModule(ControlModuleV3 module, ControlLine line)
		{
			return line.Module == module;
		}

		private bool CheckName(ActionValue name, ControlLine line)
		{
			bool valid = false;
			// A relay card line matches only if module, central, zone and address agree and Values
			// holds a non-zero entry at Relay - 1. For example, Relay 3 reads Values[2]. Every
			// other module matches on the four fields alone.
			switch (line.Module)
			{
				case ControlModuleV3.CONTROL_MODULE_RELAIS_16:
					valid = line.Module == name.Module && line.Central == name.Central && line.Zone == name.Zone &&
						line.Address == name.Address && line.Values[name.Relay - 1] != 0;
					break;
				default:
					valid = line.Module == name.Module && line.Central == name.Central && line.Zone == name.Zone &&
						line.Address == name.Address;
					break;
			}

			return valid;
		}

		/// <summary>
		/// Never ignores a line, so every selected filter is always checked against it.
		/// </summary>
		private bool CheckIgnore(ControlLine line)
		{
			return false;
		}
	}
}
