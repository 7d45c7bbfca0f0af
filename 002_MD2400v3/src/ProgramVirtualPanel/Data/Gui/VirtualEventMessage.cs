/*
 * Immutable record of one virtual-panel event. It holds numeric identifiers, four text lines and a
 * timestamp already formatted for display. Every value is set once in the constructor and exposed
 * through properties with private setters.
 */
using System;

namespace MD2400v3.ProgramVirtualPanel.Data.Gui
{
    public class VirtualEventMessage
    {
        public int ReferenceGroup { get; private set; }
        public int Reference { get; private set; }
        public int Central { get; private set; }
        public int Status { get; private set; }
        public int Detector { get; private set; }
        public int Zone { get; private set; }
        public int Group { get; private set; }
        public string Line1 { get; private set; }
        public string Line2 { get; private set; }
        public string Line3 { get; private set; }
        public string Line4 { get; private set; }
        public string TimeStamp { get; private set; }



        public VirtualEventMessage(int referenceGroup, int reference, int central, int status, int detector, int zone, int group, string line1, string line2, string line3, string line4, DateTime? dateTime)
        {
            ReferenceGroup = referenceGroup;
            Reference = reference;
            Central = central;
            Status = status;
            Detector = detector;
            Zone = zone;
            Group = group;
            Line1 = line1;
            Line2 = line2;
            Line3 = line3;
            Line4 = line4;
            // A null date becomes "---". Otherwise the pattern gives two-digit day, month and year
            // plus 24-hour time with seconds. The "/" and ":" separators follow the current
            // culture's date and time separators.
            TimeStamp = dateTime.HasValue ? ((DateTime)dateTime).ToString("dd/MM/yy HH:mm:ss") : "---";
        }
    }
}
