/*
 * A single code, CODE_TIME at 0x10; any other byte cast to this type is unnamed.
 */
namespace MisaVia.Protocol
{
    public enum GeneralCode:byte
    {
        CODE_TIME  =  0x10
    };
}
