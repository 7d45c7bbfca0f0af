/*
 * Holds one logbook entry for a list view: fixed event fields plus a HighLighted flag that raises
 * change notifications. The display strings come from Date and from a bracketed number parsed out
 * of Command. Contains and BetweenDate are used to filter entries.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace MD2400v3.Data.Gui
{
    public class LogbookValue : INotifyPropertyChanged
    {
        private bool mHighLighted;

        public bool HighLighted
        {
            get => mHighLighted;
            set
            {
                if (mHighLighted != value)
                {
                    mHighLighted = value;
                    OnPropertyChanged();
                }
            }
        }

        public int Analog { get; }

        public int Location { get; }
        public string Central { get; }

        public string Command { get; }
        public string DetectorMessage { get; }

        public string Group { get; }

        /// <summary>
        /// Every field is padded to two digits; the year keeps all its digits. For example, 5 March
        /// 2024 09:07:03 gives "05/03/2024 09:07:03".
        /// </summary>
        public string DateString => $"{Date.Day:00}/{Date.Month:00}/{Date.Year:00} {Date.Hour:00}:{Date.Minute:00}:{Date.Second:00}";

        /// <summary>
        /// Empty when Command holds no bracketed number, otherwise that number then Location. For
        /// example, "[3.12]" with Location 7 gives "12.7".
        /// </summary>
        public string LocationString
        {
            get
            {
                var ret = GetLocationNumber();
                return ret == 0 ? string.Empty : $"{ret}.{Location}";
            }
        }

        /// <summary>
        /// Analog is shown only when Command holds a bracketed number.
        /// </summary>
        public string AnalogString => $"{(GetLocationNumber() != 0 ? Analog.ToString() : string.Empty)}";

        public System.DateTime Date { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        public LogbookValue(System.DateTime date, string central, int location, int analog, string command, string message, string group)
        {
            Date = date;
            Central = central;
            Location = location;
            Analog = analog;
            Command = command;
            DetectorMessage = message;
            Group = group;
            mHighLighted = false;
        }

        /// <summary>
        /// A case-insensitive substring match over all display strings. A null or empty search
        /// matches only when emptyValid is true.
        /// </summary>
        public bool Contains(string search, bool emptyValid)
        {
            var ret = true;

            if (!string.IsNullOrEmpty(search))
            {
                if (DateString.ToLower().Contains(search.ToLower())
                    || Central.ToLower().Contains(search.ToLower())
                    || LocationString.ToLower().Contains(search.ToLower())
                    || AnalogString.ToLower().Contains(search.ToLower())
                    || DetectorMessage.ToLower().Contains(search.ToLower())
                    || Group.ToLower().Contains(search.ToLower())
                    || Command.ToLower().Contains(search.ToLower()))
                    ret = true;
                else ret = false;
            }
            else if (!emptyValid) ret = false;

            return ret;
        }

        /// <summary>
        /// start is exclusive. stop is moved one day later so the whole stop day is included: stop
        /// 10 March 00:00 admits entries before 11 March 00:00. A null start makes the first
        /// comparison false.
        /// </summary>
        public bool BetweenDate(System.DateTime? start, System.DateTime? stop) => Date > start && Date < stop.Value.AddDays(1);

        /// <summary>
        /// Takes the first [...] group. Uses the text after its first dot, or the whole content if
        /// there is no dot. "[2.15]" gives 15 and "[7]" gives 7; a failed TryParse leaves 0.
        /// </summary>
        private int GetLocationNumber()
        {
            var ret = 0;
            var reg = new Regex(@"\[.*?\]");
            var match = reg.Match(Command);

            if (match.Success)
            {
                var value = match.Groups[0].Value.Split('[', ']')[1];

                if (value.Contains("."))
                    int.TryParse(value.Split('.')[1], out ret);
                else int.TryParse(value, out ret);
            }

            return ret;
        }

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
