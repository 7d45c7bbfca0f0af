/*
 * Describes one detector level: a numbered, named set of thresholds dividing readings into open,
 * rest, pre-alarm, alarm 1, alarm 2 and short bands. The Range properties and Json present these
 * bands as text. Packet encodes the level as bytes. Equals compares every stored field.
 */
using System;
using System.Collections.Generic;
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Utilities;

namespace MD2400v3.Data.Parameters
{
    [Serializable]
    public class DetectorLevel
    {
        #region Properties
        public bool Custom { get; set; }

        public int Alarm1 { get; set; }

        public int Alarm2 { get; set; }

        public int Number { get; set; }

        public int Open { get; set; }

        public int PreAlarm { get; set; }

        public int Rest { get; set; }

        public int Short { get; set; }
        
        public string Name { get; set; }

        public string NumberName
        {
            get
            {
                return $"{Number} {Name}";
            }
        }

        public string OpenRange
        {
            get
            {
                return $"{Open}-{Rest}";
            }
        }

        /// <summary>
        /// The bands assume ascending thresholds (Open ≤ Rest &lt; PreAlarm &lt; Alarm1 &lt; Alarm2
        /// &lt; Short), which nothing here enforces. Each band ends one below the next threshold.
        /// For example, Open 0, Rest 10, PreAlarm 40, Alarm1 60, Alarm2 80 and Short 200 give
        /// "0-10", "11-39", "40-59", "60-79", "80-199" and "200".
        /// </summary>
        public string RestRange
        {
            get
            {
                return $"{Rest + 1}-{PreAlarm - 1}";
            }
        }

        public string PreAlarmRange
        {
            get
            {
                return $"{PreAlarm}-{Alarm1 - 1}";
            }
        }

        public string Alarm1Range
        {
            get
            {
                return $"{Alarm1}-{Alarm2-1}";
            }
        }

        public string Alarm2Range
        {
            get
            {
                return $"{Alarm2}-{Short-1}";
            }
        }

        public string ShortRange
        {
            get
            {
                return $"{Short}";
            }
        }

        #endregion
        #region Constructors

        public DetectorLevel()
        {
        }

        /// <summary>
        /// The name has invalid characters replaced and is then cut to 32 characters, matching the
        /// 32-wide name field in Packet. The parameterless constructor applies neither step.
        /// </summary>
        public DetectorLevel(int number, string name, int open, int rest, int prealarm, int alarm1, int alarm2, int shortc, bool custom)
        {
            Number = number;
            Name = GeneralUtilities.Truncate(GeneralUtilities.ReplaceInvalidChars(name), 32);
            Open = open;
            Rest = rest;
            PreAlarm = prealarm;
            Alarm1 = alarm1;
            Alarm2 = alarm2;
            Short = shortc;
            Custom = custom;
        }

        #endregion Constructors

        #region Methods
        
        public System.Collections.Generic.Dictionary<string, object> Json()
        {
            var val = new System.Collections.Generic.Dictionary<string, object>();
            val.Add("number", Number);
            val.Add("name", Name);
            val.Add("open", OpenRange);
            val.Add("rest", RestRange);
            val.Add("prealarm", PreAlarmRange);
            val.Add("alarm1", Alarm1Range);
            val.Add("alarm2", Alarm2Range);
            val.Add("short", ShortRange);
            return val;
        }

        /// <summary>
        /// Writes Number as a byte, the name in a 32-wide field, each of the six thresholds as
        /// nibbles in ascending band order, and then a flags byte.
        /// </summary>
        public List<byte> Packet()
        {
            var flags = 0;
            var packet = new List<byte>();
            packet.Add((byte)Number);
            packet.AddRange(Utils.GetByteListFromString(Name, 32, 0));
            packet.AddRange(Utils.SplitNibbles(Open));
            packet.AddRange(Utils.SplitNibbles(Rest));
            packet.AddRange(Utils.SplitNibbles(PreAlarm));
            packet.AddRange(Utils.SplitNibbles(Alarm1));
            packet.AddRange(Utils.SplitNibbles(Alarm2));
            packet.AddRange(Utils.SplitNibbles(Short));
            // Bit 0 is always set and bit 1 carries Custom, so the flags byte is 1 or 3.
            flags = Utils.SetBit(flags, 0, true);
            flags = Utils.SetBit(flags, 1, Custom);
            packet.Add((byte)flags);
            return packet;
        }

        public override bool Equals(Object obj)
        {
            // If parameter is null return false.
            if (obj == null)
            {
                return false;
            }
            // If parameter cannot be cast to DetectorLevel return false.
            var p = obj as DetectorLevel;
            if ((System.Object)p == null)
            {
                return false;
            }
            // Return true if the fields match:
            if (p.Number != Number)
            {
                return false;
            }
            if (p.Name != Name)
            {
                return false;
            }
            if (p.Open != Open)
            {
                return false;
            }
            if (p.Rest != Rest)
            {
                return false;
            }
            if (p.PreAlarm != PreAlarm)
            {
                return false;
            }
            if (p.Alarm1 != Alarm1)
            {
                return false;
            }
            if (p.Alarm2 != Alarm2)
            {
                return false;
            }
            if (p.Short != Short)
            {
                return false;
            }
            if (p.Custom != Custom)
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion Methods
    }
}
