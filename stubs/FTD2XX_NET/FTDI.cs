// Stand-in for the FTDI D2XX driver wrapper (FTD2XX_NET.dll), which talks to a device driver and is
// not served as a package. It holds only the members the program calls and reports that no FTDI
// device is attached.
namespace FTD2XX_NET
{
    public class FTDI
    {
        #region Types
        public enum FT_STATUS
        {
            FT_OK,
            FT_DEVICE_NOT_FOUND
        }

        public enum FT_DEVICE
        {
            FT_DEVICE_UNKNOWN,
            FT_DEVICE_X_SERIES
        }

        public class FT_DEVICE_INFO_NODE
        {
            public FT_DEVICE Type;
        }

        public class FT_XSERIES_EEPROM_STRUCTURE
        {
            public byte Cbus0;
        }
        #endregion

        #region Functions
        /// <summary>
        /// No device is attached: the count is 0.
        /// </summary>
        public FT_STATUS GetNumberOfDevices(ref uint devcount)
        {
            devcount = 0;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] devicelist)
        {
            return FT_STATUS.FT_DEVICE_NOT_FOUND;
        }

        public FT_STATUS OpenByIndex(uint index)
        {
            return FT_STATUS.FT_DEVICE_NOT_FOUND;
        }

        public FT_STATUS GetCOMPort(out string comPortName)
        {
            comPortName = string.Empty;
            return FT_STATUS.FT_DEVICE_NOT_FOUND;
        }

        public FT_STATUS ReadXSeriesEEPROM(FT_XSERIES_EEPROM_STRUCTURE ee)
        {
            return FT_STATUS.FT_DEVICE_NOT_FOUND;
        }

        public FT_STATUS WriteXSeriesEEPROM(FT_XSERIES_EEPROM_STRUCTURE ee)
        {
            return FT_STATUS.FT_DEVICE_NOT_FOUND;
        }

        public FT_STATUS CyclePort()
        {
            return FT_STATUS.FT_DEVICE_NOT_FOUND;
        }

        public FT_STATUS Close()
        {
            return FT_STATUS.FT_OK;
        }
        #endregion
    }
}
