/*
 * Holds one person's name, organisation, address, mail, phone and notes as strings, together with
 * a list of contacts. Reset makes every string empty, so no field starts out null. Json and Equals
 * both cover the same fields, and both reduce each contact to its Name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MD2400v3.Data.Parameters
{
    /// <summary>
    /// Customer or installer of an installation, as kept in the blob.
    /// </summary>
    [Serializable]
    public class Person
    {
        #region Getter/Setter
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Organisation { get; set; }

        public string StreetNr { get; set; }

        public string PostalCode { get; set; }

        public string City { get; set; }

        public string Country { get; set; }

        public string Mail { get; set; }

        public string Phone { get; set; }

        public string Notes { get; set; }

        /// <summary>
        /// Only Reset assigns a list here. Callers add to and remove from this list; they don't
        /// replace it.
        /// </summary>
        public List<Contact> Contacts { get; private set; }

        /// <summary>
        /// Street, postal code with city, and country on separate lines; empty lines are left out.
        /// </summary>
        public string GuiAddress => string.Join(Environment.NewLine, new[] { StreetNr, string.Format("{0} {1}", PostalCode, City).Trim(), Country }.Where(s => !string.IsNullOrEmpty(s)));
        #endregion

        #region Functions
        public Person()
        {
            // Without this call every string would start as null, and GuiAddress and Json would
            // see null values instead of empty text.
            Reset();
        }

        /// <summary>
        /// Empties every field and gives a new contact list.
        /// </summary>
        public void Reset()
        {
            FirstName = string.Empty;
            LastName = string.Empty;
            Organisation = string.Empty;
            StreetNr = string.Empty;
            PostalCode = string.Empty;
            City = string.Empty;
            Country = string.Empty;
            Mail = string.Empty;
            Phone = string.Empty;
            Notes = string.Empty;
            Contacts = new List<Contact>();
        }

        /// <summary>
        /// Keys are snake_case for the JSON export. "contacts" holds a lazy LINQ sequence of names,
        /// so it reads the list as it is when the dictionary is serialised, not when Json is
        /// called.
        /// </summary>
        public Dictionary<string, object> Json()
        {
            return new Dictionary<string, object>
            {
                { "first_name", FirstName },
                { "last_name", LastName },
                { "organisation", Organisation },
                { "street_nr", StreetNr },
                { "postal_code", PostalCode },
                { "city", City },
                { "country", Country },
                { "mail", Mail },
                { "phone", Phone },
                { "contacts", Contacts.Select(c => c.Name) },
                { "notes", Notes }
            };
        }

        /// <summary>
        /// Compares every field and the contact names in order.
        /// </summary>
        public override bool Equals(object obj)
        {
            Person p = obj as Person;
            if (p == null)
                return false;
            // String != compares the text ordinally, so "" and null count as different values
            // here.
            if (p.FirstName != FirstName || p.LastName != LastName || p.Organisation != Organisation)
                return false;
            if (p.StreetNr != StreetNr || p.PostalCode != PostalCode || p.City != City || p.Country != Country)
                return false;
            if (p.Mail != Mail || p.Phone != Phone || p.Notes != Notes)
                return false;
            // Contacts with the same names in a different order make the persons unequal. For
            // example, [A, B] against [B, A] gives false.
            return p.Contacts.Select(c => c.Name).SequenceEqual(Contacts.Select(c => c.Name));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
