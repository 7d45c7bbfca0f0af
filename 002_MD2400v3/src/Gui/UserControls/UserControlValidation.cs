/*
 * Keeps a pass/fail entry per registered control and raises CheckValid with the overall result
 * after each add, update or removal. A page is valid when no entry is false, so an empty set
 * counts as valid. Keys are matched by reference, so each control has at most one entry.
 */
using MisaVia;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.Gui.UserControls
{
    public abstract class UserControlValidation : UserControl
    {
        /// <summary>
        /// With no registered controls, ContainsValue(false) is false, so this returns true.
        /// </summary>
        public bool Validated { get { return !mValidationControls.ContainsValue(false); } }
        public event Delegates.VoidGeneric<bool> CheckValid = (a, b) => { };

        private Dictionary<FrameworkElement, bool> mValidationControls;

        public UserControlValidation()
        {
            mValidationControls = new Dictionary<FrameworkElement, bool>();
        }

        /// <summary>
        /// Raises no CheckValid, so listeners keep the old result until the next set, remove or
        /// TriggerValidation.
        /// </summary>
        public void ClearValidation()
        {
            mValidationControls.Clear();
        }

        public void TriggerValidation()
        {
            CheckValid(this, Validated);
        }

        /// <summary>
        /// CheckValid fires even when the control was not registered.
        /// </summary>
        public void RemoveValidation(FrameworkElement control)
        {
            mValidationControls.Remove(control);
            CheckValid(this, Validated);
        }

        public void SetValidation(FrameworkElement control, bool valid)
        {
            if (!mValidationControls.ContainsKey(control))
                mValidationControls.Add(control, valid);
            else
                mValidationControls[control] = valid;

            CheckValid(this, Validated);
        }

        /// <summary>
        /// True only for a registered control currently marked invalid; an unregistered control
        /// returns false.
        /// </summary>
        public bool CheckControlInvalid(FrameworkElement control)
        {
            bool ret = false;
            if (mValidationControls.ContainsKey(control) && !mValidationControls[control])
            {
                ret = true;
            }
            return ret;
        }
    }
}
