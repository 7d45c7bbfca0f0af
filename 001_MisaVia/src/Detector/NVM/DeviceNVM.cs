/*
 * Seeds SoteriaNVM defaults after base construction: 3 at (0, 10), 0 at (1, 1), 2 at (1, 2), and 0
 * at indices 0 to PAGE_SIZE - 1 under 2 and 3.
 */
using System;

namespace MisaVia.Detector.NVM
{
    [Serializable]
    public class DeviceNVM : SoteriaNVM
    {
        public DeviceNVM() : base()
        {
            GetValue(0, 10).SetDefault(3);
            GetValue(1, 1).SetDefault(0);
            GetValue(1, 2).SetDefault(2);

            for (int i = 0; i < SoteriaNVM.PAGE_SIZE; i++)
            {
                GetValue(2, i).SetDefault(0);
                GetValue(3, i).SetDefault(0);
            }
        }
    }
}
