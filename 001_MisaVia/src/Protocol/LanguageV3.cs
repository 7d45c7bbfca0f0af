/*
 * The same languages as LanguageCentralSA, each value one higher (ENGLISH 0x02 there, 0x03 here);
 * 0 has no member.
 */
namespace MisaVia.Protocol
{
    public enum LanguageV3:byte
    {
        DUTCH     =          0x01,
        FRENCH    =          0x02,
        ENGLISH   =          0x03 	
    };
}
