/*
 * Lets the user edit one panel's settings inside a parameter set. The constructor copies the
 * panel's values into the controls, fills the combo boxes, and shows or hides controls based on
 * new_lcd. It then builds both evacuation group lists. Each handler writes a changed value back
 * into the panel and sets Dirty on the parameters only when the value really differs. Group edits
 * change the panel's list of group numbers and then call GroupsChanged, which rebuilds the
 * assigned list and then the candidate list, in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MisaVia;
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.UserControls;
using MD2400v3.Gui.Windows;
using MD2400v3.Utilities;
using Panel = MD2400v3.Data.Parameters.Panel;

namespace MD2400v3.Gui.Pages
{
  /// <summary>
  /// Interaction logic for PageParameterPeripheryPanel.xaml
  /// </summary>
  public partial class PageParameterPeripheryPanel : UserControlBase
  {
    private Panel mPanel;
    private Parameters mParameter;
    /// <summary>
    /// Stays true until the constructor ends. Only the brightness handler checks it, so setting the
    /// slider during construction does not mark the parameters dirty.
    /// </summary>
    private bool mLoading = true;
    private List<NameValue<int>> mControlValues;
    private List<NameValue<int>> mStandByValues;

    public PageParameterPeripheryPanel(Parameters parameter, Panel panel, bool new_lcd)
    {
      this.InitializeComponent();

      mParameter = parameter;
      mPanel = panel;
      this.tbName.Text = mPanel.Name;
      this.cbEvacuateAllGroups.IsChecked = mPanel.EvacuateAllGroups;
      this.cbSilenceInControl.IsChecked = mPanel.SilenceInControl;
      this.cbLevel1AlwaysControllable.IsChecked = mPanel.Level1AlwaysControllable;
      this.cbSpecialLegacy.IsChecked = mPanel.Special;

      // The stand-by list starts with value 0, shown as disabled.
      this.mStandByValues = new List<NameValue<int>>
      {
        new NameValue<int>(0, "disabled", true, true)
      };

      // The step is 1 while i is below 10 and 5 after that. This yields 1 to 9 and then 10, 15, up
      // to 120, which is 32 entries plus the disabled one. For example, 9 steps to 10 and 10 steps
      // to 15.
      for (var i = 1; i <= 120; i += (i < 10) ? 1 : 5)
      {
        this.mStandByValues.Add(new NameValue<int>(i, string.Format("{0} min", i), false, true));
      }

      this.cbAutomaticStandBy.ItemsSource = this.mStandByValues;
      this.cbAutomaticStandBy.DisplayMemberPath = "Name";
      // A stored stand-by value that is not in the list, such as 12, finds no entry, so
      // FirstOrDefault gives null and the box is left with no selection.
      this.cbAutomaticStandBy.SelectedIndex = this.cbAutomaticStandBy.Items.IndexOf(
        this.mStandByValues.FirstOrDefault(v => v.Value == this.mPanel.AutomaticStandBy));

      this.mControlValues = mParameter.GetControlValues();
      this.cbControl.ItemsSource = this.mControlValues;
      this.cbControl.DisplayMemberPath = "Name";
      this.cbControl.SelectedIndex
        = this.cbControl.Items.IndexOf(this.mControlValues.FirstOrDefault(v => v.Value == this.mPanel.Control));

      this.slBrightness.Value = this.mPanel.Brightness;
      this.cbType.Items.Add(new NameValue<int>(0, "control_panel", true, true));
      this.cbType.Items.Add(new NameValue<int>(1, "repeat_panel", true, true));
      // The type is selected by index, which works because the two entries are added with values 0
      // and 1 in that order.
      this.cbType.SelectedIndex = mPanel.Type;

      // The ESPA label and box are enabled only when General.CheckPeriphery(22, 1) returns true.
      this.lblEspaNumber.IsEnabled = this.cbEspaNumber.IsEnabled = mParameter.General.CheckPeriphery(22, 1);

      this.cbEspaNumber.DisplayMemberPath = "Name";
      this.cbEspaNumber.ItemsSource
        = mParameter.GetEspaMessages(m => m.Number == 1 && m.Type == EspaMessageType.ALARM, true);
      // IndexOf looks up a newly built NameValue, so it finds an entry only if NameValue equality
      // matches on the value.
      this.cbEspaNumber.SelectedIndex = this.cbEspaNumber.Items.IndexOf(new NameValue<int>(mPanel.EspaMessageNumber));

      this.btnImage.Visibility = new_lcd ? Visibility.Visible : Visibility.Hidden;

      this.pnlType.Visibility = new_lcd ? Visibility.Visible : Visibility.Collapsed;
      this.pnlBrightness.Visibility = new_lcd ? Visibility.Visible : Visibility.Collapsed;
      this.pnlAutomaticStandBy.Visibility = new_lcd ? Visibility.Visible : Visibility.Collapsed;
      this.cbSilenceInControl.Visibility = new_lcd ? Visibility.Visible : Visibility.Collapsed;
      this.cbLevel1AlwaysControllable.Visibility = new_lcd ? Visibility.Visible : Visibility.Collapsed;

      this.cbSpecialLegacy.Visibility = new_lcd ? Visibility.Collapsed : Visibility.Visible;

      // The logo button is shown only when new_lcd is set and the PC configuration is in developer
      // mode.
      if (!PcConfig.Instance.Developer)
      {
        this.btnImage.Visibility = Visibility.Hidden;
      }

      this.cbType.DisplayMemberPath = "Name";

      this.lbEvacuationGroups.DisplayMemberPath
        = this.lbEvacuationGroupsSearch.DisplayMemberPath = "FullName";

      // Fills both group lists before mLoading is cleared.
      GroupsChanged();

      mLoading = false;
    }

    protected override void LanguageChanged(object sender)
    {
      this.lblProperties.Content = PcConfig.Instance.GetString("properties");
      this.lblName.Content = PcConfig.Instance.GetString("name");
      this.btnImageText.Text = PcConfig.Instance.GetString("logo");
      this.lblControl.Content = PcConfig.Instance.GetString("control");
      this.lblType.Content = PcConfig.Instance.GetString("type");
      this.lblBrightness.Content = PcConfig.Instance.GetString("brightness");
      this.ttLcdName.Content = PcConfig.Instance.GetString("panel_name_tt");
      this.ttLcdNameFault.Content = PcConfig.Instance.GetString("invalid_value");
      this.cbSilenceInControl.Content = PcConfig.Instance.GetString("silence_in_control");
      this.ttSilenceInControl.Content = PcConfig.Instance.GetString("panel_silence_in_control_tt");
      this.cbEvacuateAllGroups.Content = PcConfig.Instance.GetString("evacuation_all_groups");
      this.ttEvacuateAllGroups.Content = PcConfig.Instance.GetString("panel_evacuation_all_groups_tt");
      this.cbLevel1AlwaysControllable.Content = PcConfig.Instance.GetString("level_1_always_controllable");
      this.ttLevel1AlwaysControllable.Content = PcConfig.Instance.GetString("level_1_always_controllable_tt");
      this.cbSpecialLegacy.Content = PcConfig.Instance.GetString("special_legacy");
      this.ttSpecialLegacy.Content = PcConfig.Instance.GetString("special_legacy_tt");
      this.lblAutomaticStandBy.Content = PcConfig.Instance.GetString("screen_time_out");
      this.ttAutomaticStandBy.Content = PcConfig.Instance.GetString("screen_time_out_tt");

      this.lblEspaNumber.Content = PcConfig.Instance.GetString("espa_number_evacuation");
      this.ttEspaNumber.Content = PcConfig.Instance.GetString("espa_number_tt");
      this.lblEvacuationGroups.Content = PcConfig.Instance.GetString("evacuation_groups");
      this.lblSearch.Content = PcConfig.Instance.GetString("search");
      this.btnRemoveText.Text = PcConfig.Instance.GetString("remove_group");
      this.ttRemoveGroup.Content = PcConfig.Instance.GetString("panel_remove_group_tt");
      this.btnAddText.Text = PcConfig.Instance.GetString("add_group");
      this.ttAddGroup.Content = PcConfig.Instance.GetString("panel_add_group_tt");
    }

    /// <summary>
    /// Rebuilds the assigned list from the panel's group numbers. A number with no matching group
    /// in the parameters is not shown but stays in the panel's list.
    /// </summary>
    private void GroupsChanged()
    {
      this.lbEvacuationGroups.Items.Clear();

      foreach (int group in mPanel.EvacuationGroups)
      {
        Group match = mParameter.Groups.FirstOrDefault(gr => gr.Number == group);
        if (match != null)
        {
          this.lbEvacuationGroups.Items.Add(match);
        }
      }

      // Called with null event args, which the search handler does not read. This refreshes the
      // candidates after the assigned list changes.
      tbSearch_TextChanged(this, null);
    }

    private void tbName_TextChanged(object sender, TextChangedEventArgs e)
    {
      // Trailing spaces are trimmed before validation and before storing. Invalid text is never
      // written, so the panel keeps its last valid name.
      bool valid = ValidationUtilities.ValidateText(this.tbName.Text.TrimEnd(), false);
      this.tbName.Template = this.FindResource(valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
      this.imgName.Visibility = valid ? Visibility.Hidden : Visibility.Visible;

      SetValidation(this.tbName, valid);

      if (valid)
      {
        if (mPanel.Name != this.tbName.Text.TrimEnd())
        {
          mPanel.Name = this.tbName.Text.TrimEnd();
          mParameter.Dirty = true;
        }
      }
    }


    private void btnImage_Click(object sender, RoutedEventArgs e)
    {
      var window = new WindowLcdLogo(mParameter, mPanel as LCD);
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      window.ShowDialog();
    }

    /// <summary>
    /// The choice is written only when the drop-down closes. Closing on the same value leaves Dirty
    /// untouched, and the three drop-down handlers below behave the same way.
    /// </summary>
    private void cbControl_DropDownClosed(object sender, EventArgs e)
    {
      if (this.cbControl.SelectedItem != null)
      {
        int control = (this.cbControl.SelectedItem as NameValue<int>).Value;
        if (mPanel.Control != control)
        {
          mPanel.Control = control;
          mParameter.Dirty = true;
        }
      }
    }

    private void cbType_DropDownClosed(object sender, EventArgs e)
    {
      if (this.cbType.SelectedItem != null)
      {
        int type = (this.cbType.SelectedItem as NameValue<int>).Value;
        if (mPanel.Type != type)
        {
          mPanel.Type = type;
          mParameter.Dirty = true;
        }
      }
    }

    private void cbAutomaticStandBy_DropDownClosed(object sender, EventArgs e)
    {
      if (this.cbAutomaticStandBy.SelectedItem != null)
      {
        int standby = (this.cbAutomaticStandBy.SelectedItem as NameValue<int>).Value;
        if (mPanel.AutomaticStandBy != standby)
        {
          mPanel.AutomaticStandBy = standby;
          mParameter.Dirty = true;
        }
      }
    }

    private void cbEspaNumber_DropDownClosed(object sender, EventArgs e)
    {
      if (this.cbEspaNumber.SelectedItem != null)
      {
        int number = (this.cbEspaNumber.SelectedItem as NameValue<int>).Value;
        if (mPanel.EspaMessageNumber != number)
        {
          mPanel.EspaMessageNumber = number;
          mParameter.Dirty = true;
        }
      }
    }

    private void cbSilenceInControl_Checked(object sender, RoutedEventArgs e)
    {
      // IsChecked is a nullable bool. A null state compares unequal to the stored value and is
      // stored as false through GetValueOrDefault.
      if (mPanel.SilenceInControl != this.cbSilenceInControl.IsChecked)
      {
        mPanel.SilenceInControl = this.cbSilenceInControl.IsChecked.GetValueOrDefault();
        mParameter.Dirty = true;
      }
    }

    private void slBrightness_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
      if (!mLoading)
      {
        // The double slider value is compared with the stored brightness and truncated to int when
        // stored. For example, 42.7 becomes 42.
        if (mPanel.Brightness != this.slBrightness.Value)
        {
          mPanel.Brightness = (int)this.slBrightness.Value;
          mParameter.Dirty = true;
        }
      }
    }

    private void cbEvacuateAllGroups_Checked(object sender, RoutedEventArgs e)
    {
      if (mPanel.EvacuateAllGroups != this.cbEvacuateAllGroups.IsChecked)
      {
        mPanel.EvacuateAllGroups = this.cbEvacuateAllGroups.IsChecked.GetValueOrDefault();
        // Turning on evacuation of all groups clears the explicit group list. Turning it off again
        // starts from an empty list.
        if (mPanel.EvacuateAllGroups)
        {
          mPanel.EvacuationGroups.Clear();
        }
        GroupsChanged();
        mParameter.Dirty = true;
      }

      // Set outside the change test, so the group panel follows the checkbox even when the panel
      // already holds the same value.
      this.pnlEvacuationGroups.Visibility = mPanel.EvacuateAllGroups ? Visibility.Hidden : Visibility.Visible;
    }

    private void cbLevel1AlwaysControllable_Checked(object sender, RoutedEventArgs e)
    {
      if (mPanel.Level1AlwaysControllable != this.cbLevel1AlwaysControllable.IsChecked)
      {
        mPanel.Level1AlwaysControllable = this.cbLevel1AlwaysControllable.IsChecked.GetValueOrDefault();
        mParameter.Dirty = true;
      }
    }

    private void cbSpecialLegacy_Checked(object sender, RoutedEventArgs e)
    {
      if (mPanel.Special != this.cbSpecialLegacy.IsChecked)
      {
        mPanel.Special = this.cbSpecialLegacy.IsChecked.GetValueOrDefault();
        mParameter.Dirty = true;
      }
    }

    /// <summary>
    /// Lists as candidates every group whose number is not already in the assigned list, then
    /// filters them by the trimmed search text. Contains is case-sensitive, and an empty search
    /// keeps every candidate. For example, with groups 1, 2 and 3 where 2 is assigned, an empty
    /// search shows 1 and 3.
    /// </summary>
    private void tbSearch_TextChanged(object sender, TextChangedEventArgs e)
    {
      this.lbEvacuationGroupsSearch.Items.Clear();
      var search = this.tbSearch.Text.TrimEnd();
      foreach (Group gr in mParameter.Groups.FindAll(
        gr => !this.lbEvacuationGroups.Items.Cast<Group>().ToList().Exists(evacgr => evacgr.Number == gr.Number)))
      {
        if (gr.FullName.Contains(search) || string.IsNullOrEmpty(search))
        {
          this.lbEvacuationGroupsSearch.Items.Add(gr);
        }
      }
    }

    private void lbEvacuationGroups_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      this.btnRemove.IsEnabled = lbEvacuationGroups.SelectedItems.Count > 0;
    }

    private void lbEvacuationGroupsSearch_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      this.btnAdd.IsEnabled = lbEvacuationGroupsSearch.SelectedItems.Count > 0;
    }

    private void btnRemove_Click(object sender, RoutedEventArgs e)
    {
      // The selection is copied first, then every entry in the panel whose number matches a
      // selected group is removed, including repeated numbers.
      var groups = this.lbEvacuationGroups.SelectedItems.Cast<Group>().ToList();
      mPanel.EvacuationGroups.RemoveAll(g => groups.Exists(gr => gr.Number == g));
      mParameter.Dirty = true;

      // Rebuilding puts the removed groups back among the search candidates.
      GroupsChanged();
    }

    private void btnAdd_Click(object sender, RoutedEventArgs e)
    {
      // The selection is copied before the loop, because removing items from the list box changes
      // its SelectedItems while it is being walked.
      var grs = this.lbEvacuationGroupsSearch.SelectedItems.Cast<Group>().ToList();
      foreach (Group gr in grs)
      {
        // A group number already in the panel's list is not added twice.
        if (!mPanel.EvacuationGroups.Contains(gr.Number))
        {
          mPanel.EvacuationGroups.Add(gr.Number);
        }
        this.lbEvacuationGroupsSearch.Items.Remove(gr);
      }
      // The numbers are kept in ascending order, so the assigned list, which GroupsChanged builds
      // in panel order, is shown sorted. Dirty is set even when every selected group was already
      // present.
      mPanel.EvacuationGroups.Sort((x, y) => x.CompareTo(y));
      mParameter.Dirty = true;

      GroupsChanged();
    }
  }
}
