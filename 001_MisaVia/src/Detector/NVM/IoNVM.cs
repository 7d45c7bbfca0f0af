/*
 * Sets the same defaults and clears LiveStatus as Io2NVM, except that only (4, 0) gets 20 here;
 * (4, 1) receives no default, and (4, 14) still gets 3.
 */
using System;

namespace MisaVia.Detector.NVM
{
    [Serializable]
    public class IoNVM : SoteriaNVM
    {
        public IoNVM() : base()
        {
            this.LiveStatus = false;

            GetValue(0, 10).SetDefault(65);
            GetValue(1, 1).SetDefault(0);
            GetValue(1, 2).SetDefault(2);

            for (int i = 0; i < SoteriaNVM.PAGE_SIZE; i++)
            {
                GetValue(2, i).SetDefault(0);
                GetValue(3, i).SetDefault(0);
            }

            GetValue(4, 0).SetDefault(20);
			GetValue(4, 14).SetDefault(3);
		}
    }
}
