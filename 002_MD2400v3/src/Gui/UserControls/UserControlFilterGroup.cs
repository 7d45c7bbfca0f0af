/*
 * Defines the filter choices for a list of groups: none, the group's control value, and whether
 * evacuation is delayed. Each entry pairs a name key with a method listing selectable values and a
 * predicate comparing one group with the chosen value. CheckIgnore returns false for every group.
 */
using MisaVia.Detector;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using System.Collections.Generic;

namespace MD2400v3.Gui.UserControls
{
    public class UserControlFilterGroup : UserControlFilterBase<Group>
    {
        public Parameters Parameters { get; set; }

        public UserControlFilterGroup()
        {
            Filters = new List<IFilterValue<Group>>
            {
                new FilterValue<Group,int>("none", FillNone, CheckAll, CheckIgnore),
                new FilterValue<Group,int>("control", FillControls, CheckControl, CheckIgnore),
                new FilterValue<Group,bool>("evacuation_delayed", FillEvacDelayed, CheckEvacDelayed, CheckIgnore),

            };
        }

        private List<NameValue<int>> FillNone()
        {
            var ret = new List<NameValue<int>>();
            ret.Add(new NameValue<int>(0, "---", false));
            return ret;
        }

        /// <summary>
        /// Delegates the value list to Parameters, so Parameters must be set before the control
        /// filter is filled.
        /// </summary>
        private List<NameValue<int>> FillControls() => Parameters.GetControlValues();

        /// <summary>
        /// Unlike the detector-test yes/no list, yes is listed before no here, so yes is the first
        /// choice.
        /// </summary>
        private List<NameValue<bool>> FillEvacDelayed()
        {
            var ret = new List<NameValue<bool>>();
            ret.Add(new NameValue<bool>(true, "yes"));
            ret.Add(new NameValue<bool>(false, "no"));
            return ret;
        }

        private bool CheckAll(int dummy, Group group) => true;

        private bool CheckControl(int control, Group group) => group.Control == control;

        private bool CheckEvacDelayed(bool evac, Group group) => group.EvacDelayed == evac;

        private bool CheckIgnore(Group group) => false;
    }
}
