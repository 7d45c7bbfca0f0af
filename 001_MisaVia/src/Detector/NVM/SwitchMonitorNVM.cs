/*
 * Switch monitor layout: turns off live status and makes cells (0,10), (1,1), (1,2) and (5,0)
 * writable with preset defaults.
 */
namespace MisaVia.Detector.NVM
{
    [System.Serializable]
    public class SwitchMonitorNVM : SoteriaNVM
    {
        public SwitchMonitorNVM()
            : base()
        {
            LiveStatus = false;
            GetValue(0, 10).SetDefault(0x41);

            GetValue(1, 1).SetDefault(0x00);
            GetValue(1, 2).SetDefault(0x02);

            GetValue(5, 0).SetDefault(0x00);
        }
    }
}
