/*
 * Supplies the analog-value filter choices to UserControlFilterBase. Each entry pairs a name, a
 * function that fills the selectable values, and a predicate that tests an AnalogValue against the
 * chosen value. Both analog comparisons share the 0 to 127 value list and differ only in the
 * predicate.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.Gui.UserControls
{
    /// <summary>
    /// Logique d'interaction pour UserControlFilterAnalogValue.xaml
    /// </summary>
    public class UserControlFilterAnalogValue : UserControlFilterBase<Data.Gui.AnalogValue>
    {
        public UserControlFilterAnalogValue()
        {
            this.Filters = new List<Data.Gui.IFilterValue<Data.Gui.AnalogValue>>{
                new Data.Gui.FilterValue<Data.Gui.AnalogValue, int>(
                    "none", FillNone, CheckAll),
                new Data.Gui.FilterValue<Data.Gui.AnalogValue, int>(
                        "level", FillLevel, CheckLevel),
                new Data.Gui.FilterValue<Data.Gui.AnalogValue, int>(
                    "analog_value_greater", FillAnalog, CheckAnalogGreater),
                new Data.Gui.FilterValue<Data.Gui.AnalogValue, int>(
                    "analog_value_lesser", FillAnalog, CheckAnalogLesser),
            };
        }

        /// <summary>
        /// A single placeholder value, since CheckAll ignores the chosen value.
        /// </summary>
        private List<Data.Gui.NameValue<int>> FillNone()
        {
            var lst = new List<Data.Gui.NameValue<int>>();
            lst.Add(new Data.Gui.NameValue<int>(0, "---", false));
            return lst;
        }

        private List<Data.Gui.NameValue<int>> FillLevel()
        {
            var lst = new List<Data.Gui.NameValue<int>>();
            // The display order differs from the numeric order of the values; the predicate
            // compares only the numbers, so the order here only affects the list.
            lst.Add(new Data.Gui.NameValue<int>(1, "open", true, true));
            lst.Add(new Data.Gui.NameValue<int>(0, "rest", true, true));
            lst.Add(new Data.Gui.NameValue<int>(2, "prealarm", true, true));
            lst.Add(new Data.Gui.NameValue<int>(3, "alarm_1", true, true));
            lst.Add(new Data.Gui.NameValue<int>(4, "alarm_2", true, true));
            lst.Add(new Data.Gui.NameValue<int>(5, "shortcircuit", true, true));
            return lst;
        }

        private List<Data.Gui.NameValue<int>> FillAnalog()
        {
            var lst = new List<Data.Gui.NameValue<int>>();
            for (int i = 0; i < 128; i++)
                lst.Add(new Data.Gui.NameValue<int>(i, i.ToString(), false));
            return lst;
        }

        private bool CheckAll(int dummy, Data.Gui.AnalogValue analog)
        {
            return true;
        }

        private bool CheckLevel(int level, Data.Gui.AnalogValue analog)
        {
            // The level is cast to int and compared to the selected value; for example, selecting
            // the entry with value 3 matches items whose Level casts to 3.
            return (int)analog.Level == level;
        }

        private bool CheckAnalogGreater(int analog, Data.Gui.AnalogValue val)
        {
            // The comparison is strictly greater: choosing 10 matches 11 but not 10, and the
            // lesser check is strict in the same way.
            return val.Value > analog;
        }

        private bool CheckAnalogLesser(int analog, Data.Gui.AnalogValue val)
        {
            return val.Value < analog;
        }
    }
}
