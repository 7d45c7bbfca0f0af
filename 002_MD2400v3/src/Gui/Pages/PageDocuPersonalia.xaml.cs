/*
 * Edits one person's details on a page. When the control loads, it copies the Person's values into
 * text boxes. Each box's change handler checks the text, switches the box between the normal and
 * error template resources, and writes the value back only when it is valid and different, setting
 * Parameters.Dirty. Notes come back through the SetNotes callback, and contacts are edited
 * directly in the Person's collection. Person and Parameter must be assigned before Loaded fires,
 * because the load handler and the edit handlers use them.
 */
using MisaVia;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.UserControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace MD2400v3.Gui.Pages
{
    /// <summary>
    /// Interaction logic for PageDocuPersonalia.xaml
    /// </summary>
    public partial class PageDocuPersonalia : UserControlBase
    {
        /// <summary>
        /// The person being edited. Callers set it through the write-only Person property, and
        /// every handler reads or writes its fields.
        /// </summary>
        private Person mPerson;
        /// <summary>
        /// Only its Dirty flag is used here. Each accepted change sets it to true, and nothing on
        /// this page sets it back to false.
        /// </summary>
        private Parameters mParameter;
        /// <summary>
        /// Built in code rather than in XAML and added to pnlNotes at construction. Its callback is
        /// SetNotes.
        /// </summary>
        private UserControlMultiTextBox ucNotes;

        #region Properties
        //**********************************************************************
        // INPUT / OUTPUT OBJECTS
        //**********************************************************************
        public Person Person { set => mPerson = value; }
        /// <summary>
        /// Write-only switch. True shows the notes label and panel, the title image and the six QR
        /// images, and sets the extra title text. False collapses all of these but leaves
        /// lblExtraTitle's text as it was.
        /// </summary>
        public bool Installer
        {
            set
            {
                lblNotes.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                pnlNotes.Visibility = value ? Visibility.Visible : Visibility.Collapsed;

                imgQRTitle.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                imgQR1.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                imgQR2.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                imgQR3.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                imgQR4.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                imgQR5.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                imgQR6.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                if (value)
                    lblExtraTitle.Text = PcConfig.Instance.GetString("visible_on_lcd");
            }
        }
        public Parameters Parameter { set => mParameter = value; }
        /// <summary>
        /// String key used to look up the page title in LanguageChanged, so it should be set before
        /// that runs.
        /// </summary>
        public string NameTag { get; set; }
        #endregion

        #region Constructor
        public PageDocuPersonalia()
        {
            InitializeComponent();
            Loaded += PageDocuPersonalia_Loaded;

            // The six-number list and the SetNotes callback are handed to the notes control.
            // SetNotes is the only path by which edited notes reach the Person.
            ucNotes = new UserControlMultiTextBox(new List<int>() { 30, 30, 30, 30, 30, 20 }, SetNotes, this);
            pnlNotes.Children.Add(ucNotes);
        }
        #endregion

        #region Language
        /// <summary>
        /// Override of the base class's language hook. It reloads every label and tooltip from
        /// fixed string keys, except the title, which is looked up with NameTag.
        /// </summary>
        protected override void LanguageChanged(object sender)
        {
            lblTitle.Content = PcConfig.Instance.GetString(NameTag);

            lblName.Content = PcConfig.Instance.GetString("name");
            lblOrganisation.Content = PcConfig.Instance.GetString("organisation");
            lblAddress.Content = PcConfig.Instance.GetString("address");
            lblPhone.Content = PcConfig.Instance.GetString("phone");
            lblMail.Content = PcConfig.Instance.GetString("mail");
            lblContacts.Content = PcConfig.Instance.GetString("contacts");
            lblNotes.Content = PcConfig.Instance.GetString("notes");

            ttFirstName.Content = PcConfig.Instance.GetString("docu_first_name_tt");
            ttLastName.Content = PcConfig.Instance.GetString("docu_last_name_tt");

            ttOrganisation.Content = PcConfig.Instance.GetString("docu_organisation_tt");

            ttStreetNr.Content = PcConfig.Instance.GetString("docu_street_tt");
            ttPostalCode.Content = PcConfig.Instance.GetString("docu_postal_code_tt");
            ttCity.Content = PcConfig.Instance.GetString("docu_city_tt");
            ttCountry.Content = PcConfig.Instance.GetString("docu_country_tt");

            ttPhone.Content = PcConfig.Instance.GetString("docu_phone_tt");
            ttMail.Content = PcConfig.Instance.GetString("docu_mail_tt");
        }
        #endregion

        #region Methods
        private void PageDocuPersonalia_Loaded(object sender, RoutedEventArgs e)
        {
            // In the designer no Person has been assigned, so copying its fields there would
            // dereference null.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // !!! There is a special reason why data is not inserted by binding, but is
                //     directed via code, because saving parameters can only occur when documentation is
                //     complete and all data is consistend and valid on each step. Setting values directly
                //     allows for monitoring the "dirty" flag of mParameter.
                // -> datafields verified on text input in page, event
                // -> comboboxes set value once
                tbFirstName.Text = mPerson.FirstName;
                // Each Text assignment raises that box's TextChanged handler. A stored value that
                // equals its own trimmed text compares equal, so loading it does not set Dirty.
                tbLastName.Text = mPerson.LastName;

                tbOrganisation.Text = mPerson.Organisation;

                tbStreetNr.Text = mPerson.StreetNr;
                tbPostalCode.Text = mPerson.PostalCode;
                tbCity.Text = mPerson.City;
                tbCountry.Text = mPerson.Country;

                tbPhone.Text = mPerson.Phone;
                tbMail.Text = mPerson.Mail;

                // The list shows the Person's own collection. That is why the add and remove
                // handlers change mPerson.Contacts and then call Items.Refresh so the list
                // re-reads it.
                lbContacts.ItemsSource = mPerson.Contacts;

                ucNotes.Text = mPerson.Notes;
            }
        }

        /// <summary>
        /// Called by the notes control with the full edited text. Dirty is set only when the text
        /// actually differs, so identical updates leave it untouched.
        /// </summary>
        private void SetNotes(string newNotes)
        {
            if (mPerson.Notes != newNotes)
            {
                mPerson.Notes = newNotes;
                mParameter.Dirty = true;
            }
        }

        #endregion

        #region Events User input
        private void tbFirstName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Validation and comparison use the text with trailing whitespace removed; leading
            // whitespace is kept. For example, typing "Anna " after "Anna" trims back to the
            // stored "Anna", so nothing is written and Dirty does not change.
            bool Valid = MD2400v3.Utilities.ValidationUtilities.ValidateTextEmptyNoSpecial(tbFirstName.Text.TrimEnd());
            tbFirstName.Template = FindResource(Valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            SetValidation(tbFirstName, Valid);

            // Invalid text is never written. The Person keeps the last valid value while the box
            // shows the error template.
            if (Valid && mPerson.FirstName != tbFirstName.Text.TrimEnd())
            {
                mPerson.FirstName = tbFirstName.Text.TrimEnd();
                mParameter.Dirty = true;
            }
        }

        private void tbLastName_TextChanged(object sender, TextChangedEventArgs e)
        {
            bool Valid = MD2400v3.Utilities.ValidationUtilities.ValidateTextEmptyNoSpecial(tbLastName.Text.TrimEnd());
            tbLastName.Template = FindResource(Valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            SetValidation(tbLastName, Valid);

            if (Valid && mPerson.LastName != tbLastName.Text.TrimEnd())
            {
                mPerson.LastName = tbLastName.Text.TrimEnd();
                mParameter.Dirty = true;
            }
        }

        private void tbOrganisation_TextChanged(object sender, TextChangedEventArgs e)
        {
            bool Valid = MD2400v3.Utilities.ValidationUtilities.ValidateTextEmptyNoSpecial(tbOrganisation.Text.TrimEnd());
            tbOrganisation.Template = FindResource(Valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            SetValidation(tbOrganisation, Valid);

            if (Valid && mPerson.Organisation != tbOrganisation.Text.TrimEnd())
            {
                mPerson.Organisation = tbOrganisation.Text.TrimEnd();
                mParameter.Dirty = true;
            }
        }

        private void tbStreetNr_TextChanged(object sender, TextChangedEventArgs e)
        {
            bool Valid = MD2400v3.Utilities.ValidationUtilities.ValidateTextEmptyNoSpecial(tbStreetNr.Text.TrimEnd());
            tbStreetNr.Template = FindResource(Valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            SetValidation(tbStreetNr, Valid);

            if (Valid && mPerson.StreetNr != tbStreetNr.Text.TrimEnd())
            {
                mPerson.StreetNr = tbStreetNr.Text.TrimEnd();
                mParameter.Dirty = true;
            }
        }

        private void tbPostalCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            bool Valid = MD2400v3.Utilities.ValidationUtilities.ValidateTextEmptyNoSpecial(tbPostalCode.Text.TrimEnd());
            tbPostalCode.Template = FindResource(Valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            SetValidation(tbPostalCode, Valid);

            if (Valid && mPerson.PostalCode != tbPostalCode.Text.TrimEnd())
            {
                mPerson.PostalCode = tbPostalCode.Text.TrimEnd();
                mParameter.Dirty = true;
            }
        }

        private void tbCity_TextChanged(object sender, TextChangedEventArgs e)
        {
            bool Valid = MD2400v3.Utilities.ValidationUtilities.ValidateTextEmptyNoSpecial(tbCity.Text.TrimEnd());
            tbCity.Template = FindResource(Valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            SetValidation(tbCity, Valid);

            if (Valid && mPerson.City != tbCity.Text.TrimEnd())
            {
                mPerson.City = tbCity.Text.TrimEnd();
                mParameter.Dirty = true;
            }
        }

        private void tbCountry_TextChanged(object sender, TextChangedEventArgs e)
        {
            bool Valid = MD2400v3.Utilities.ValidationUtilities.ValidateTextEmptyNoSpecial(tbCountry.Text.TrimEnd());
            tbCountry.Template = FindResource(Valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            SetValidation(tbCountry, Valid);

            if (Valid && mPerson.Country != tbCountry.Text.TrimEnd())
            {
                mPerson.Country = tbCountry.Text.TrimEnd();
                mParameter.Dirty = true;
            }
        }

        private void tbPhone_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Unlike the name and address fields, phone validation runs on the untrimmed text.
            bool Valid = MD2400v3.Utilities.ValidationUtilities.ValidatePhone(tbPhone.Text);
            tbPhone.Template = FindResource(Valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            SetValidation(tbPhone, Valid);

            // The comparison uses the trimmed text, but the stored value is the untrimmed text.
            // With "123" stored and "123 " in the box, the two compare equal, so nothing is
            // written.
            if (Valid && mPerson.Phone != tbPhone.Text.TrimEnd())
            {
                mPerson.Phone = tbPhone.Text;
                mParameter.Dirty = true;
            }
        }

        private void tbMail_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Mail follows the phone pattern: validate the raw text, compare it trimmed, and store
            // it raw.
            bool Valid = MD2400v3.Utilities.ValidationUtilities.ValidateMail(tbMail.Text);
            tbMail.Template = FindResource(Valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            SetValidation(tbMail, Valid);

            if (Valid && mPerson.Mail != tbMail.Text.TrimEnd())
            {
                mPerson.Mail = tbMail.Text;
                mParameter.Dirty = true;
            }
        }
        #endregion

        #region Events Contacts
        private void btnAddContact_Click(object sender, RoutedEventArgs e)
        {
            // At most 10 contacts. Clicks past the limit are ignored without any message.
            if (mPerson.Contacts.Count < 10)
            {
                // A new contact starts with an empty name. Its text box then runs the same
                // validation as the other fields.
                mPerson.Contacts.Add(new Contact(""));
                mParameter.Dirty = true;
                lbContacts.Items.Refresh();
            }
        }

        /// <summary>
        /// The sender must be a TextBox whose DataContext is a Contact and whose Tag is an Image.
        /// Otherwise the 'as' casts yield null and the later member accesses fail.
        /// </summary>
        private void Contact_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            Contact c = tb.DataContext as Contact;
            Image img = tb.Tag as Image;

            bool Valid = MD2400v3.Utilities.ValidationUtilities.ValidateTextEmptyNoSpecial(tb.Text.TrimEnd());
            tb.Template = FindResource(Valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            // Hidden rather than Collapsed, so the marker image keeps its space in the row whether
            // or not it shows.
            img.Visibility = Valid ? Visibility.Hidden : Visibility.Visible;
            SetValidation(tb, Valid);

            // Rules as for the fixed fields: the trimmed text is stored only when valid and
            // different from the contact's current name.
            if (Valid && tb.Text.TrimEnd() != c.Name)
            {
                c.Name = tb.Text.TrimEnd();
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// The contact to remove is taken from the clicked button's DataContext. Dirty is then set
        /// and the list refreshed without a further check.
        /// </summary>
        private void RemoveContact_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            Contact c = btn.DataContext as Contact;
            mPerson.Contacts.Remove(c);
            mParameter.Dirty = true;
            lbContacts.Items.Refresh();
        }
        #endregion
    }
}
