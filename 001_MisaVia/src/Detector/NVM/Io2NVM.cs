/*
 * Clears LiveStatus, then seeds SoteriaNVM defaults: 65 at (0, 10), 0 at (1, 1), 2 at (1, 2),
 * zeros across every index under 2 and 3, 20 at (4, 0) and (4, 1), and 3 at (4, 14).
 */
using System;

namespace MisaVia.Detector.NVM
{
    [Serializable]
    public class Io2NVM : SoteriaNVM
    {
        public Io2NVM() : base()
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
            GetValue(4, 1).SetDefault(20);
			GetValue(4, 14).SetDefault(3);
		}
    }
}
