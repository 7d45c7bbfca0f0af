/*
 * Three languages from 0; LanguageV3 lists the same ones, each one higher.
 */
namespace MisaVia.Protocol
{
    public enum LanguageCentralSA:byte
    {
        DUTCH     =          0x00,
        FRENCH    =          0x01,
        ENGLISH   =          0x02
    };
}
