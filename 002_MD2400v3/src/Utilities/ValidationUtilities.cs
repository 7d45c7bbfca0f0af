using MisaVia;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace MD2400v3.Utilities
{
    public static class ValidationUtilities
    {
        /// <summary>
        /// Check if a text is valid (not empty)
        /// </summary>
        public static bool ValidateText(string txt, bool special_chars = false)
        {
            bool validated = false;
            Match match = null;

            if (Singleton<PcConfig>.Instance.Legacy && !special_chars)
            {
                match = Regex.Match(txt, @"^[\x0A\x0D\x20-\x3A\x3C-\x7D]+$", RegexOptions.IgnoreCase);
            }
            else
            {
                match = Regex.Match(txt, @"^[\x0A\x0D\x20-\x7D\xDF-\xE2\xE4\xE7-\xEF\xF2-\xF4\xF6\xF9-\xFC]+$", RegexOptions.IgnoreCase);
            }

            if (match.Success && !string.IsNullOrEmpty(txt))
            {
                validated = true;
            }

            return validated;
        }

        /// <summary>
        /// Check if a phone is valid (can be empty different to mobile)
        /// </summary>
        public static bool ValidatePhone(string txt)
        {
            bool validated = false;
            Match match = Regex.Match(txt, @"^[a-zA-Z0-9-_.\/\s]+$", RegexOptions.IgnoreCase);

            if (match.Success || string.IsNullOrEmpty(txt))
            {
                validated = true;
            }

            return validated;
        }

        /// <summary>
        /// Check if a GSM phone number is valid
        /// </summary>
        public static bool ValidateGsm(string gsm)
        {
            bool validated = false;
            Match match = Regex.Match(gsm, @"^\+{1}[0-9]{11}", RegexOptions.IgnoreCase);

            if (match.Success && !string.IsNullOrEmpty(gsm))
            {
                validated = true;
            }

            return validated;
        }

        /// <summary>
        /// Check if an email is valid (can be empty)
        /// </summary>
        public static bool ValidateMail(string txt)
        {
            bool validated = false;
            Match match = Regex.Match(txt, @"^[a-z0-9._-]+@[a-z0-9._-]{2,}\.[a-z]{2,4}$", RegexOptions.IgnoreCase);

            if (match.Success || string.IsNullOrEmpty(txt))
            {
                validated = true;
            }

            return validated;
        }

        /// <summary>
        /// Check if a text is empty or valid
        /// </summary>
        public static bool ValidateTextEmpty(string txt)
        {
            bool validated = false;

            if (string.IsNullOrEmpty(txt))
            {
                validated = true;
            }
            else
            {
                validated = ValidateText(txt, true);
            }

            return validated;
        }

        /// <summary>
        /// Check if a text is empty or valid
        /// </summary>
        public static bool ValidateTextEmptyNoSpecial(string txt)
        {
            bool validated = false;

            if (string.IsNullOrEmpty(txt))
            {
                validated = true;
            }
            else
            {
                validated = ValidateText(txt, false);
            }

            return validated;
        }

        /// <summary>
        /// Check if a 4 digits access code is valid
        /// </summary>
        public static bool ValidateAccesCode(string code)
        {
            bool validated = false;

            if (code.Length == 4)
            {
                if (code.All(c => char.IsDigit(c)))
                {
                    validated = true;
                }
            }

            return validated;
        }

        /// <summary>
        /// Check if a number is valid (not empty) with limits
        /// </summary>
        public static bool ValidateNumber(string number, int min, int max)
        {
            bool validated = false;

            if (int.TryParse(number, out int number_int) && (number_int >= min && number_int <= max))
            {
                validated = true;
            }

            return validated;
        }

        /// <summary>
        /// Check if an IP is valid (not empty)
        /// </summary>
        public static bool ValidateIp(string ip)
        {
            bool validated = false;

            if (ip.Split('.').Length - 1 == 3 && IPAddress.TryParse(ip, out _))
            {
                validated = true;
            }

            return validated;
        }

        /// <summary>
        /// Check if a port is valid (not empty)
        /// </summary>
        public static bool ValidatePort(string port)
        {
            bool validated = false;

            if (int.TryParse(port, out int port_int) && (port_int >= 1024 && port_int <= 65535))
            {
                validated = true;
            }

            return validated;
        }

        /// <summary>
        /// Check if a TCP port is valid (not empty)
        /// </summary>
        public static bool ValidatePortTcp(string port)
        {
            bool validated = false;

            if (int.TryParse(port, out int port_int) && (port_int >= 1 && port_int <= 65535))
            {
                validated = true;
            }

            return validated;
        }

        /// <summary>
        /// Check if a port is valid (not empty)
        /// </summary>
        public static bool ValidateAllPort(string port)
        {
            bool validated = false;

            if (int.TryParse(port, out int port_int) && (port_int >= 1 && port_int <= 65535))
            {
                validated = true;
            }

            return validated;
        }

        /// <summary>
        /// Check if a number is valid (not empty)
        /// </summary>
        public static bool ValidatePinCode(string number)
        {
            bool validated = false;
            Match match = Regex.Match(number, @"^(\d{4}|\d{6})$", RegexOptions.IgnoreCase);

            if (match.Success && !string.IsNullOrEmpty(number))
            {
                validated = true;
            }

            return validated;
        }
    }
}
