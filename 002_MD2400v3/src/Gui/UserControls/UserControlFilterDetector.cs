/*
 * Narrows a list of detectors by zone, group, type or level. A "none" filter lets every detector
 * through. The fill functions read Parameters, so it must be set first. The order of the Filters
 * list fixes each filter's number, which the base class uses to AND different kinds and OR repeats
 * of one kind.
 */
using MisaVia;
using MD2400v3.Data.Gui;
using System.Collections.Generic;
using System.Linq;
using DetectorModel = MD2400v3.Data.Parameters.Detector;

namespace MD2400v3.Gui.UserControls
{
	/// <summary>
	/// The filterclass can be used for a UserControlList to filter out the detectors<DetectorDB>
	/// </summary>
	class UserControlFilterDetector : UserControlFilterBase<DetectorModel>
	{
		#region Properties
		public MD2400v3.Data.Parameters.Parameters Parameters { get; set; }
		#endregion

		public UserControlFilterDetector() : base()
		{
			Filters = new List<IFilterValue<DetectorModel>>()
			{
				new FilterValue<DetectorModel, int>("none", FillNone, CheckAll, CheckIgnore),
				new FilterValue<DetectorModel, int>("zone", FillZone, CheckZone, CheckIgnore),
				new FilterValue<DetectorModel, int>("group", FillGroup, CheckGroup, CheckIgnore),
				new FilterValue<DetectorModel, int>("type", FillType, CheckType, CheckIgnore),
				new FilterValue<DetectorModel, int>("level", FillLevel, CheckLevel, CheckIgnore)
			};
		}

		private List<NameValue<int>> FillNone()
		{
			List<NameValue<int>> values = new List<NameValue<int>>();
			// The single placeholder value pairs with CheckAll, so a line left on "none" passes
			// every detector.
			values.Add(new NameValue<int>(0, "---", false, true));
			return values;
		}

		private List<NameValue<int>> FillZone()
		{
			List<NameValue<int>> values = new List<NameValue<int>>();

			foreach (var zone in Parameters.Zones)
			{
				// Zones are offered by address and shown with their name.
				values.Add(new NameValue<int>(zone.Address, zone.Name, false, false));
			}
			return values;
		}

		private List<NameValue<int>> FillGroup()
		{
			List<NameValue<int>> values = new List<NameValue<int>>();
			// Group 0 is listed first as "none" so that detectors with Group 0 can be selected.
			values.Add(new NameValue<int>(0, "none", true, true));
			foreach (var group in Parameters.Groups)
			{
				values.Add(new NameValue<int>(group.Number, group.Name, false, false));
			}
			return values;
		}

		private List<NameValue<int>> FillType()
		{
			List<NameValue<int>> values = new List<NameValue<int>>();

			List<int> typeCodes = new List<int>();
			// Collects the type code of every configured detector, including duplicates.
			foreach (DetectorModel detector in Parameters.Detectors)
				typeCodes.Add(detector.Type.TypeCode);

			// Only PC-config detector types whose code occurs among the configured detectors are
			// offered, so types no detector uses are hidden. Distinct does not change the result
			// of Contains.
			foreach (var type in Singleton<PcConfig>.Instance.Detectors.FindAll(d => typeCodes.Distinct().Contains(d.TypeCode)))
			{
				values.Add(new NameValue<int>(type.TypeCode, type.Name, false, true));
			}

			return values;
		}

		private List<NameValue<int>> FillLevel()
		{
			List<NameValue<int>> values = new List<NameValue<int>>();
			foreach (var level in Parameters.Levels)
			{
				values.Add(new NameValue<int>(level.Number, level.Name, false, false));
			}
			return values;
		}

		private bool CheckAll(int dummy, DetectorModel detector)
		{
			return true;
		}

		private bool CheckZone(int zone, DetectorModel detector)
		{
			return detector.Zone == zone;
		}

		private bool CheckGroup(int group, DetectorModel detector)
		{
			return detector.Group == group;
		}

		private bool CheckLevel(int level, DetectorModel detector)
		{
			return detector.Level == level;
		}

		private bool CheckType(int typeCode, DetectorModel detector)
		{
			return detector.Type.TypeCode == typeCode;
		}

		/// <summary>
		/// Never ignores a detector, so every selected filter is always evaluated.
		/// </summary>
		private bool CheckIgnore(DetectorModel detector)
		{
			return false;
		}
	}
}
