using MisaVia;
using System;
using System.Linq;
using System.Text;

namespace MD2400v3.Data.Gui
{
    /// <summary>
    /// Class for flag checkboxes.
    /// </summary>
    [Serializable()]
    public class ControlFlag
    {
        private string mKey;
        private string mKeyTooltip;
        /// <summary>
        /// Is used when changeing from standard to non-standard.
        /// </summary>
        public bool NonStandard
        {
            get;
            private set;
        }
        /// <summary>
        /// Index in command send to the panel.
        /// </summary>
        public int Index
        {
            get;
            private set;
        }
        /// <summary>
        /// Name and tooltip are looked up on every read, so they follow the current language.
        /// </summary>
        public string Name => Singleton<PcConfig>.Instance.GetString(mKey);
        public string ToolTip => Singleton<PcConfig>.Instance.GetString(mKeyTooltip);
        /// <summary>
        /// Is used to uncheck all levels, when none is applicable.
        /// </summary>
        public ControlFlagGroup Group
        {
            get;
            private set;
        }

        /// <summary>
        /// NonStandard defaults to false, so only flags created with it set are affected when
        /// switching away from the standard.
        /// </summary>
        public ControlFlag(int index, string key, string keyToolTip, ControlFlagGroup group, bool nonStandard = false)
        {
            Index = index;
            mKey = key;
            mKeyTooltip = keyToolTip;
            Group = group;
            NonStandard = nonStandard;
        }
    }
}
