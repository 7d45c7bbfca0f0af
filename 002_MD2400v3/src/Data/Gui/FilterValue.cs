/*
 * Pairs a localized label with three delegates. One builds the selectable NameValue choices, one
 * tests a chosen value against an object, and an optional one decides whether an object is
 * skipped. FillValues hands the choices out as plain objects, and CheckValue casts them back to
 * NameValue<V>.
 */
using MisaVia;
using System;
using System.Collections.Generic;

namespace MD2400v3.Data.Gui
{
    /// <summary>
    /// Value with Name for filter definition
    /// </summary>
    /// <typeparam name="V">real filter type</typeparam>
    /// <typeparam name="O">object type it is checked with</typeparam>
    public class FilterValue<O, V> : IFilterValue<O>
    {
        private Func<List<NameValue<V>>> mFillValues;
        private Func<V, O, bool> mCheckValue;
        private Func<O, bool> mCheckIgnore;
        private string mKey;

        public string Name
        {
            get
            {
                // The key is looked up on every read, so the label follows the current language.
                return Singleton<PcConfig>.Instance.GetString(mKey);
            }
        }

        public FilterValue(string key, Func<List<NameValue<V>>> fillValues, Func<V, O, bool> checkValue, Func<O, bool> checkIgnore = null)
        {
            mKey = key;
            mFillValues = fillValues;
            mCheckValue = checkValue;
            mCheckIgnore = checkIgnore;
        }

        public List<object> FillValues()
        {
            List<object> list = new List<object>();

            List<NameValue<V>> temp = new List<NameValue<V>>();
            // The supplier delegate runs on every call, so the choices are rebuilt each time
            // rather than cached.
            temp.AddRange(mFillValues());

            foreach (NameValue<V> nameValue in temp)
            {
                list.Add(nameValue);
            }

            return list;
        }

        public bool CheckIgnore(O o)
        {
            bool ignore = false;

            // If no ignore delegate was given, no object is ignored.
            if (mCheckIgnore != null)
            {
                ignore = mCheckIgnore(o);
            }

            return ignore;
        }

        public bool CheckValue(object val, O o)
        {
            // val must be a NameValue<V>, such as an item from FillValues; any other type gives
            // null here and throws on .Value.
            NameValue<V> value = val as NameValue<V>;
            return mCheckValue(value.Value, o);
        }
    }
}
