/*
 * One SMS contact: a name, a number, four flags and a cyclic text. The parameterless constructor
 * leaves the strings null and the flags false. The full constructor copies each argument into its
 * property, with cyclictext passed last. ParameterUIModuleSmsGenerator reads these fields from
 * JSON and writes them back.
 */
#region Using_Directives
#endregion

namespace MD2400v3.ProgramUI.Data.Parameters
{
    #region Structs
    [System.Serializable]
    public class ParameterUIModuleSmsGeneratorContact
    {
        #region Properties
        public string Name { get; set; }
        public string Number { get; set; }
        public string CyclicText { get; set; }
        public bool Alarm { get; set; }
        public bool Interrupt { get; set; }
        public bool Technician { get; set; }
        public bool Cyclic { get; set; }
        #endregion

        #region Construction
        public ParameterUIModuleSmsGeneratorContact()
        {
        }
        public ParameterUIModuleSmsGeneratorContact(string name, string number, bool alarm, bool interrupt, bool technician, bool cyclic, string cyclictext)
        {
            Name = name;
            Number = number;
            CyclicText = cyclictext;
            Alarm = alarm;
            Interrupt = interrupt;
            Technician = technician;
            Cyclic = cyclic;
        }
        #endregion
    }
    #endregion
}
