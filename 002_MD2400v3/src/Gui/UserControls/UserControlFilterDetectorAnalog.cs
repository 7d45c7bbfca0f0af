/*
 * Narrows a list of analog detector readings by zone, level, analog value bounds, out-of-service
 * and in-test state, plus drift when the PcConfig Soteria flag is set. Zone, level and analog
 * choices are fixed ranges rather than values read from parameters. A detector whose Active is
 * NONE is ignored by every filter, so in the base CheckFilter each line counts it as passing and
 * it is never filtered out.
 */
using MisaVia;
using MD2400v3.Data.Gui;
using System;
using System.Collections.Generic;

namespace MD2400v3.Gui.UserControls
{
	/// <summary>
	/// The filterclass can be used for a UserControlList to filter out the detectors<DetectorDB>
	/// </summary>
	public class UserControlFilterDetectorAnalog : UserControlFilterBase<Data.Gui.DetectorAnalog>
	{
		public UserControlFilterDetectorAnalog() : base()
		{
			Filters = new List<IFilterValue<DetectorAnalog>>()
			{
				new FilterValue<DetectorAnalog, int>("none", FillNone, CheckAll, CheckIgnore),
				new FilterValue<DetectorAnalog, int>("zone", FillZone, CheckZone, CheckIgnore),
				new FilterValue<DetectorAnalog, int>("level", FillLevel, CheckLevel, CheckIgnore),
				new FilterValue<DetectorAnalog, int>("analog_value_greater", FillAnalog, CheckAnalogGreater, CheckIgnore),
				new FilterValue<DetectorAnalog, int>("analog_value_lesser", FillAnalog, CheckAnalogLesser, CheckIgnore),
				new FilterValue<DetectorAnalog, bool>("out_service", FillNoYes, CheckOutService, CheckIgnore),
				new FilterValue<DetectorAnalog, bool>("in_test", FillNoYes, CheckInTest, CheckIgnore),
			};

			// The drift filter is appended last, so filter numbers 0 to 6 stay the same whether or
			// not it is present.
			if (Singleton<PcConfig>.Instance.Soteria)
			{
				Filters.Add(new FilterValue<DetectorAnalog, bool>("drift", FillNoYes, CheckDrift, CheckIgnore));
			}
		}

		private List<NameValue<int>> FillNone()
		{
			List<NameValue<int>> values = new List<NameValue<int>>();
			values.Add(new NameValue<int>(0, "---", false, true));
			return values;
		}

		private List<NameValue<int>> FillZone()
		{
			List<NameValue<int>> values = new List<NameValue<int>>();
			// Zones 1 to 16. Each is labelled with the configured string for "zone" followed by
			// the number.
			for(int i = 1; i <= 16; i++)
			{
				values.Add(new NameValue<int>(i, $"{Singleton<PcConfig>.Instance.GetString("zone")} {i}", false, true));
			}

			return values;
		}

		private List<NameValue<int>> FillLevel()
		{
			List<NameValue<int>> values = new List<NameValue<int>>();
			// The levels are listed in display order, not numeric order: code 1 "open" comes
			// before code 0 "rest".
			values.Add(new NameValue<int>(1, "open", true, true));
			values.Add(new NameValue<int>(0, "rest", true, true));
			values.Add(new NameValue<int>(2, "prealarm", true, true));
			values.Add(new NameValue<int>(3, "alarm_1", true, true));
			values.Add(new NameValue<int>(4, "alarm_2", true, true));
			values.Add(new NameValue<int>(5, "shortcircuit", true, true));
			return values;
		}

		private List<NameValue<int>> FillAnalog()
		{
			List<NameValue<int>> values = new List<NameValue<int>>();

			// Values 0 to 127, shared by the greater-than and less-than filters.
			for (int i = 0; i < 128; i++)
			{
				values.Add(new NameValue<int>(i, i.ToString(), false, true));
			}
			return values;
		}

		private List<NameValue<bool>> FillNoYes()
		{
			List<NameValue<bool>> values = new List<NameValue<bool>>();

			// "yes" maps to true and is listed first.
			values.Add(new NameValue<bool>(true, "yes", true, true));
			values.Add(new NameValue<bool>(false, "no", true, true));

			return values;
		}

		private bool CheckAll(int dummy, DetectorAnalog detector)
		{
			return true;
		}

		private bool CheckZone(int zone, DetectorAnalog detector)
		{
			return detector.Zone == zone;
		}

		private bool CheckLevel(int level, DetectorAnalog detector)
		{
			bool valid = false;
			// A detector without a level never matches any level choice.
			if (detector.Level.HasValue)
			{
				valid = (int)detector.Level.Value == level;
			}
			return valid;
		}

		private bool CheckAnalogGreater(int analog, DetectorAnalog detector)
		{
			bool valid = false;
			// A null or empty analog value fails both bounds. The comparison is strict: "50"
			// passes greater-than 49 but not greater-than 50. Int32.Parse throws on text that is
			// not an integer.
			if (!string.IsNullOrEmpty(detector.AnalogValue))
			{
				valid = Int32.Parse(detector.AnalogValue) > analog;
			}
			return valid;
		}
		private bool CheckAnalogLesser(int analog, DetectorAnalog detector)
		{
			bool valid = false;
			if (!string.IsNullOrEmpty(detector.AnalogValue))
			{
				valid = Int32.Parse(detector.AnalogValue) < analog;
			}
			return valid;
		}

		private bool CheckOutService(bool val, DetectorAnalog detector)
		{
			return detector.OutService == val;
		}

		private bool CheckInTest(bool val, DetectorAnalog detector)
		{
			return detector.InTest == val;
		}

		private bool CheckDrift(bool val, DetectorAnalog detector)
		{
			return detector.Drift == val;
		}

		private bool CheckIgnore(DetectorAnalog detector)
		{
			// Inactive detectors report true here, so the base class skips their checks and treats
			// every line as matched.
			return detector.Active == Data.ActiveValue.NONE;
		}
	}
}
