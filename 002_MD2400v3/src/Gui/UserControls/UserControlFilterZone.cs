/*
 * Defines the filter choices for a list of zones. Only the none filter exists, and CheckAll
 * ignores its single value of 0, so every zone passes; CheckIgnore returns false for every zone.
 */
using MisaVia.Detector;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using System.Collections.Generic;

namespace MD2400v3.Gui.UserControls
{
    public class UserControlFilterZone : UserControlFilterBase<Zone>
    {
        public UserControlFilterZone()
        {
            Filters = new List<IFilterValue<Zone>>
            {
                new FilterValue<Zone,int>("none", FillNone, CheckAll, CheckIgnore),

            };
        }

        private List<NameValue<int>> FillNone()
        {
            var ret = new List<NameValue<int>>();
            ret.Add(new NameValue<int>(0, "---", false));
            return ret;
        }

        private bool CheckAll(int dummy, Zone zone) => true;

        private bool CheckIgnore(Zone zone) => false;
    }
}
