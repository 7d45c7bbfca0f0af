/*
 * Declares three members over items of type O: one object list and two boolean checks.
 */
using System.Collections.Generic;

namespace MD2400v3.Data.Gui
{
    public interface IFilterValue<O>
    {
        public List<object> FillValues();

        public bool CheckIgnore(O o);

        public bool CheckValue(object val, O o);
    }
}
