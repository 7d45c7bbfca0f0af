/*
 * Defines the filter choices for a list of detector test results: none, zone, group, detector
 * type, analog level and out-of-service state. Each FilterValue entry pairs a name key with a
 * method that builds the selectable values and a predicate that tests one result against a chosen
 * value. The last argument, CheckIgnore, returns false for every result. The zone, group and type
 * lists read the Parameters property, so it must be assigned before those lists are built, or they
 * throw NullReferenceException.
 */
using MisaVia;
using MisaVia.Detector;
using MisaVia.Protocol;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MD2400v3.Gui.UserControls
{
    public class UserControlFilterDetectorTest : UserControlFilterBase<DetectorTestResult>
    {
        /// <summary>
        /// Source of the zones, groups and detectors offered as values. It is read each time a
        /// value list is built, so the lists follow its current content.
        /// </summary>
        public Parameters Parameters { get; set; }

        public UserControlFilterDetectorTest()
        {
            Filters = new List<IFilterValue<DetectorTestResult>>
            {
                new FilterValue<DetectorTestResult,int>("none", FillNone, CheckAll, CheckIgnore),
                new FilterValue<DetectorTestResult,int>("zone", FillZone, CheckZone, CheckIgnore),
                new FilterValue<DetectorTestResult,int>("group", FillGroup, CheckGroup, CheckIgnore),
                new FilterValue<DetectorTestResult,int>("type", FillType, CheckType, CheckIgnore),
                new FilterValue<DetectorTestResult,AnalogLevelV3?>("level", FillLevel, CheckLevel, CheckIgnore),
                new FilterValue<DetectorTestResult,bool>("out_service", FillYesNo, CheckOutService, CheckIgnore),

            };
        }

        /// <summary>
        /// Single placeholder value for the none filter. CheckAll ignores its value of 0, so every
        /// result passes.
        /// </summary>
        private List<NameValue<int>> FillNone()
        {
            var ret = new List<NameValue<int>>();
            ret.Add(new NameValue<int>(0, "---", false));
            return ret;
        }

        private List<NameValue<int>> FillZone()
        {
            var lValues = new List<NameValue<int>>();
            foreach (var lZone in Parameters.Zones)
            {
                lValues.Add(new NameValue<int>(lZone.Address, lZone.NumberName, false));
            }
            return lValues;
        }

        private List<NameValue<int>> FillGroup()
        {
            var lValues = new List<NameValue<int>>();
            foreach (var lGroup in Parameters.Groups)
            {
                lValues.Add(new NameValue<int>(lGroup.Number, lGroup.FullName, false));
            }
            return lValues;
        }

        private List<NameValue<AnalogLevelV3?>> FillLevel()
        {
            var lValues = new List<NameValue<AnalogLevelV3?>>();
            // The null entry labelled --- comes first. CheckLevel compares it like any other
            // level, so it matches only results whose Level equals null.
            lValues.Add(new NameValue<AnalogLevelV3?>(null, "---", false, false));
            lValues.Add(new NameValue<AnalogLevelV3?>(AnalogLevelV3.OPEN, "open"));
            lValues.Add(new NameValue<AnalogLevelV3?>(AnalogLevelV3.REST, "rest"));
            lValues.Add(new NameValue<AnalogLevelV3?>(AnalogLevelV3.PREALARM, "prealarm"));
            lValues.Add(new NameValue<AnalogLevelV3?>(AnalogLevelV3.ALARM1, "alarm"));
            lValues.Add(new NameValue<AnalogLevelV3?>(AnalogLevelV3.SHORT, "shortcircuit"));
            return lValues;
        }

        private List<NameValue<int>> FillType()
        {
            var lValues = new List<NameValue<int>>();
            var typeCodes = new List<int>();

            // Collects the type code of every configured detector, duplicates included.
            foreach(var detector in Parameters.Detectors)
            {
                typeCodes.Add(detector.Type.TypeCode);
            }

            // Keeps the PcConfig detector types whose code occurs among the configured detectors,
            // in PcConfig order. For detectors of types 5, 5 and 7, only the entries with codes 5
            // and 7 are listed, each once, because FindAll visits each PcConfig entry a single
            // time.
            foreach(var dectorType in Singleton<PcConfig>.Instance.Detectors.FindAll(d => typeCodes.Distinct().Contains(d.TypeCode)))
            {
                lValues.Add(new NameValue<int>(dectorType.TypeCode, dectorType.Name, false));
            }
            return lValues;
        }

        /// <summary>
        /// false is listed before true, so no is the first choice.
        /// </summary>
        private List<NameValue<bool>> FillYesNo()
        {
            var ret = new List<NameValue<bool>>();
            ret.Add(new NameValue<bool>(false, "no"));
            ret.Add(new NameValue<bool>(true, "yes"));
            return ret;
        }

        private bool CheckAll(int dummy, DetectorTestResult detector) => true;

        private bool CheckZone(int zone, DetectorTestResult detector) => detector.Detector.Zone == zone;

        private bool CheckGroup(int group, DetectorTestResult detector) => detector.Detector.Group == group;

        private bool CheckType(int typeCode, DetectorTestResult detector) => detector.Detector.Type.TypeCode == typeCode;

        /// <summary>
        /// Builds the set of accepted levels: the chosen level alone, or for ALARM1 both ALARM1 and
        /// ALARM2. Choosing alarm therefore matches results at either alarm level.
        /// </summary>
        private bool CheckLevel(AnalogLevelV3? level, DetectorTestResult detector)
        {
            var levels = new List<AnalogLevelV3?>();
            levels.Add(level);
            if (level.HasValue && level.Value == AnalogLevelV3.ALARM1)
            {
                levels.Add(AnalogLevelV3.ALARM2);
            }
            return levels.Contains(detector.Level);
        }

        private bool CheckOutService(bool outService, DetectorTestResult detector) => detector.OutService == outService;

        private bool CheckIgnore(DetectorTestResult detector) => false;
    }
}
