/*
 * Holds the settings of one control configuration line: module type, central, address, zone, a
 * flags word, and sixteen relay values with sixteen relay timer values. Packet and
 * PacketSingleRelay turn these fields into byte lists in one fixed field order. UpdateValues
 * resets the relay values after Module has been changed; call it with the module that was set
 * before. TokenCount, CheckMutualSilenceValues and CheckValueToShow answer questions about the
 * current Module and Values. Most methods index Values and TimerValues from 0 to 15, so they need
 * both lists to hold at least 16 entries, as the first two constructors ensure.
 */
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Data.Gui;

using System;
using System.Collections.Generic;
using System.Linq;

namespace MD2400v3.Data.Parameters
{
    [Serializable]
    public class ControlLine
    {
        #region Properties

        /// <summary>
        /// Is the field selected?
        /// </summary>
        public bool Selected { get; set; }

        /// <summary>
        /// Is the entry in use
        /// </summary>
        public bool Activated { get; set; }

        /// <summary>
        /// Field address into the control module
        /// </summary>
        public int Address { get; set; }

        /// <summary>
        /// Central the module is attached too
        /// </summary>
        public int Central { get; set; }

        /// <summary>
        /// Control address
        /// </summary>
        public int Control { get; set; }

        /// <summary>
        /// Flags to be sent down the wire
        /// </summary>
        public int Flags { get; set; }

        /// <summary>
        /// Control module type
        /// </summary>
        public ControlModuleV3 Module { get; set; }

        /// <summary>
        /// Relay timer values
        /// </summary>
        public List<int> TimerValues { get; private set; }

        /// <summary>
        /// Relay values
        /// </summary>
        public List<ControlRelayValueV3> Values { get; private set; }

        /// <summary>
        /// Zone
        /// </summary>
        public int Zone { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Fills Values and TimerValues with 16 off entries and 16 zero timers. Module, Central,
        /// Address, Zone and Flags keep their default values.
        /// </summary>
        public ControlLine()
        {
            TimerValues = new List<int>();
            Values = new List<ControlRelayValueV3>();
            for (var a = 0; a < 16; a++)
            {
                Values.Add(ControlRelayValueV3.CONTROL_RELAY_OFF_SIRENE_CONTINU);
                TimerValues.Add(0);
            }
        }

        /// <summary>
        /// Builds an inactive line for the given control and central, with Module set to
        /// SilentAlarm, Address 1, Zone 0, and 16 off relays with zero timers.
        /// </summary>
        public ControlLine(int control, int central)
        {
            Activated = false;
            TimerValues = new List<int>();
            Values = new List<ControlRelayValueV3>();
            Control = control;
            Module = ControlModuleV3.SilentAlarm;
            Central = central;
            Address = 1;
            Zone = 0;
            for (var a = 0; a < 16; a++)
            {
                Values.Add(ControlRelayValueV3.CONTROL_RELAY_OFF_SIRENE_CONTINU);
                TimerValues.Add(0);
            }
        }

        /// <summary>
        /// AddRange copies the elements into new lists, so later changes to the caller's lists do
        /// not reach this line. The list lengths are not checked, so lists shorter than 16 make the
        /// 0-to-15 loops in the other methods throw.
        /// </summary>
        public ControlLine(int control, ControlModuleV3 module, int central, int address, int zone, int flags, List<ControlRelayValueV3> values, List<int> timervalues)
        {
            Activated = false;
            TimerValues = new List<int>();
            Values = new List<ControlRelayValueV3>();
            Control = control;
            Module = module;
            Central = central;
            Address = address;
            Zone = zone;
            Flags = flags;
            Values.AddRange(values);
            TimerValues.AddRange(timervalues);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Unset the bit for the flag pair associated with the group
        /// </summary>
        public void ClearFlags(List<ControlFlagGroup> groups)
        {
            // Reads the control flag definitions from the shared PcConfig singleton. Every flag
            // whose Group equals a listed group has its Index bit cleared in Flags. Repeated
            // groups clear the same bits again and change nothing more.
            foreach (var group in groups)
            {
                foreach (var flag in Singleton<PcConfig>.Instance.ControlFlags.FindAll(flag => flag.Group == group))
                {
                    Flags = Utils.SetBit(Flags, flag.Index, false);
                }
            }
        }

        /// <summary>
        /// Check whether the control value should be shown on the given module type
        /// </summary>
        public bool CheckValueToShow(int flag, ControlRelayValueV3 value)
        {
            // Only one combination can hide a value: Module SilentAlarm with flag 22. Every other
            // module and flag returns true.
            var show = false;

            switch (Module)
            {
                case ControlModuleV3.SilentAlarm:
                    switch (flag)
                    {
                        // For this flag only the off value, Single and
                        // CONTROL_RELAY_ON_SIRENE_PULSE are shown. For example, DoubleOn on a
                        // SilentAlarm line returns false.
                        case 22:
                            if (value == ControlRelayValueV3.CONTROL_RELAY_OFF_SIRENE_CONTINU || value == ControlRelayValueV3.Single || value == ControlRelayValueV3.CONTROL_RELAY_ON_SIRENE_PULSE)
                            {
                                show = true;
                            }
                            break;

                        default:
                            show = true;
                            break;
                    }
                    break;

                default:
                    show = true;
                    break;
            }
            return show;
        }

        /// <summary>
        /// Returns true when this line and other use the same module and their relay settings
        /// overlap. For SilentAlarm, an overlap means some relay position is non-off on both lines.
        /// For the four single/double modules, having the same module is enough. Any other module,
        /// SilentLocal included, returns false.
        /// </summary>
        public bool CheckMutualSilenceValues(ControlLine other)
        {
            var result = false;
            switch (Module)
            {
                case ControlModuleV3.SilentAlarm:
                    if (other.Module == Module)
                    {
                        // Compares relays position by position and stops at the first index where
                        // neither line is off. For example, if both lines have relay 5 set to
                        // Single, the result is true, whatever the other relays hold.
                        for (var x = 0; x < 16; x++)
                        {
                            if (Values[x] != ControlRelayValueV3.CONTROL_RELAY_OFF_SIRENE_CONTINU && other.Values[x] != ControlRelayValueV3.CONTROL_RELAY_OFF_SIRENE_CONTINU)
                            {
                                result = true;
                                break;
                            }
                        }
                    }
                    break;

                case ControlModuleV3.SilentSingle:
                case ControlModuleV3.SilentDouble:
                case ControlModuleV3.LocalSingle:
                case ControlModuleV3.LocalDouble:
                    if (other.Module == Module)
                    {
                        result = true;
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Returns 0 when tokenAddress equals this line's Central. For SilentAlarm, it counts one
        /// for each half of the relays (0-7 and 8-15) that holds any non-off value, giving 0 to 2.
        /// For example, only relay 3 set gives 1, and relays 3 and 12 set give 2. The other listed
        /// modules always count 1, and unlisted modules count 0.
        /// </summary>
        public int TokenCount(int tokenAddress)
        {
            var count = 0;
            if (tokenAddress != Central)
            {
                switch (Module)
                {
                    case ControlModuleV3.SilentAlarm:
                        // GetRange throws if Values has fewer than 8, or later 16, entries.
                        if (Values.GetRange(0, 8).Exists(v => v != ControlRelayValueV3.CONTROL_RELAY_OFF_SIRENE_CONTINU))
                        {
                            count++;
                        }

                        if (Values.GetRange(8, 8).Exists(v => v != ControlRelayValueV3.CONTROL_RELAY_OFF_SIRENE_CONTINU))
                        {
                            count++;
                        }
                        break;

                    case ControlModuleV3.SilentSingle:
                    case ControlModuleV3.SilentDouble:
                    case ControlModuleV3.SilentLocal:
                    case ControlModuleV3.LocalSingle:
                    case ControlModuleV3.LocalDouble:
                        count = 1;
                        break;
                }
            }

            return count;
        }

        /// <summary>
        /// Generate the packet for the control config line
        /// </summary>
        public List<byte> Packet(int index)
        {
            // Writes, in order: index, Control, Module and Central as single bytes, Address, Zone
            // as a byte, Flags as four bytes, one byte per relay value, then each timer. The
            // length therefore grows with the Values and TimerValues counts.
            var packet = new List<byte>();
            packet.AddRange(Utils.SplitValue(index));
            packet.AddRange(Utils.SplitValue(Control));
            packet.Add((byte)Module);
            packet.Add((byte)Central);
            packet.AddRange(Utils.SplitValue(Address));
            packet.Add((byte)Zone);
            // Splits Flags into four 7-bit groups, highest first: bits 21-27, 14-20, 7-13 and 0-6.
            // Bits above 27 are dropped. For example, Flags 129 gives 0, 0, 1, 1.
            packet.Add((byte)((Flags >> 21) & 0x7f));
            packet.Add((byte)((Flags >> 14) & 0x7f));
            packet.Add((byte)((Flags >> 7) & 0x7f));
            packet.Add((byte)(Flags & 0x7f));
            foreach (var value in Values)
            {
                var item = (int)value;
                packet.Add((byte)item);
            }

            foreach (var value in TimerValues)
            {
                packet.AddRange(Utils.SplitValue(value));
            }
            return packet;
        }

        /// <summary>
        /// Generate the packet for the control config line limited to a single relay
        /// </summary>
        public List<byte> PacketSingleRelay(int relay)
        {
            // Same layout as Packet, but the index field is always 0.
            var packet = new List<byte>();
            packet.AddRange(Utils.SplitValue(0));
            packet.AddRange(Utils.SplitValue(Control));
            packet.Add((byte)Module);
            packet.Add((byte)Central);
            packet.AddRange(Utils.SplitValue(Address));
            packet.Add((byte)Zone);
            packet.Add((byte)((Flags >> 21) & 0x7f));
            packet.Add((byte)((Flags >> 14) & 0x7f));
            packet.Add((byte)((Flags >> 7) & 0x7f));
            packet.Add((byte)(Flags & 0x7f));
            // relay is 1-based. Only Values[relay - 1] and TimerValues[relay - 1] are written as
            // stored, and every other position is written as 0. For example, relay 3 keeps only
            // the third value and timer. A relay outside 1 to Count makes every relay and timer
            // byte 0.
            for (var index = 1; index <= Values.Count; index++)
            {
                packet.Add((byte)((relay == index) ? (int)Values[index - 1] : 0));
            }
            for (var index = 1; index <= TimerValues.Count; index++)
            {
                packet.AddRange(Utils.SplitValue(relay == index ? TimerValues[index - 1] : 0));
            }
            return packet;
        }

        /// <summary>
        /// Update the relay values according to the module changed to
        /// </summary>
        public void UpdateValues(ControlModuleV3 previous, bool force)
        {
            // The values are reset unless the module stays in the same family: a move between
            // SilentSingle and SilentDouble, or SilentAlarm to SilentAlarm, keeps them. Passing
            // force resets them in every case.
            var zeroValues = true;

            if (
                previous == ControlModuleV3.SilentSingle ||
                previous == ControlModuleV3.SilentDouble
                )
            {
                if (Module == ControlModuleV3.SilentSingle || Module == ControlModuleV3.SilentDouble)
                {
                    zeroValues = false;
                }
            }

            if (previous == ControlModuleV3.SilentAlarm && Module == ControlModuleV3.SilentAlarm)
            {
                zeroValues = false;
            }

            // The non-short-circuit | evaluates both operands; the result is the same as with ||.
            // For example, previous LocalSingle and Module SilentDouble without force: zeroValues
            // stays true, all 16 relays are set to off with zero timers, and then relay 0 becomes
            // DoubleOn.
            if (force | zeroValues)
            {
                for (var x = 0; x < 16; x++)
                {
                    Values[x] = ControlRelayValueV3.CONTROL_RELAY_OFF_SIRENE_CONTINU;
                    TimerValues[x] = 0;
                }

                // After the reset, relay 0 gets a starting value for the Local and Silent
                // single/double modules. Every other module keeps all relays off.
                switch (Module)
                {
                    case ControlModuleV3.LocalSingle:
                    case ControlModuleV3.LocalDouble:
                        Values[0] = ControlRelayValueV3.Single;
                        break;

                    case ControlModuleV3.SilentSingle:
                    case ControlModuleV3.SilentDouble:
                        Values[0] = ControlRelayValueV3.DoubleOn;
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Compares Control, Module, Central, Address, Flags, Zone, and then Values and TimerValues
        /// element by element in order. Selected and Activated are not compared, so lines that
        /// differ only in them are equal.
        /// </summary>
        public override bool Equals(Object obj)
        {
            // If parameter is null return false.
            if (obj == null)
            {
                return false;
            }
            // If parameter cannot be cast to ControlLine return false.
            var p = obj as ControlLine;
            if ((System.Object)p == null)
            {
                return false;
            }
            // Return true if the fields match:
            if (p.Control != Control)
            {
                return false;
            }
            if (p.Module != Module)
            {
                return false;
            }
            if (p.Central != Central)
            {
                return false;
            }
            if (p.Address != Address)
            {
                return false;
            }
            if (p.Flags != Flags)
            {
                return false;
            }
            if (p.Zone != Zone)
            {
                return false;
            }
            if (p.Values.Count == Values.Count)
            {
                for (var x = 0; x < Values.Count; x++)
                {
                    if (p.Values[x] != Values[x])
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }

            if (p.TimerValues.Count == TimerValues.Count)
            {
                for (var x = 0; x < TimerValues.Count; x++)
                {
                    if (p.TimerValues[x] != TimerValues[x])
                    {
                        return false;
                    }
                }
            }
            else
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
