/*
 * Holds one installation record: customer and installer details, dates, consumption and battery
 * text, event texts with their QR strings, notes, control names, token groups and action values.
 * It converts that record to and from a byte stream of tagged records. Packet writes each field as
 * a tag byte, a length of one or two bytes or a fixed header, then ASCII text. Parse reads such a
 * list, uses RecordLength to check that each record is complete before using it, and dispatches on
 * the tag. The constructor runs Reset, so the persons and lists exist before Parse, Packet or
 * Equals use them. Equals compares field by field, and the ...GUI properties join an event text
 * with its QR text for display.
 */
using MisaVia.Protocol;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Utils = MisaVia.Utils;
using System.Text.Json.Serialization;
using MD2400v3.Utilities;
using System.Collections.Concurrent;

namespace MD2400v3.Data.Parameters
{
    /// <summary>
    /// Marked [Serializable]. Every member that Packet, Parse and Equals use is a public property
    /// with a setter, or a list that Reset creates.
    /// </summary>
    [Serializable]
    public class Blob
    {
        /// <summary>
        /// Display text for the alarm event. It starts with EventAlarm. When EventAlarmQR has text,
        /// a new line follows with the "QR : " prefix and the result of the Split(70) extension on
        /// that QR. StringBuilder.Append ignores a null string, so a null EventAlarm adds nothing
        /// and the getter still returns a string.
        /// </summary>
        public string EventAlarmGUI
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(EventAlarm);
                if (!string.IsNullOrEmpty(EventAlarmQR))
                {
                    sb.Append(Environment.NewLine);
                    sb.AppendFormat("QR : {0}", EventAlarmQR.Split(70));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Same pattern as EventAlarmGUI, for EventFault and EventFaultQR.
        /// </summary>
        public string EventFaultGUI
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(EventFault);
                if (!string.IsNullOrEmpty(EventFaultQR))
                {
                    sb.Append(Environment.NewLine);
                    sb.AppendFormat("QR : {0}", EventFaultQR.Split(70));
                }
                return sb.ToString();
            }
        }
        /// <summary>
        /// Same pattern as EventAlarmGUI, for EventGeneralFault and EventGeneralFaultQR.
        /// </summary>
        public string EventGeneralFaultGUI
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(EventGeneralFault);
                if (!string.IsNullOrEmpty(EventGeneralFaultQR))
                {
                    sb.Append(Environment.NewLine);
                    sb.AppendFormat("QR : {0}", EventGeneralFaultQR.Split(70));
                }
                return sb.ToString();
            }
        }
        /// <summary>
        /// Same pattern as EventAlarmGUI, for EventOutService and EventOutServiceQR.
        /// </summary>
        public string EventOutServiceGUI
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(EventOutService);
                if (!string.IsNullOrEmpty(EventOutServiceQR))
                {
                    sb.Append(Environment.NewLine);
                    sb.AppendFormat("QR : {0}", EventOutServiceQR.Split(70));
                }
                return sb.ToString();
            }
        }
        /// <summary>
        /// Same pattern as EventAlarmGUI, for EventInTest and EventInTestQR.
        /// </summary>
        public string EventInTestGUI
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(EventInTest);
                if (!string.IsNullOrEmpty(EventInTestQR))
                {
                    sb.Append(Environment.NewLine);
                    sb.AppendFormat("QR : {0}", EventInTestQR.Split(70));
                }
                return sb.ToString();
            }
        }
        /// <summary>
        /// Free-text fields. Reset sets each one to an empty string, not null. Packet skips a field
        /// only when it is null, so an empty string still goes out as a record with length 0.
        /// </summary>
        public string ConsumptionAlarm { get; set; }
        public string ConsumptionRest { get; set; }
        public string Notes { get; set; }
        public string NotesWeldenix { get; set; }
        /// <summary>
        /// Event texts and their QR partners. They travel under tags 30–34 for the texts and 35–39
        /// for the QR strings, in the order alarm, fault, general fault, out of service, in test.
        /// Both use two-byte lengths, so they can exceed 255 characters.
        /// </summary>
        public string EventAlarm { get; set; }
        public string EventAlarmQR { get; set; }
        public string EventFault { get; set; }
        public string EventFaultQR { get; set; }
        public string EventGeneralFault { get; set; }
        public string EventGeneralFaultQR { get; set; }
        public string EventOutService { get; set; }
        public string EventOutServiceQR { get; set; }
        public string EventInTest { get; set; }
        public string EventInTestQR { get; set; }
        public string PowerBattery { get; set; }
        public string QR { get; set; }
        public string Technician { get; set; }

        /// <summary>
        /// Date and LastService travel as "dd/MM/yy" text. Only the day survives a round trip
        /// through Packet and Parse. The two-digit year is mapped back to a full year by the
        /// parser's calendar rules.
        /// </summary>
        public DateTime Date { get; set; }
        public DateTime LastService { get; set; }
        /// <summary>
        /// Null after Reset. Packet sets it to the current time, and Parse reads it from tag 28
        /// with hours and minutes.
        /// </summary>
        public DateTime? LastSend { get; set; }

        /// <summary>
        /// Customer fields use tags 1–10 and the matching installer fields use tags 11–20, in the
        /// same order. Installer notes are the only person field with a two-byte length (tag 29).
        /// </summary>
        public Person Customer { get; set; }
        public Person Installer { get; set; }

        /// <summary>
        /// The setters are private, so only Reset and CheckNewParameters replace these lists. Other
        /// code changes them in place. Parse appends to them and never clears them.
        /// </summary>
        public List<ControlName> ControlNames { get; private set; }
        public List<TokenGroup> TokenGroups { get; private set; }
        public List<ActionValue> ActionValues { get; private set; }
        public List<ActionValue> ActionValuesToken { get; private set; }
        public List<LcdLogo> Logos { get; private set; }

        /// <summary>
        /// Runs Reset so every list, person and string has a value before any other member is used.
        /// </summary>
        public Blob()
        {
            Reset();
        }

        /// <summary>
        /// Gives Logos an empty list when it is null. Reset always creates one, so this matters
        /// only when Logos reached null without Reset running on this instance.
        /// </summary>
        public void CheckNewParameters()
        {
            if (Logos == null)
                Logos = new List<LcdLogo>();
        }

        /// <summary>
        /// Returns every field to its starting state. Dates become the current time, LastSend
        /// becomes null, strings become empty and the persons are reset. The lists are replaced
        /// with new instances, so a reference to one of them taken before Reset still points at the
        /// old list and no longer belongs to this blob.
        /// </summary>
        public void Reset()
        {
            Date = new DateTime();
            LastService = new DateTime();
            LastSend = new DateTime();
            Customer = new Person();
            Installer = new Person();
            ControlNames = new List<ControlName>();
            TokenGroups = new List<TokenGroup>();
            ActionValues = new List<ActionValue>();
            ActionValuesToken = new List<ActionValue>();
            Logos = new List<LcdLogo>();

            // These overwrite the default DateTime values assigned above with the moment of the
            // reset.
            Date = DateTime.Now;
            LastService = DateTime.Now;
            // Null here means nothing has been stamped yet. Packet fills it in when it builds a
            // stream.
            LastSend = null;

            Customer.Reset();
            Installer.Reset();

            ConsumptionAlarm = string.Empty;
            ConsumptionRest = string.Empty;
            Notes = string.Empty;
            NotesWeldenix = string.Empty;

            PowerBattery = string.Empty;
            QR = string.Empty;
            Technician = string.Empty;

            EventAlarm = string.Empty;
            EventAlarmQR = string.Empty;

            EventFault = string.Empty;
            EventFaultQR = string.Empty;

            EventGeneralFault = string.Empty;
            EventGeneralFaultQR = string.Empty;

            EventOutService = string.Empty;
            EventOutServiceQR = string.Empty;

            EventInTest = string.Empty;
            EventInTestQR = string.Empty;

            ControlNames.Clear();
            TokenGroups.Clear();
            ActionValues.Clear();
            ActionValuesToken.Clear();
        }
        /// <summary>
        /// Consumes data from the front, one record per pass of the loop, and stores each record in
        /// this blob. The caller's list is always left empty, whether parsing reaches the end or
        /// stops early. Records may come in any order. A repeated scalar tag overwrites the earlier
        /// value. Contact, control name, token group and action value records are added to whatever
        /// the lists already hold.
        /// </summary>
        public void Parse(List<byte> data)
        {
            while (data.Count > 0)
            {
                // Shared by the three date cases. It is written only by TryParseExact and copied
                // to a field only on success.
                DateTime _temp;

                // The length is checked before the switch so every GetRange and RemoveRange below
                // stays inside the list. A negative result means the header is incomplete; a
                // length past the end means the text is cut short. Either one empties data and
                // ends parsing, and fields set by earlier records stay in place. Example: tag 5
                // with data[1] = 4 needs 6 bytes, so with only 5 bytes left the loop stops.
                int recordLength = RecordLength(data);
                if (recordLength < 0 || recordLength > data.Count)
                {
                    data.Clear();
                    break;
                }

                // Layouts by tag. Tags 1–28: tag, one length byte, text. Tags 29–39, 51 and 52:
                // tag, two length bytes merged by MergeValue, text. Tags 0x30–0x32 carry fixed
                // fields before their length byte and text.
                switch (data[0])
                {
                    case 1://Voornaam
                        // Each short-text case decodes data[1] bytes after the tag and length byte
                        // as ASCII. It then removes 2 + data[1] bytes, so the next record starts
                        // at index 0.
                        Customer.FirstName = Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray());
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 2://Achternaam
                        Customer.LastName = Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray());
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 3://Organisatie
                        Customer.Organisation = Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray());
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 4://Straat en nummer
                        Customer.StreetNr = Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray());
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 5://Postcode
                        Customer.PostalCode = Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray());
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 6://Gemeente
                        Customer.City = Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray());
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 7://Land
                        Customer.Country = Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray());
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 8://Mail
                        Customer.Mail = Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray());
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 9://Telefoon
                        Customer.Phone = Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray());
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 10://Contact katagorie klant
                        // Each tag 10 record adds one Contact, so several records build the
                        // customer's contact list in stream order.
                        Customer.Contacts.Add(new Contact(Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray())));
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 11://Voornaam
                        Installer.FirstName = Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray());
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 12://Achternaam
                        Installer.LastName = Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray());
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 13://Organisatie
                        Installer.Organisation = Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray());
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 14://Straat en nummer
                        Installer.StreetNr = Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray());
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 15://Postcode
                        Installer.PostalCode = Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray());
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 16://Gemeente
                        Installer.City = Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray());
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 17://Land
                        Installer.Country = Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray());
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 18://Mail
                        Installer.Mail = Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray());
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 19://Telefoon
                        Installer.Phone = Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray());
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 20://Contact categorie Installer
                        Installer.Contacts.Add(new Contact(Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray())));
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 21://Technieker
                        Technician = Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray());
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 22://Datum
                        // A value that doesn't match "dd/MM/yy" under the current culture leaves
                        // Date unchanged. The record is still removed, so parsing continues with
                        // the next one.
                        if (DateTime.TryParseExact(Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray()), "dd/MM/yy", null, System.Globalization.DateTimeStyles.None, out _temp))
                        {
                            Date = _temp;
                        }
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 23://Laatste onderhoud
                        // Same rule as the Date case: a failed parse keeps the existing
                        // LastService and only drops the record.
                        if (DateTime.TryParseExact(Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray()), "dd/MM/yy", null, System.Globalization.DateTimeStyles.None, out _temp))
                        {
                            LastService = _temp;
                        }
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 24://QR
                        QR = Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray());
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 25://Verbruik in rust
                        ConsumptionRest = Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray());
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 26://Verbruik in alarm
                        ConsumptionAlarm = Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray());
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 27://Battery info
                        PowerBattery = Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray());
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 0x30://Process 48 - Control modulen namen Remote control + 231
                        // Control name record. The control number is two bytes merged from data[1]
                        // and data[2], the name length is in data[3], and the name starts at index
                        // 4. This is the same layout Packet writes with SplitValue.
                        ControlNames.Add(new ControlName(Utils.MergeValue(data[1], data[2]), Encoding.ASCII.GetString(data.GetRange(4, data[3]).ToArray())));
                        data.RemoveRange(0, 4 + data[3]);
                        break;
                    case 0x31://Process 49 - Control moduel namen voor tokensystemen + 231
                        // Token group record. The group number is one byte in data[1], the name
                        // length is in data[2], and the name starts at index 3.
                        TokenGroups.Add(new TokenGroup(data[1], Encoding.ASCII.GetString(data.GetRange(3, data[2]).ToArray())));
                        data.RemoveRange(0, 3 + data[2]);
                        break;
                    case 0x32://Process 50 - Actie parameters
                        // Action value record, in the same field order Packet writes: central,
                        // zone, two-byte address, module, relay, two-byte value, name length in
                        // data[9], name from index 10. Example: a 3-character name makes a 13-byte
                        // record.
                        ActionValues.Add(new ActionValue(data[1], data[2], Utils.MergeValue(data[3], data[4]), (ControlModuleV3)data[5], data[6], Utils.MergeValue(data[7], data[8]), Encoding.ASCII.GetString(data.GetRange(10, data[9]).ToArray())));
                        data.RemoveRange(0, 10 + data[9]);
                        break;
                    case 28://Process 28 - Datum laatst verzonden
                        // Uses the "dd/MM/yy HH:mm" format that Packet writes for tag 0x1C. A
                        // failed parse keeps the previous LastSend.
                        if (DateTime.TryParseExact(Encoding.ASCII.GetString(data.GetRange(2, data[1]).ToArray()), "dd/MM/yy HH:mm", null, System.Globalization.DateTimeStyles.None, out _temp))
                            LastSend = _temp;
                        data.RemoveRange(0, 2 + data[1]);
                        break;
                    case 29://Process 29 - Notities installateur +231
                        // Wide-length text. The same merged value gives both the number of text
                        // bytes read from index 3 and the record size of 3 + length removed.
                        Installer.Notes = Encoding.ASCII.GetString(data.GetRange(3, Utils.MergeValue(data[1], data[2])).ToArray());
                        data.RemoveRange(0, 3 + Utils.MergeValue(data[1], data[2]));
                        break;
                    case 30://Process 30 - Event alarm
                        // Event texts follow the installer-notes layout. The cases for 33 and 34
                        // appear out of numeric order, but each tag still maps to its own field.
                        EventAlarm = Encoding.ASCII.GetString(data.GetRange(3, Utils.MergeValue(data[1], data[2])).ToArray());
                        data.RemoveRange(0, 3 + Utils.MergeValue(data[1], data[2]));
                        break;
                    case 31://Process 31 - Event defect
                        EventFault = Encoding.ASCII.GetString(data.GetRange(3, Utils.MergeValue(data[1], data[2])).ToArray());
                        data.RemoveRange(0, 3 + Utils.MergeValue(data[1], data[2]));
                        break;
                    case 32://Process 32 - Event algemene fout
                        EventGeneralFault = Encoding.ASCII.GetString(data.GetRange(3, Utils.MergeValue(data[1], data[2])).ToArray());
                        data.RemoveRange(0, 3 + Utils.MergeValue(data[1], data[2]));
                        break;
                    case 34://Process 34 - Event in test
                        EventInTest = Encoding.ASCII.GetString(data.GetRange(3, Utils.MergeValue(data[1], data[2])).ToArray());
                        data.RemoveRange(0, 3 + Utils.MergeValue(data[1], data[2]));
                        break;
                    case 33://Process 33 - Event buiten dienst
                        EventOutService = Encoding.ASCII.GetString(data.GetRange(3, Utils.MergeValue(data[1], data[2])).ToArray());
                        data.RemoveRange(0, 3 + Utils.MergeValue(data[1], data[2]));
                        break;
                    // QR texts for the events, using the same two-byte-length layout.
                    case 35://Process 35 - Event alarm QR
                        EventAlarmQR = Encoding.ASCII.GetString(data.GetRange(3, Utils.MergeValue(data[1], data[2])).ToArray());
                        data.RemoveRange(0, 3 + Utils.MergeValue(data[1], data[2]));
                        break;
                    case 36://Process 36 - Event defect QR
                        EventFaultQR = Encoding.ASCII.GetString(data.GetRange(3, Utils.MergeValue(data[1], data[2])).ToArray());
                        data.RemoveRange(0, 3 + Utils.MergeValue(data[1], data[2]));
                        break;
                    case 37://Process 37 - Event algemene fout QR
                        EventGeneralFaultQR = Encoding.ASCII.GetString(data.GetRange(3, Utils.MergeValue(data[1], data[2])).ToArray());
                        data.RemoveRange(0, 3 + Utils.MergeValue(data[1], data[2]));
                        break;
                    case 39://Process 39 - Event in test
                        EventInTestQR = Encoding.ASCII.GetString(data.GetRange(3, Utils.MergeValue(data[1], data[2])).ToArray());
                        data.RemoveRange(0, 3 + Utils.MergeValue(data[1], data[2]));
                        break;
                    case 38://Process 38 - Event buiten dienst QR
                        EventOutServiceQR = Encoding.ASCII.GetString(data.GetRange(3, Utils.MergeValue(data[1], data[2])).ToArray());
                        data.RemoveRange(0, 3 + Utils.MergeValue(data[1], data[2]));
                        break;
                    // Tag 51 (written by Packet as 0x33) carries Notes; tag 52 (0x34) carries
                    // NotesWeldenix.
                    case 51:
                        Notes = Encoding.ASCII.GetString(data.GetRange(3, Utils.MergeValue(data[1], data[2])).ToArray());
                        data.RemoveRange(0, 3 + Utils.MergeValue(data[1], data[2]));
                        break;
                    case 52:
                        NotesWeldenix = Encoding.ASCII.GetString(data.GetRange(3, Utils.MergeValue(data[1], data[2])).ToArray());
                        data.RemoveRange(0, 3 + Utils.MergeValue(data[1], data[2]));
                        break;
                    // An unknown tag, including 0, gets length 0 from RecordLength and so passes
                    // the guard. The whole remaining stream is then discarded here, along with any
                    // valid records after it.
                    default:
                        data.Clear();
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the total number of bytes the record at data[0] occupies (header plus text). It
        /// returns -1 when even the header isn't fully present and 0 for a tag it doesn't
        /// recognise. data must be non-empty, which Parse's loop condition ensures. Header sizes
        /// are 2 for tags 1–28, 3 for wide-length tags and 0x31, 4 for 0x30, and 10 for 0x32.
        /// </summary>
        private static int RecordLength(List<byte> data)
        {
            byte tag = data[0];
            // These are the tags whose text length is two bytes at positions 1 and 2 instead of
            // the last header byte.
            bool wideLength = (tag >= 29 && tag <= 39) || tag == 51 || tag == 52;
            int header;
            if (tag >= 1 && tag <= 28)
                header = 2;
            else if (wideLength || tag == 0x31)
                header = 3;
            else if (tag == 0x30)
                header = 4;
            else if (tag == 0x32)
                header = 10;
            else
                return 0;
            // The length byte or bytes must be present before they are read, or indexing them
            // would throw.
            if (data.Count < header)
                return -1;
            // Narrow records keep their length in the last header byte. Example: tag 0x32 with
            // data[9] = 3 gives 10 + 3 = 13. Tag 0x30 reads data[3], giving 4 + data[3].
            int length = wideLength ? Utils.MergeValue(data[1], data[2]) : data[header - 1];
            return length < 0 ? -1 : header + length;
        }

        /// <summary>
        /// Sets, renames or removes the name of one control and reports whether the list was
        /// touched. An empty or null name removes every entry for that control. A new non-empty
        /// name is appended. It returns true whenever an entry already existed, even if the name
        /// was the same. It returns false only when there was no entry and the name is empty.
        /// </summary>
        public bool SetControlName(int control, string name)
        {
            bool verandert = false;
            ControlName temp = ControlNames.FirstOrDefault(cn => cn.Control == control);
            if (temp != null)
            {
                verandert = true;
                if (string.IsNullOrEmpty(name))
                    ControlNames.RemoveAll(cn => cn.Control == control);
                else
                    temp.Name = name;
            }
            else
            {
                if (!string.IsNullOrEmpty(name))
                {
                    verandert = true;
                    ControlNames.Add(new ControlName(control, name));
                }
            }
            return verandert;
        }
        /// <summary>
        /// Finds the action value that matches all five keys. When none exists and create is true,
        /// it appends a new one with Value 0 and returns it. Otherwise a miss returns null. The
        /// constructor takes central and zone before address, matching the order Parse uses.
        /// </summary>
        public ActionValue GetActionValue(ControlModuleV3 module, int central, int address, int zone, int relay, string name, bool create = false)
        {
            ActionValue temp = ActionValues.FirstOrDefault(av => av.Module == module && av.Central == central && av.Address == address && av.Zone == zone && av.Relay == relay);
            if ((temp == null) & create)
            {
                temp = new ActionValue(central, zone, address, module, relay, 0, name);
                ActionValues.Add(temp);
            }
            return temp;
        }
        /// <summary>
        /// Compares two action lists position by position over address, central, module, relay,
        /// value, zone and name. The same entries in a different order count as unequal. compare
        /// must not be null, because its Count is read first.
        /// </summary>
        public bool EqualActions(List<ActionValue> compare)
        {
            if (compare.Count == this.ActionValues.Count)
            {
                for (int i = 0; i < this.ActionValues.Count; i++)
                {
                    if (this.ActionValues[i].Address != compare[i].Address ||
                        this.ActionValues[i].Central != compare[i].Central ||
                        this.ActionValues[i].Module != compare[i].Module ||
                        this.ActionValues[i].Relay != compare[i].Relay ||
                        this.ActionValues[i].Value != compare[i].Value ||
                        this.ActionValues[i].Zone != compare[i].Zone ||
                        this.ActionValues[i].Name != compare[i].Name)
                        return false;
                }
            }
            else
                return false;
            return true;
        }
        /// <summary>
        /// Returns GetFullName of the action value matching all five keys, or an empty string when
        /// there is none.
        /// </summary>
        public string GetActionValueFullName(ControlModuleV3 module, int central, int address, int zone, int relay)
        {
            string temp = string.Empty;
            ActionValue tav = ActionValues.FirstOrDefault(av => av.Module == module && av.Central == central && av.Address == address && av.Zone == zone && av.Relay == relay);
            if (tav != null)
                temp = tav.GetFullName();
            return temp;
        }

        /// <summary>
        /// Builds the byte stream that Parse reads; every tag written here has a matching case
        /// there. Null text fields are left out. For text made of ASCII characters, Length equals
        /// the encoded byte count, so the length bytes agree with the payload. One-byte lengths
        /// cover 0–255 characters.
        /// </summary>
        public List<byte> Packet()
        {
            List<byte> data = new List<byte>();
            if (this.Customer.FirstName != null)
            {
                data.Add(0x01);
                data.Add((byte)this.Customer.FirstName.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(this.Customer.FirstName));
            }
            if (this.Customer.LastName != null)
            {
                data.Add(0x02);
                data.Add((byte)this.Customer.LastName.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(this.Customer.LastName));
            }
            if (this.Customer.Organisation != null)
            {
                data.Add(0x03);
                data.Add((byte)this.Customer.Organisation.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(this.Customer.Organisation));
            }
            if (this.Customer.StreetNr != null)
            {
                data.Add(0x04);
                data.Add((byte)this.Customer.StreetNr.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(this.Customer.StreetNr));
            }
            if (this.Customer.PostalCode != null)
            {
                data.Add(0x05);
                data.Add((byte)this.Customer.PostalCode.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(this.Customer.PostalCode));
            }
            if (this.Customer.City != null)
            {
                data.Add(0x06);
                data.Add((byte)this.Customer.City.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(this.Customer.City));
            }
            if (this.Customer.Country != null)
            {
                data.Add(0x07);
                data.Add((byte)this.Customer.Country.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(this.Customer.Country));
            }
            if (this.Customer.Mail != null)
            {
                data.Add(0x08);
                data.Add((byte)this.Customer.Mail.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(this.Customer.Mail));
            }
            if (this.Customer.Phone != null)
            {
                data.Add(0x09);
                data.Add((byte)this.Customer.Phone.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(this.Customer.Phone));
            }
            // One record per contact, so the list round-trips as repeated tag 0x0A records.
            foreach (Contact c in this.Customer.Contacts)
            {
                data.Add(0x0A);
                data.Add((byte)c.Name.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(c.Name));
            }
            if (this.Installer.FirstName != null)
            {
                data.Add(0x0B);
                data.Add((byte)this.Installer.FirstName.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(this.Installer.FirstName));
            }
            if (this.Installer.LastName != null)
            {
                data.Add(0x0C);
                data.Add((byte)this.Installer.LastName.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(this.Installer.LastName));
            }
            if (this.Installer.Organisation != null)
            {
                data.Add(0x0D);
                data.Add((byte)this.Installer.Organisation.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(this.Installer.Organisation));
            }
            if (this.Installer.StreetNr != null)
            {
                data.Add(0x0E);
                data.Add((byte)this.Installer.StreetNr.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(this.Installer.StreetNr));
            }
            if (this.Installer.PostalCode != null)
            {
                data.Add(0x0F);
                data.Add((byte)this.Installer.PostalCode.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(this.Installer.PostalCode));
            }
            if (this.Installer.City != null)
            {
                data.Add(0x10);
                data.Add((byte)this.Installer.City.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(this.Installer.City));
            }
            if (this.Installer.Country != null)
            {
                data.Add(0x11);
                data.Add((byte)this.Installer.Country.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(this.Installer.Country));
            }
            if (this.Installer.Mail != null)
            {
                data.Add(0x12);
                data.Add((byte)this.Installer.Mail.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(this.Installer.Mail));
            }
            if (this.Installer.Phone != null)
            {
                data.Add(0x13);
                data.Add((byte)this.Installer.Phone.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(this.Installer.Phone));
            }
            // Installer contacts go out as repeated tag 0x14 records, mirroring the customer
            // contacts.
            foreach (Contact c in this.Installer.Contacts)
            {
                data.Add(0x14);
                data.Add((byte)c.Name.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(c.Name));
            }
            if (this.Technician != null)
            {
                data.Add(0x15);
                data.Add((byte)this.Technician.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(this.Technician));
            }
            // Date and LastService are always written because DateTime can't be null. "dd/MM/yy"
            // gives 8 characters with a single-character separator.
            data.Add(0x16);
            data.Add((byte)this.Date.ToString("dd/MM/yy").Length);
            data.AddRange(ASCIIEncoding.ASCII.GetBytes(this.Date.ToString("dd/MM/yy")));
            data.Add(0x17);
            data.Add((byte)this.LastService.ToString("dd/MM/yy").Length);
            data.AddRange(ASCIIEncoding.ASCII.GetBytes(this.LastService.ToString("dd/MM/yy")));
            if (this.QR != null)
            {
                data.Add(0x18);
                data.Add((byte)this.QR.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(this.QR));
            }
            if (this.ConsumptionRest != null)
            {
                data.Add(0x19);
                data.Add((byte)this.ConsumptionRest.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(this.ConsumptionRest));
            }
            if (this.ConsumptionAlarm != null)
            {
                data.Add(0x1A);
                data.Add((byte)this.ConsumptionAlarm.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(this.ConsumptionAlarm));
            }
            if(this.PowerBattery != null)
            {
                data.Add(0x1B);
                data.Add((byte)this.PowerBattery.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(this.PowerBattery));
            }
            // Packet stamps LastSend with the current time before writing it. Calling it changes
            // the blob, so Equals against a copy taken earlier fails on LastSend.
            LastSend = DateTime.Now;
            data.Add(0x1C);
            // "dd/MM/yy HH:mm" gives 14 characters: 8 for the date, a space and 5 for the time.
            data.Add((byte)LastSend.Value.ToString("dd/MM/yy HH:mm").Length);
            data.AddRange(ASCIIEncoding.ASCII.GetBytes(LastSend.Value.ToString("dd/MM/yy HH:mm")));
            if (this.Installer.Notes != null)
            {
                data.Add(0x1D);
                // The two-byte length comes from SplitValue and is read back by Parse through
                // MergeValue(data[1], data[2]). That pair allows longer notes and event texts than
                // one byte could.
                data.AddRange(Utils.SplitValue(this.Installer.Notes.Length));
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(this.Installer.Notes));
            }
            if (EventAlarm != null)
            {
                data.Add(0x1E);
                data.AddRange(Utils.SplitValue(EventAlarm.Length));
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(EventAlarm));
            }
            if (EventFault != null)
            {
                data.Add(0x1F);
                data.AddRange(Utils.SplitValue(EventFault.Length));
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(EventFault));
            }
            if (EventGeneralFault != null)
            {
                data.Add(0x20);
                data.AddRange(Utils.SplitValue(EventGeneralFault.Length));
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(EventGeneralFault));
            }
            if (EventOutService != null)
            {
                data.Add(0x21);
                data.AddRange(Utils.SplitValue(EventOutService.Length));
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(EventOutService));
            }
            if (EventInTest != null)
            {
                data.Add(0x22);
                data.AddRange(Utils.SplitValue(EventInTest.Length));
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(EventInTest));
            }
            if (EventAlarmQR != null)
            {
                data.Add(0x23);
                data.AddRange(Utils.SplitValue(EventAlarmQR.Length));
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(EventAlarmQR));
            }
            if (EventFaultQR != null)
            {
                data.Add(0x24);
                data.AddRange(Utils.SplitValue(EventFaultQR.Length));
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(EventFaultQR));
            }
            if (EventGeneralFaultQR != null)
            {
                data.Add(0x25);
                data.AddRange(Utils.SplitValue(EventGeneralFaultQR.Length));
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(EventGeneralFaultQR));
            }
            if (EventOutServiceQR != null)
            {
                data.Add(0x26);
                data.AddRange(Utils.SplitValue(EventOutServiceQR.Length));
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(EventOutServiceQR));
            }
            if (EventInTestQR != null)
            {
                data.Add(0x27);
                data.AddRange(Utils.SplitValue(EventInTestQR.Length));
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(EventInTestQR));
            }
            // Control name layout: tag, control number split into two bytes, one-byte name length,
            // name.
            foreach (ControlName control in this.ControlNames)
            {
                data.Add(0x30);
                data.AddRange(Utils.SplitValue(control.Control));
                data.Add((byte)control.Name.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(control.Name));
            }
            // Token group layout: tag, number as one byte, name length, name.
            foreach (TokenGroup tg in this.TokenGroups)
            {
                data.Add(0x31);
                data.Add((byte)tg.Number);
                data.Add((byte)tg.Name.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(tg.Name));
            }
            // Action value layout: central and zone as one byte each, address and value as two
            // bytes each, module and relay as one byte each, then name length and name. This is
            // the 10-byte header Parse expects.
            foreach (ActionValue av in this.ActionValues)
            {
                data.Add(0x32);
                data.Add((byte)av.Central);
                data.Add((byte)av.Zone);
                data.AddRange(Utils.SplitValue(av.Address));
                data.Add((byte)av.Module);
                data.Add((byte)av.Relay);
                data.AddRange(Utils.SplitValue(av.Value));
                data.Add((byte)av.Name.Length);
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(av.Name));
            }
            // Written as 0x33 and 0x34, which Parse reads as tags 51 and 52.
            if(Notes != null)
            {
                data.Add(0x33);
                data.AddRange(Utils.SplitValue(Notes.Length));
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(Notes));
            }
            if (NotesWeldenix != null)
            {
                data.Add(0x34);
                data.AddRange(Utils.SplitValue(NotesWeldenix.Length));
                data.AddRange(ASCIIEncoding.ASCII.GetBytes(NotesWeldenix));
            }
            return data;
        }
        /// <summary>
        /// Returns a nested dictionary holding installer, customer, an "installation" block and
        /// notes. The event texts, QR strings other than QR, NotesWeldenix, LastSend and the lists
        /// are not included.
        /// </summary>
        public Dictionary<string, object> Json()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("installer", this.Installer.Json());
            dict.Add("customer", this.Customer.Json());
            Dictionary<string, object> installation = new Dictionary<string, object>();
            installation.Add("technician", this.Technician);
            // Dates here use a four-digit year, unlike the "dd/MM/yy" format in the byte stream.
            installation.Add("date", this.Date.ToString("dd/MM/yyyy"));
            installation.Add("last_service", this.LastService.ToString("dd/MM/yyyy"));
            installation.Add("qr", this.QR);
            installation.Add("consumption_rest", this.ConsumptionRest);
            installation.Add("consumption_alarm", this.ConsumptionAlarm);
            installation.Add("battery", this.PowerBattery);

            dict.Add("installation", installation);
            dict.Add("notes", this.Notes);
            return dict;
        }

        /// <summary>
        /// Value equality over the text fields, the three dates, both persons, control names, token
        /// groups and action values. The lists are compared in order, so equal content in a
        /// different order gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            Blob b = obj as Blob;
            if (b == null)
                return false;
            if (b.ConsumptionAlarm != ConsumptionAlarm)
                return false;
            if (b.ConsumptionRest != ConsumptionRest)
                return false;
            if (b.Notes != Notes)
                return false;
            if (b.NotesWeldenix != NotesWeldenix)
                return false;
            if (b.EventAlarm != EventAlarm)
                return false;
            if (b.EventFault != EventFault)
                return false;
            if (b.EventGeneralFault != EventGeneralFault)
                return false;
            if (b.EventOutService != EventOutService)
                return false;
            if (b.EventInTest != EventInTest)
                return false;
            if (b.EventAlarmQR != EventAlarmQR)
                return false;
            if (b.EventFaultQR != EventFaultQR)
                return false;
            if (b.EventGeneralFaultQR != EventGeneralFaultQR)
                return false;
            if (b.EventOutServiceQR != EventOutServiceQR)
                return false;
            if (b.EventInTestQR != EventInTestQR)
                return false;
            if (b.PowerBattery != PowerBattery)
                return false;
            if (b.QR != QR)
                return false;
            if (b.Technician != Technician)
                return false;
            if (!b.Date.Equals(Date))
                return false;
            if (!b.LastService.Equals(LastService))
                return false;
            // Nullable Equals treats two null values as equal and a null and a set value as
            // different.
            if (!b.LastSend.Equals(LastSend))
                return false;
            if (!b.Customer.Equals(Customer))
                return false;
            if (!b.Installer.Equals(Installer))
                return false;
            // Control names must match in count and, at each position, in both control number and
            // name.
            if (b.ControlNames.Count == ControlNames.Count) {
                for (int i = 0; i < ControlNames.Count; i++)
                {
                    if ((ControlNames[i].Control != b.ControlNames[i].Control) || (ControlNames[i].Name != b.ControlNames[i].Name))
                        return false;
                }
            }
            else
                return false;
            // Token groups are compared the same way, by position over number and name.
            if (b.TokenGroups.Count == TokenGroups.Count) {
                for (int i = 0; i < TokenGroups.Count; i++)
                {
                    if ((TokenGroups[i].Number != b.TokenGroups[i].Number) || (TokenGroups[i].Name != b.TokenGroups[i].Name))
                        return false;
                }
            }
            else
                return false;
            // Action values reuse EqualActions, with this blob's list as the reference order.
            if (!EqualActions(b.ActionValues))
                return false;
            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        
    }
}
