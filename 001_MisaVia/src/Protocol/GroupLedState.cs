/*
 * Packs five group indicator flags into one byte in Packet. It starts from 0 and passes each flag
 * to Utils.SetBit at its own position: Alarm 0, Fault 1, OutService 2, InTest 3, Warning 4.
 */
using System;


namespace MisaVia.Protocol
{
    public class GroupLedState
    {
        public bool Alarm { get; set; }
        public bool Fault { get; set; }
        public bool OutService { get; set; }
        public bool InTest { get; set; }
        public bool Warning { get; set; }

        public GroupLedState(bool alarm, bool fault, bool outservice, bool intest, bool warning)
        {
            Alarm = alarm;
            Fault = fault;
            OutService = outservice;
            InTest = intest;
            Warning = warning;
        }

        public byte Packet()
        {
            byte tr = 0;

            // With SetBit setting the given position, Alarm and InTest true and the rest false
            // give 0b00001001, which is 9.
            tr = Convert.ToByte(Utils.SetBit(tr, 0, Alarm));
            tr = Convert.ToByte(Utils.SetBit(tr, 1, Fault));
            tr = Convert.ToByte(Utils.SetBit(tr, 2, OutService));
            tr = Convert.ToByte(Utils.SetBit(tr, 3, InTest));
            tr = Convert.ToByte(Utils.SetBit(tr, 4, Warning));

            return tr;
        }
    }
}
