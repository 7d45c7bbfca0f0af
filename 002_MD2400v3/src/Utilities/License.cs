/*
 * Reads an encrypted license file and turns its fields into a LicenseData. Its Status comes from
 * comparing the license's machine code with this machine's drive code, and its expiry date with
 * the clock. ReadLicense only parses and hands everything to the constructor. The constructor also
 * updates LastUsed, LastUsedExtendedLicense and LicenseDate on the PcConfig singleton, so building
 * a LicenseData changes stored state.
 */
using MisaVia;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace MD2400v3.Utilities
{
    public class LicenseData
    {
        public enum LicenseStatus
        {
            NONE,
            OK,
            EXPIRED,
            INVALID_CODE,
            CHEATING,
        }

        public string UserName { get; private set; }

        public string Company { get; private set; }

        public string Code { get; private set; }

        public string DriverCode { get; private set; }

        public DateTime UserDateTime { get; private set; }

        public LicenseData.LicenseStatus Status { get; private set; }

        public List<string> Rights { get; private set; }

        /// <summary>
        /// UserDateTime is the license date plus duration months. The not-found, invalid-code and
        /// OK outcomes reset LastUsedExtendedLicense to MinValue, while the expired and cheating
        /// outcomes stamp it with the current time only when LastUsedExtendedLicenseNotSet is true.
        /// </summary>
        public LicenseData(string name, string company, DateTime dateTime, int duration, string code, bool found, List<string> rights)
        {
            UserName = name;
            Company = company;
            UserDateTime = dateTime.AddMonths(duration);
            DriverCode = Crypt.GetDriverCode();
            Rights = rights;

            if (!found)
            {
                Status = LicenseStatus.NONE;
                Singleton<PcConfig>.Instance.LastUsed = DateTime.Now;
                Singleton<PcConfig>.Instance.LastUsedExtendedLicense = DateTime.MinValue;
            }
            else
            {
                // String.Equals is ordinal and case-sensitive, so the license code must match the
                // lowercase hex form that GetDriverCode produces.
                if (String.Equals(DriverCode, code))
                {
                    // A license with a new date clears the extended stamp first, so the checks
                    // below see it reset.
                    if (!Singleton<PcConfig>.Instance.LicenseDate.Equals(dateTime))
                    {
                        Singleton<PcConfig>.Instance.LastUsedExtendedLicense = DateTime.MinValue;
                        Singleton<PcConfig>.Instance.LicenseDate = dateTime;
                    }

                    // Days truncates, so at least one full day must remain: 30 hours left passes,
                    // while 20 hours left counts as expired.
                    if ((UserDateTime - DateTime.Now).Days > 0)
                    {
                        // Flagged when the license date lies in the future, when the stored
                        // LastUsed is later than the clock, or when LastUsedExtendedLicenseNotSet
                        // is false.
                        if (dateTime > DateTime.Now || Singleton<PcConfig>.Instance.LastUsed > DateTime.Now || !Singleton<PcConfig>.Instance.LastUsedExtendedLicenseNotSet)
                        {
                            Status = LicenseStatus.CHEATING;

                            if (Singleton<PcConfig>.Instance.LastUsedExtendedLicenseNotSet)
                            {
                                Singleton<PcConfig>.Instance.LastUsed = DateTime.Now;
                                Singleton<PcConfig>.Instance.LastUsedExtendedLicense = DateTime.Now;
                            }
                            else if(Singleton<PcConfig>.Instance.LastUsed > DateTime.Now)
                            {
                                // A stored LastUsed later than the clock turns the status back to
                                // NONE rather than CHEATING.
                                Status = LicenseStatus.NONE;
                            }
                            else
                            {
                                Singleton<PcConfig>.Instance.LastUsed = DateTime.Now;
                            }
                        }
                        else
                        {
                            Status = LicenseStatus.OK;
                            Singleton<PcConfig>.Instance.LastUsedExtendedLicense = DateTime.MinValue;
                        }
                    }
                    else
                    {
                        Status = LicenseStatus.EXPIRED;

                        if (Singleton<PcConfig>.Instance.LastUsedExtendedLicenseNotSet)
                        {
                            Singleton<PcConfig>.Instance.LastUsedExtendedLicense = DateTime.Now;
                        }
                    }
                }
                else
                {
                    Status = LicenseStatus.INVALID_CODE;
                    Singleton<PcConfig>.Instance.LastUsedExtendedLicense = DateTime.MinValue;
                }

                // Runs for every found license, so LastUsed ends at the current time whichever
                // branch ran, overriding the branch assignments above.
                Singleton<PcConfig>.Instance.LastUsed = DateTime.Now;
            }
        }
    }

    public class License
    {
        /// <summary>
        /// Read a license file
        /// </summary>
        public static LicenseData ReadLicense(string filePath, string applicationKey)
        {
            bool found = false;
            int duration = 0;
            List<string> rights = new List<string>();
            string name = Singleton<PcConfig>.Instance.GetString("unknown");
            string company = Singleton<PcConfig>.Instance.GetString("unknown");
            string code = string.Empty;
            DateTime time = DateTime.Now;

            if (File.Exists(filePath))
            {
                try
                {
                    using (StreamReader sr = new StreamReader(filePath))
                    {
                        String line = sr.ReadToEnd();
                        // The file is decrypted with the default key and split on '~' into these
                        // fields: application key, name, company, duration in months, date in
                        // culture 1043, machine code, then any number of rights.
                        string dec = Crypt.Decrypt(line, "");
                        string[] splits = dec.Split('~');
                        List<string> splits_rights = new List<string>(splits);
                        // RemoveRange runs before the key check, so text with fewer than six
                        // fields throws and the license counts as not found.
                        splits_rights.RemoveRange(0, 6);

                        // Fields are assigned in order, so an exception after found is set, such
                        // as a bad duration, leaves found true with the fields read so far and
                        // defaults for the rest.
                        if (splits[0].Equals(applicationKey))
                        {
                            found = true;
                            name = splits[1];
                            company = splits[2];
                            duration = Int32.Parse(splits[3]);
                            time = DateTime.Parse(splits[4], new CultureInfo(1043));
                            code = splits[5];
                            rights.AddRange(splits_rights);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return new LicenseData(name, company, time, duration, code, found, rights);
        }
    }
}
