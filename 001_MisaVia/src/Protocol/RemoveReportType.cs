/*
 * Removal report type byte; values are explicit, and 1 is not defined.
 */
namespace MisaVia.Protocol
{
    public enum RemoveReportType : byte
    {
        REMOVE_REPORT_DETECTOR=0,
        REMOVE_REPORT_GENERAL = 2,
        REMOVE_REPORT_OUT_SERVICE =3,
        REMOVE_REPORT_IN_TEST = 4
    }
}
