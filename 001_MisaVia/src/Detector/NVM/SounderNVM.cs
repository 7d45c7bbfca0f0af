/*
 * Sounder layout: turns off live status and makes cells (0,10) and (1,1) and all of pages 2 and 3
 * writable, with preset defaults.
 */
namespace MisaVia.Detector.NVM
{
    [System.Serializable]
    public class SounderNVM : SoteriaNVM
    {
        public SounderNVM()
            : base()
        {
            LiveStatus = false;
            GetValue(0, 10).SetDefault(0x71);

            GetValue(1, 1).SetDefault(0x00);
            for (int pos = 0; pos < SoteriaNVM.PAGE_SIZE; pos++)
            {
                GetValue(2, pos).SetDefault(0x00);
                GetValue(3, pos).SetDefault(0x00);
            }
        }
    }
}
