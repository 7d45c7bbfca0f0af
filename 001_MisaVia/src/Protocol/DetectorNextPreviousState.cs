/*
 * Four states 0x00 to 0x03: the low bit is 0 for NEXT_ and 1 for PREVIOUS_, the next bit 0 for
 * OUT_SERVICE and 1 for IN_TEST.
 */
namespace MisaVia.Protocol
{
    public enum DetectorNextPreviousState : byte
    {
        NEXT_DETECTOR_OUT_SERVICE     =        0x00,
	      PREVIOUS_DETECTOR_OUT_SERVICE =        0x01,
	      NEXT_DETECTOR_IN_TEST         =        0x02,
	      PREVIOUS_DETECTOR_IN_TEST     =        0x03
    };
}
