/*
 * Parameter categories numbered from General = 0 upward in declared order, so Control is 9.
 */
namespace MD2400v3.Data
{
    /// <summary>
    /// Parameter types separation
    /// </summary>
    public enum ParameterType
    {
        General = 0,
        Advanced,
        Token,
        Periphery,
        Zone,
        Group,
        Level,
        Detector,
        Output,
        Control,
    }
}
