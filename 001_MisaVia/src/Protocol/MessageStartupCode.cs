/*
 * CP_MESS_STARTUP is 10, and LINE2 to LINE4 follow implicitly as 11 to 13.
 */
namespace MisaVia.Protocol
{
    public enum MessageStartupCode : byte
    {
        CP_MESS_GENERAL = 1,
        CP_MESS_GENERAL_RESET = 3,
        CP_MESS_STARTUP = 10,
        CP_MESS_STARTUP_LINE2,
        CP_MESS_STARTUP_LINE3,
        CP_MESS_STARTUP_LINE4
    }
}
