/*
 * Keeps a detector's non-volatile memory image as a grid of ValueNVM cells, 8 pages of 16, all
 * created once in the constructor. Named protected accessors map fixed page/position pairs to
 * cells. Several pairs go by two names, and page 6 has no names at all. The *Data methods return
 * the cells behind each reading, SetValue stores a byte into a cell and flags it as asked, and the
 * decoded properties read the cells back. String readings stay empty until every cell they use is
 * flagged, while the bit-level readings ignore the flag. Subclasses adjust cell defaults and the
 * LiveStatus switch in their constructors.
 */
using System;
using System.Collections.Generic;
using MisaVia.Detector.Sensor;

namespace MisaVia.Detector.NVM
{
    [Serializable]
    public abstract class SoteriaNVM
    {
        public LiveSensorValue LiveSensor { get; set; }

        /// <summary>
        /// The constructor sizes the grid from these two values: pages 0–7, and positions 0–15
        /// within each page.
        /// </summary>
        public static int PAGES = 8;
        public static int PAGE_SIZE = 16;

        /// <summary>
        /// Outer index is page and inner index is position; the constructor fills every slot with a
        /// cell tagged with its own coordinates.
        /// </summary>
        public ValueNVM[][] Values { get; set; }

        /// <summary>
        /// When false, LiveStatusData and LastAlarmData return empty lists; the sounder and switch
        /// monitor constructors set it false.
        /// </summary>
        protected bool LiveStatus = true;

        /// <summary>
        /// Allocates all pages first, then creates each cell with its page and position as bytes,
        /// e.g. Values[3][12] gets Page 3 and Position 12; every cell starts at Value 0.
        /// </summary>
        public SoteriaNVM()
        {
            Values = new ValueNVM[PAGES][];
            for (int page = 0; page < PAGES; page++)
                Values[page] = new ValueNVM[PAGE_SIZE];

            for (int page = 0; page < PAGES; page++)
                for (int pos = 0; pos < PAGE_SIZE; pos++)
                    Values[page][pos] = new ValueNVM(Convert.ToByte(page), Convert.ToByte(pos));
        }

        /// <summary>
        /// Keeps only the low byte of data (300 becomes 44) and flags the cell as asked, which the
        /// string readings require before they produce text.
        /// </summary>
        public void SetValue(int page, int position, int data, int index)
        {
            var nvm = GetValue(page, position);
            nvm.Value = (byte)data;
            nvm.ValueAsked = true;
        }

        /// <summary>
        /// Plain array lookup, so a page outside 0–7 or a position outside 0–15 throws
        /// IndexOutOfRangeException.
        /// </summary>
        protected ValueNVM GetValue(int page, int position)
        {
            return Values[page][position];
        }

        /// <summary>
        /// Page 0 cells; together with the two groups below they cover positions 0–15, with
        /// positions 3, 4, 5, 8, 9 and 10 reachable under two names.
        /// </summary>
        protected ValueNVM TYPE_CODE_0 { get { return GetValue(0, 0); } }
        protected ValueNVM MONTH_0 { get { return GetValue(0, 1); } }
        protected ValueNVM APPROVAL_CUSTOM { get { return GetValue(0, 2); } }

        protected ValueNVM MC_PART_NO { get { return GetValue(0, 6); } }
        protected ValueNVM CONFIG_0 { get { return GetValue(0, 7); } }

        protected ValueNVM USER_A { get { return GetValue(0, 11); } }
        protected ValueNVM USER_B { get { return GetValue(0, 12); } }
        protected ValueNVM USER_C { get { return GetValue(0, 13); } }
        protected ValueNVM USER_D { get { return GetValue(0, 14); } }
        protected ValueNVM SOFT_ADDRESS { get { return GetValue(0, 15); } }

        protected ValueNVM STATUS { get { return GetValue(0, 3); } }
        protected ValueNVM GROUP_ADDRESS_LOW { get { return GetValue(0, 4); } }
        protected ValueNVM GROUP_ADDRESS_HIGH { get { return GetValue(0, 5); } }
        protected ValueNVM CONFIG_1 { get { return GetValue(0, 8); } }
        protected ValueNVM CONFIG_2 { get { return GetValue(0, 9); } }
        protected ValueNVM FLASHLED_TONE_VOL { get { return GetValue(0, 10); } }

        /// <summary>
        /// These names pair in order with the group above on the same cells: DRIFT_DATA is STATUS,
        /// LAST_ALARM_STATUS is GROUP_ADDRESS_LOW, on through FLASHLED_MODE and FLASHLED_TONE_VOL,
        /// so writing through one name changes what the other reads.
        /// </summary>
        protected ValueNVM DRIFT_DATA { get { return GetValue(0, 3); } }
        protected ValueNVM LAST_ALARM_STATUS { get { return GetValue(0, 4); } }
        protected ValueNVM LIVE_TEMPERATURE { get { return GetValue(0, 5); } }
        protected ValueNVM RAPID_COMPENSATION { get { return GetValue(0, 8); } }
        protected ValueNVM STATUS_0 { get { return GetValue(0, 9); } }
        protected ValueNVM FLASHLED_MODE { get { return GetValue(0, 10); } }

        //PAGE_1
        protected ValueNVM TYPE_CODE_1 { get { return GetValue(1, 0); } }
        protected ValueNVM CONFIG_3 { get { return GetValue(1, 1); } }
        protected ValueNVM CONFIG_4 { get { return GetValue(1, 2); } }

        protected ValueNVM STATUS_1 { get { return GetValue(1, 3); } }
        protected ValueNVM LIVE_OPTICAL_SENSOR { get { return GetValue(1, 4); } }
        protected ValueNVM LIVE_CO_SENSOR { get { return GetValue(1, 5); } }
        protected ValueNVM MC_ISSUE { get { return GetValue(1, 6); } }
        protected ValueNVM OUTPUT_STATUS { get { return GetValue(1, 7); } }
        protected ValueNVM RESTORE_BYTE { get { return GetValue(1, 8); } }
        protected ValueNVM SERIAL_NUMBER_5 { get { return GetValue(1, 9); } }
        protected ValueNVM SERIAL_NUMBER_4 { get { return GetValue(1, 10); } }
        protected ValueNVM SERIAL_NUMBER_3 { get { return GetValue(1, 11); } }
        protected ValueNVM SERIAL_NUMBER_2 { get { return GetValue(1, 12); } }
        protected ValueNVM SERIAL_NUMBER_1 { get { return GetValue(1, 13); } }
        protected ValueNVM SERIAL_NUMBER_0 { get { return GetValue(1, 14); } }
        protected ValueNVM CONFIG_MULTICHANNEL_MUTEX { get { return GetValue(1, 15); } }

        //PAGE_2
        protected ValueNVM EXT_GROUP_ADDRESS_0 { get { return GetValue(2, 0); } }
        protected ValueNVM EXT_GROUP_ADDRESS_1 { get { return GetValue(2, 1); } }
        protected ValueNVM EXT_GROUP_ADDRESS_2 { get { return GetValue(2, 2); } }
        protected ValueNVM EXT_GROUP_ADDRESS_3 { get { return GetValue(2, 3); } }
        protected ValueNVM EXT_GROUP_ADDRESS_4 { get { return GetValue(2, 4); } }
        protected ValueNVM EXT_GROUP_ADDRESS_5 { get { return GetValue(2, 5); } }
        protected ValueNVM EXT_GROUP_ADDRESS_6 { get { return GetValue(2, 6); } }
        protected ValueNVM EXT_GROUP_ADDRESS_7 { get { return GetValue(2, 7); } }
        protected ValueNVM EXT_GROUP_ADDRESS_8 { get { return GetValue(2, 8); } }
        protected ValueNVM EXT_GROUP_ADDRESS_9 { get { return GetValue(2, 9); } }
        protected ValueNVM EXT_GROUP_ADDRESS_10 { get { return GetValue(2, 10); } }
        protected ValueNVM EXT_GROUP_ADDRESS_11 { get { return GetValue(2, 11); } }
        protected ValueNVM EXT_GROUP_ADDRESS_12 { get { return GetValue(2, 12); } }
        protected ValueNVM EXT_GROUP_ADDRESS_13 { get { return GetValue(2, 13); } }
        protected ValueNVM EXT_GROUP_ADDRESS_14 { get { return GetValue(2, 14); } }
        protected ValueNVM EXT_GROUP_ADDRESS_15 { get { return GetValue(2, 15); } }

        //PAGE_3
        protected ValueNVM BEHAVIOUR_0 { get { return GetValue(3, 0); } }
        protected ValueNVM BEHAVIOUR_1 { get { return GetValue(3, 1); } }
        protected ValueNVM BEHAVIOUR_2 { get { return GetValue(3, 2); } }
        protected ValueNVM BEHAVIOUR_3 { get { return GetValue(3, 3); } }
        protected ValueNVM BEHAVIOUR_4 { get { return GetValue(3, 4); } }
        protected ValueNVM BEHAVIOUR_5 { get { return GetValue(3, 5); } }
        protected ValueNVM BEHAVIOUR_6 { get { return GetValue(3, 6); } }
        protected ValueNVM BEHAVIOUR_7 { get { return GetValue(3, 7); } }
        protected ValueNVM BEHAVIOUR_8 { get { return GetValue(3, 8); } }
        protected ValueNVM BEHAVIOUR_9 { get { return GetValue(3, 9); } }
        protected ValueNVM BEHAVIOUR_10 { get { return GetValue(3, 10); } }
        protected ValueNVM BEHAVIOUR_11 { get { return GetValue(3, 11); } }
        protected ValueNVM BEHAVIOUR_12 { get { return GetValue(3, 12); } }
        protected ValueNVM BEHAVIOUR_13 { get { return GetValue(3, 13); } }
        protected ValueNVM BEHAVIOUR_14 { get { return GetValue(3, 14); } }
        protected ValueNVM BEHAVIOUR_15 { get { return GetValue(3, 15); } }

        //PAGE_4
        protected ValueNVM INPUT_CONFIG_1 { get { return GetValue(4, 0); } }
        protected ValueNVM INPUT_CONFIG_2 { get { return GetValue(4, 1); } }
        protected ValueNVM INPUT_CONFIG_3 { get { return GetValue(4, 2); } }
        protected ValueNVM INPUT_CONFIG_4 { get { return GetValue(4, 3); } }
        protected ValueNVM FAILSAFE_CONFIG { get { return GetValue(4, 4); } }
        protected ValueNVM INPUT_ACTION_1 { get { return GetValue(4, 5); } }
        protected ValueNVM INPUT_ACTION_2 { get { return GetValue(4, 6); } }
        protected ValueNVM INPUT_ACTION_3 { get { return GetValue(4, 7); } }
        protected ValueNVM INPUT_ACTION_4 { get { return GetValue(4, 8); } }
        protected ValueNVM INPUT_DELAY_1 { get { return GetValue(4, 9); } }
        protected ValueNVM INPUT_DELAY_2 { get { return GetValue(4, 10); } }
        protected ValueNVM INPUT_DELAY_3 { get { return GetValue(4, 11); } }
        protected ValueNVM INPUT_DELAY_4 { get { return GetValue(4, 12); } }
        protected ValueNVM SMART_MODE { get { return GetValue(4, 13); } }
        protected ValueNVM SMART_MODE_VARIABLE_CONFIG_1 { get { return GetValue(4, 14); } }
        protected ValueNVM SMART_MODE_VARIABLE_CONFIG_2 { get { return GetValue(4, 15); } }

        //PAGE_5
        protected ValueNVM ALARM_DELAY_BYTE { get { return GetValue(5, 0); } }
        protected ValueNVM GROUP_DISABLEMENT { get { return GetValue(5, 1); } }
        protected ValueNVM INPUT_IMPEDANCE_MEASUREMENT_CHANNEL_1 { get { return GetValue(5, 2); } }
        protected ValueNVM INPUT_IMPEDANCE_MEASUREMENT_CHANNEL_2 { get { return GetValue(5, 3); } }
        protected ValueNVM INPUT_IMPEDANCE_MEASUREMENT_CHANNEL_3 { get { return GetValue(5, 4); } }
        protected ValueNVM INPUT_IMPEDANCE_MEASUREMENT_CHANNEL_4 { get { return GetValue(5, 5); } }

        //PAGE_7
        protected ValueNVM USER_E { get { return GetValue(7, 0); } }
        protected ValueNVM USER_F { get { return GetValue(7, 1); } }
        protected ValueNVM USER_G { get { return GetValue(7, 2); } }
        protected ValueNVM USER_H { get { return GetValue(7, 3); } }
        protected ValueNVM USER_I { get { return GetValue(7, 4); } }
        protected ValueNVM USER_J { get { return GetValue(7, 5); } }
        protected ValueNVM USER_K { get { return GetValue(7, 6); } }
        protected ValueNVM USER_L { get { return GetValue(7, 7); } }
        protected ValueNVM USER_M { get { return GetValue(7, 8); } }
        protected ValueNVM USER_N { get { return GetValue(7, 9); } }
        protected ValueNVM USER_O { get { return GetValue(7, 10); } }
        protected ValueNVM USER_P { get { return GetValue(7, 11); } }
        protected ValueNVM USER_Q { get { return GetValue(7, 12); } }
        protected ValueNVM USER_R { get { return GetValue(7, 13); } }
        protected ValueNVM USER_S { get { return GetValue(7, 14); } }
        protected ValueNVM USER_T { get { return GetValue(7, 15); } }

        /// <summary>
        /// Flag at bit index 7 of cell (0,10), read and written through the Utils bit helpers.
        /// </summary>
        public bool FlashingLED
        {
            get { return Utils.CheckBit(FLASHLED_MODE.Value, 7); }
            set { FLASHLED_MODE.Value = (byte)Utils.SetBit(FLASHLED_MODE.Value, 7, (bool)value); }
        }

        /// <summary>
        /// Flag at bit index 0 of CONFIG_4, cell (1,2), which the switch monitor defaults to 0x02.
        /// </summary>
        public bool Tamper
        {
            get { return Utils.CheckBit(CONFIG_4.Value, 0); }
            set { CONFIG_4.Value = (byte)Utils.SetBit(CONFIG_4.Value, 0, (bool)value); }
        }

        /// <summary>
        /// Low four bits of cell (0,10), range 0–15; e.g. a byte of 0x71 reads as 1.
        /// </summary>
        public int Mode
        {
            get { return ((FLASHLED_MODE.Value) & 0x0F); }
            set
            {
                // Bit indexes 0 to 3 of value are copied one at a time into the same indexes of
                // the cell, matching the four bits the getter masks; indexes 4–7 are never passed.
                FLASHLED_MODE.Value = (byte)Utils.SetBit(FLASHLED_MODE.Value, 0, Utils.CheckBit(value, 0));
                FLASHLED_MODE.Value = (byte)Utils.SetBit(FLASHLED_MODE.Value, 1, Utils.CheckBit(value, 1));
                FLASHLED_MODE.Value = (byte)Utils.SetBit(FLASHLED_MODE.Value, 2, Utils.CheckBit(value, 2));
                FLASHLED_MODE.Value = (byte)Utils.SetBit(FLASHLED_MODE.Value, 3, Utils.CheckBit(value, 3));
            }
        }

        /// <summary>
        /// Uses the cell's Default, not its Value; the sounder default 0x71 and the switch monitor
        /// default 0x41 both give 1.
        /// </summary>
        public int ModeDefault { get { return ((FLASHLED_MODE.Default) & 0x0F); } }


        /// <summary>
        /// Bit index 7 of cell (0,3), the same byte that STATUS names.
        /// </summary>
        public bool Drift { get { return Utils.CheckBit(DRIFT_DATA.Value, 7); } }
        /// <summary>
        /// True once SetValue has filled cell (0,9), the byte StatusSensor decodes.
        /// </summary>
        public bool LiveStatusAsked { get { return STATUS_0.ValueAsked; } }
        public bool LastAlarmAsked { get { return LAST_ALARM_STATUS.ValueAsked; } }
        /// <summary>
        /// Low five bits of cell (0,3), range 0–31; e.g. 0x9A gives 26.
        /// </summary>
        public int DriftValue { get { return (DRIFT_DATA.Value & 0x1F); } }

        /// <summary>
        /// Empty until both MONTH_0 and CONFIG_0 are filled; otherwise the month as two digits, a
        /// slash, then the year.
        /// </summary>
        public string MonthOfManufacture
        {
            get
            {
                string value = "";
                if (MONTH_0.ValueAsked && CONFIG_0.ValueAsked)
                {
                    // Nine-bit month count with MONTH_0 as the low eight bits and the top bit of
                    // CONFIG_0 as the ninth, range 0–511; e.g. 16 and 0x80 give 16 | 256 = 272,
                    // which adds 22 years and 8 months to the base date below.
                    uint months = (uint)(((MONTH_0.Value) & 0xFF) | ((CONFIG_0.Value >> 7) << 8));
                    DateTime dt = new DateTime(1998, 1, 1).AddMonths((int)months);
                    value = String.Format("{0:00}/{1}", dt.Month, dt.Year);
                }

                return value;
            }
        }

        /// <summary>
        /// Empty until all six serial cells are filled; a single unfilled cell blanks the whole
        /// result.
        /// </summary>
        public string SerialNumber
        {
            get
            {
                string value = "";
                if (SERIAL_NUMBER_0.ValueAsked && SERIAL_NUMBER_1.ValueAsked
                        && SERIAL_NUMBER_2.ValueAsked
                        && SERIAL_NUMBER_3.ValueAsked
                        && SERIAL_NUMBER_4.ValueAsked
                        && SERIAL_NUMBER_5.ValueAsked)
                {
                    // Upper-case two-digit hex in ascending cell position, SERIAL_NUMBER_5 at
                    // (1,9) first, with a dash after two bytes; e.g. 0x12,0x34,0x56,0x78,0x9A,0xBC
                    // give 1234-56789ABC.
                    value = String.Format("{0:X2}{1:X2}-{2:X2}{3:X2}{4:X2}{5:X2}",
                        SERIAL_NUMBER_5.Value,
                        SERIAL_NUMBER_4.Value,
                        SERIAL_NUMBER_3.Value,
                        SERIAL_NUMBER_2.Value,
                        SERIAL_NUMBER_1.Value,
                        SERIAL_NUMBER_0.Value
                        );
                }
                return value;
            }
        }

        /// <summary>
        /// Decimal text of the byte at (0,6), e.g. 0x2A gives 42; empty until that cell is filled.
        /// </summary>
        public string PartNo
        {
            get
            {
                string value = "";
                if (MC_PART_NO.ValueAsked)
                {
                    value = String.Format("{0}", MC_PART_NO.Value);
                }
                return value;
            }
        }

        /// <summary>
        /// Splits cell (0,9) into four two-bit fields, lowest bits first; e.g. 0xE4 (11 10 01 00)
        /// gives [0, 1, 2, 3]. ValueAsked is not checked, so an unfilled cell yields four zeros.
        /// </summary>
        public List<int> StatusSensor()
        {
            return new List<int>(){
                ((STATUS_0.Value) & 0x3),
                ((STATUS_0.Value >> 2) & 0x3),
                ((STATUS_0.Value >> 4) & 0x3),
                ((STATUS_0.Value >> 6) & 0x3)
            };
        }

        /// <summary>
        /// Same two-bit split applied to cell (0,4); e.g. 0x1B (00 01 10 11) gives [3, 2, 1, 0].
        /// </summary>
        public List<int> LastAlarm()
        {
            return new List<int>(){
                ((LAST_ALARM_STATUS.Value) & 0x3),
                ((LAST_ALARM_STATUS.Value >> 2) & 0x3),
                ((LAST_ALARM_STATUS.Value >> 4) & 0x3),
                ((LAST_ALARM_STATUS.Value >> 6) & 0x3)
            };
        }


        /// <summary>
        /// The cells MonthOfManufacture reads, in the order MONTH_0 then CONFIG_0.
        /// </summary>
        public List<ValueNVM> MonthOfManufactureData()
        {
            return new List<ValueNVM>() { MONTH_0, CONFIG_0 };
        }

        /// <summary>
        /// The six serial cells from SERIAL_NUMBER_0 to _5, which is positions 14 down to 9 of page
        /// 1.
        /// </summary>
        public List<ValueNVM> SerialNumberData()
        {
            return new List<ValueNVM>() { SERIAL_NUMBER_0, SERIAL_NUMBER_1, SERIAL_NUMBER_2, SERIAL_NUMBER_3, SERIAL_NUMBER_4, SERIAL_NUMBER_5 };
        }

        public List<ValueNVM> PartNoData()
        {
            return new List<ValueNVM>() { MC_PART_NO };
        }

        public List<ValueNVM> DriftData()
        {
            return new List<ValueNVM>() { DRIFT_DATA };
        }

        /// <summary>
        /// A one-item list holding STATUS_0, or an empty list when LiveStatus is false.
        /// </summary>
        public List<ValueNVM> LiveStatusData()
        {
            List<ValueNVM> list = new List<ValueNVM>();

            if (LiveStatus)
                list.Add(STATUS_0);

            return list;
        }

        /// <summary>
        /// Same LiveStatus gate as LiveStatusData, applied to cell (0,4).
        /// </summary>
        public List<ValueNVM> LastAlarmData()
        {
            List<ValueNVM> list = new List<ValueNVM>();

            if (LiveStatus)
                list.Add(LAST_ALARM_STATUS);

            return list;
        }

        /// <summary>
        /// Cell (0,10), the single byte behind both Mode and FlashingLED.
        /// </summary>
        public List<ValueNVM> ModeData()
        {
            return new List<ValueNVM>() { FLASHLED_MODE };
        }
    }
}
