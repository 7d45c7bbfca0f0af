/*
 * Wraps parameter data for binding in views. ControlFlagGui copies a ControlFlag's index, name and
 * tooltip and exposes Visible, Selected and Name with change notification. ControlGui builds a
 * label for one control number from the Parameters object it was given, reading it on every get of
 * Name. It raises the change event only when Changed is called, so code that edits control names
 * or lines must call Changed for views to update.
 */
using MD2400v3.Data.Parameters;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace MD2400v3.Data.Gui
{
    [Serializable]
    public class ControlFlagGui : INotifyPropertyChanged
    {
        #region Backing fields
        private bool mVisible;
        private bool mSelected;
        private string mName;
        #endregion
        #region Properties
        /// <summary>
        /// These setters raise PropertyChanged only when the value actually differs, so assigning
        /// the same value is silent.
        /// </summary>
        public bool Visible { get => mVisible; set { if(mVisible != value) { mVisible = value; OnPropertyChanged("Visible"); } } }
        public bool Selected { get => mSelected; set { if (mSelected != value) { mSelected = value; OnPropertyChanged("Selected"); } } }
        public string Name { get => mName; set { if (mName != value) { mName = value; OnPropertyChanged("Name"); } } }
        public bool Present { get; private set; }
        #endregion
        #region Exposeed members
        public int Index { get; private set; }
        public string ToolTip { get; private set; }
        public ControlFlag Flag { get; private set; }
        #endregion
        public ControlFlagGui(ControlFlag flag)
        {
            Index = flag.Index;
            Flag = flag;
            // Index -1 marks a flag that is not present: its Name is empty and Present is false,
            // while ToolTip is still copied.
            Name = Index != -1 ? flag.Name : string.Empty;
            ToolTip = flag.ToolTip;
            Visible = true;
            Present = !(Index == -1);
        }
        #region Notifying interface implementation
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #endregion
    }
    [Serializable]
    public class ControlGui : INotifyPropertyChanged
    {
        #region Backing fields
        private Parameters.Parameters mParameters;
        #endregion
        #region Properties
        public int Control { get; private set; }
        /// <summary>
        /// Counts matching control lines on each read; for control 3 named "Hall" with four lines
        /// the label is "3 Hall (4)".
        /// </summary>
        public string Name => $"{Control} {mParameters.GetControlName(Control)} ({mParameters.ControlLines.Count(dl => dl.Control == Control)})"; 
        #endregion

        public ControlGui(int control, Parameters.Parameters parameters)
        {
            Control = control;
            mParameters = parameters;
        }

        #region Notifying interface implementation
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #endregion
        /// <summary>
        /// Raises a Name notification so bound views re-read the label after the parameters behind
        /// it change.
        /// </summary>
        public void Changed()
        {
            OnPropertyChanged("Name");
        }
    }
}
