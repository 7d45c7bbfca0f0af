/*
 * Tracks one peripheral device on the bus, addressed by protocol group and address, for display:
 * whether it has been scanned, its reported status and its firmware version. On construction it
 * copies the list of known versions for its device type out of the PcConfig singleton. It picks
 * that type by protocol group and, for group 0x11, by address range. VersionState later grades the
 * current version against that list. Setters raise PropertyChanged for the computed properties
 * that depend on them, so bound views refresh without polling, and the PcConfig singleton must be
 * loaded before any instance is built.
 */
using MisaVia;
using MisaVia.Protocol;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace MD2400v3.Data.Gui
{
    [Serializable]
    public class AskPeriphery : INotifyPropertyChanged
    {
        #region Backing fields
        private bool mScanned;
        private PcAskPeripheryStateV3 mStatus;
        private double mVersion;
        /// <summary>
        /// Versions known for this device type, fixed at construction; empty when the group or
        /// address matches no type.
        /// </summary>
        private List<AskPeripheryVersion> mVersions;
        #endregion
        #region Properties
        public int VisualNumber { get; private set; }
        public byte ProtocolGroup { get; private set; }
        public byte ProtocolAddress { get; private set; }
        public bool Scanned { get => mScanned; set { mScanned = value; OnPropertyChanged("Scanned"); OnPropertyChanged("ScannedStatus"); } }
        /// <summary>
        /// True only for version 2.0 or later on group 7, which GetVersionsFromPeriphery maps to
        /// ZONE; the Version setter raises the HighPower notification because this depends on
        /// mVersion.
        /// </summary>
        public bool HighPower => mVersion >= 2.0 && ProtocolGroup == 7;
        public PcAskPeripheryStateV3 Status { get => mStatus; set { mStatus = value; OnPropertyChanged("Status"); OnPropertyChanged("ScannedStatus"); } }
        /// <summary>
        /// Packs both values so a single binding sees a change to either; the Scanned and Status
        /// setters both notify ScannedStatus, and a new Tuple is built on each read.
        /// </summary>
        public Tuple<bool, PcAskPeripheryStateV3> ScannedStatus { get => new Tuple<bool, PcAskPeripheryStateV3>(mScanned, mStatus); }
        public double Version { get => mVersion; set { mVersion = value; OnPropertyChanged("VersionGUI"); OnPropertyChanged("VersionState"); OnPropertyChanged("HighPower"); } }
        /// <summary>
        /// Version 0 means none reported and shows as empty; otherwise one decimal with any comma
        /// swapped for a dot, so 2 shows as "2.0" whatever the culture's decimal separator.
        /// </summary>
        public string VersionGUI { get { if (mVersion != 0.0) return Version.ToString("F1").Replace(',', '.'); else return string.Empty; } }
        public AskPeripheryVersionState VersionState
        {
            get
            {
                if (mVersion == 0.0)
                    return AskPeripheryVersionState.NONE;
                else
                {
                    // Matching uses exact double equality, so the reported version must equal a
                    // listed one exactly, otherwise the result is UNKNOWN.
                    var version = mVersions.FirstOrDefault(v => v.Version == mVersion);
                    if (version != null)
                    {
                        // UpdateNeeded is checked first, so a version flagged both ways reports
                        // UPDATE_NEEDED.
                        if (version.UpdateNeeded)
                            return AskPeripheryVersionState.UPDATE_NEEDED;
                        else if (version.UpdateRecommended)
                            return AskPeripheryVersionState.UPDATE_RECOMMENDED;
                        else
                            return AskPeripheryVersionState.OK;
                    }
                    else
                        return AskPeripheryVersionState.UNKNOWN;
                }
            }
        }
        #endregion

        public AskPeriphery(int visualNumber, byte protocolGroup, byte protocolAddress)
        {
            VisualNumber = visualNumber;
            ProtocolGroup = protocolGroup;
            ProtocolAddress = protocolAddress;
            // Must come after ProtocolGroup and ProtocolAddress are set, since the lookup reads
            // both.
            mVersions = GetVersionsFromPeriphery();
            // Written to the field rather than the property, so no change events fire for the
            // version here.
            mVersion = 0;
            Status = PcAskPeripheryStateV3.NONE;
        }
        private List<AskPeripheryVersion> GetVersionsFromPeriphery()
        {
            var ret = new List<AskPeripheryVersion>();
            // Groups not listed leave the list empty, and VersionState then reports UNKNOWN for
            // any nonzero version.
            switch (ProtocolGroup)
            {
                case 0x10:
                    ret.AddRange(Singleton<PcConfig>.Instance.Versions[PeripheryType.LCD_PANEL]);
                    break;
                case 0x11:
                    // Group 0x11 splits by address: 0–8 control panel, 9–24 LCD, 25–40 repeat
                    // panel, 41–56 EAM; address 30 gives LEG_REPEAT_PANEL, and above 56 nothing is
                    // added.
                    if (ProtocolAddress <= 8)
                        ret.AddRange(Singleton<PcConfig>.Instance.Versions[PeripheryType.LEG_CONTROL_PANEL]);
                    else if (ProtocolAddress <= 24)
                        ret.AddRange(Singleton<PcConfig>.Instance.Versions[PeripheryType.LEG_LCD_PANEL]);
                    else if (ProtocolAddress <= 40)
                        ret.AddRange(Singleton<PcConfig>.Instance.Versions[PeripheryType.LEG_REPEAT_PANEL]);
                    else if (ProtocolAddress <= 56)
                        ret.AddRange(Singleton<PcConfig>.Instance.Versions[PeripheryType.EAM]);
                    break;
                case 0x13:
                    ret.AddRange(Singleton<PcConfig>.Instance.Versions[PeripheryType.SUPPLY]);
                    break;
                case 0x09:
                    ret.AddRange(Singleton<PcConfig>.Instance.Versions[PeripheryType.PRINTER]);
                    break;
                case 0x14:
                    ret.AddRange(Singleton<PcConfig>.Instance.Versions[PeripheryType.RELAY_CARD]);
                    break;
                case 0x07:
                    ret.AddRange(Singleton<PcConfig>.Instance.Versions[PeripheryType.ZONE]);
                    break;
                case 0x15:
                    ret.AddRange(Singleton<PcConfig>.Instance.Versions[PeripheryType.REDUNDANCY]);
                    break;
                case 0x17:
                    ret.AddRange(Singleton<PcConfig>.Instance.Versions[PeripheryType.REDUNDANCY_TOKEN]);
                    break;
                case 0x16:
                    ret.AddRange(Singleton<PcConfig>.Instance.Versions[PeripheryType.ESPA]);
                    break;
            }
            return ret;
        }
        #region Notifying interface implementation
        /// <summary>
        /// The event is excluded from serialization, so subscribers are not carried along and the
        /// event is null after deserialization until views subscribe again.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #endregion
    }
}
