/*
 * A page that edits a ParametersRenbelia cyclic schedule with three comboboxes. Each selection
 * change writes straight into the shared parameter object.
 */
using MisaVia;
using MD2400v3.ProgramRenbelia.Data.Parameters;
using MD2400v3.ProgramRenbelia.Gui.UserControls;
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.ProgramRenbelia.Gui.Pages
{
    public partial class PageRenbeliaCyclic : UserControlRenbeliaBase
    {
        private ParametersRenbelia mParameter;

        public PageRenbeliaCyclic(ParametersRenbelia parameter)
        {
            InitializeComponent();
            mParameter = parameter;

            // Populate t he combobox
            for (int i = 0; i < 24; i++)
            {
                cbCyclicHour.Items.Add(i);
            }
            for (int i = 0; i < 60; i++)
            {
                cbCyclicMinute.Items.Add(i);
            }
            // Each repeat option is a whole divisor of 24.
            cbRepeatTime.Items.Add(1);
            cbRepeatTime.Items.Add(2);
            cbRepeatTime.Items.Add(3);
            cbRepeatTime.Items.Add(6);
            cbRepeatTime.Items.Add(12);
            cbRepeatTime.Items.Add(24);

            // Select values
            cbCyclicHour.SelectedItem = mParameter.CyclicHour;
            cbCyclicMinute.SelectedItem = mParameter.CyclicMinute;
            cbRepeatTime.SelectedItem = mParameter.CyclicRepeat;
        }

        protected override void LanguageChanged(object sender)
        {
            lblCyclicTest.Content = Singleton<PcConfig>.Instance.GetString("cyclic_test");
            lblTime.Content = Singleton<PcConfig>.Instance.GetString("time");
            lblRepeatTime.Content = Singleton<PcConfig>.Instance.GetString("repeat");
            lblHour.Content = Singleton<PcConfig>.Instance.GetString("hour");
        }

        private void cbCyclicHour_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            mParameter.CyclicHour = (int)cbCyclicHour.SelectedItem;
        }

        private void cbCyclicMinute_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            mParameter.CyclicMinute = (int)cbCyclicMinute.SelectedItem;
        }

        private void cbRepeatTime_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            mParameter.CyclicRepeat = (int)cbRepeatTime.SelectedItem;
        }
    }
}
