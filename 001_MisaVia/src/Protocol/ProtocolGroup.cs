/*
 * Protocol group bytes with explicit, sparse values: 0, 7 and 9, a run from GROUP_LCD_PANEL 16 to
 * GROUP_REDUNDANCY_TOKEN 23, then 82, 85, 87 and 88.
 */
namespace MisaVia.Protocol
{
    public enum ProtocolGroup : byte
    {
        GROUP_GENERAL = 0,
        GROUP_ZONE = 7,
        GROUP_PRINTER = 9,
        GROUP_LCD_PANEL = 16,
        GROUP_CONTROL_PANEL_OLD = 17,
        GROUP_CONTROL_PANEL_SA = 18,
        GROUP_SUPPLY_CONTROL = 19,
        GROUP_RELAY = 20,
        GROUP_REDUNDANCY = 21,
        GROUP_ESPA = 22,
        GROUP_REDUNDANCY_TOKEN = 23,
        GROUP_TOKEN = 82,
        GROUP_PC_CONFIG = 85,
        GROUP_TEST_MACHINE = 87,
        GROUP_TEST_MACHINE_V2 = 88
    }
}
