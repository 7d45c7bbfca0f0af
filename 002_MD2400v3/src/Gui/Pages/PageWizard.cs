/*
 * Base for wizard pages: LoadControl does nothing and NextCallBack returns true unless a derived
 * page overrides them.
 */
using MD2400v3.Gui.UserControls;
using System.Windows.Controls;


namespace MD2400v3.Gui.Pages
{
    public class PageWizard : UserControlBase
    {
        protected override void LanguageChanged(object sender) { }
        public virtual void LoadControl() { }

        public virtual bool NextCallBack()
        {
            return true;
        }
    }  
}
