/*
 * Holds one module's group, type, address and version bytes, each set once by a constructor and
 * read-only afterwards.
 */
namespace MisaVia.Protocol
{
    public class TestMachineModule
    {
        public byte Group { get; private set; }
        public TestSystemType Type { get; private set; }
        public byte Address { get; private set; }

        public byte MainVersion { get; private set; }
        public byte SubVersion { get; private set; }

        /// <summary>
        /// Leaves both versions at byte's default of 0; BackBone_AskModulesConnected reads only the
        /// group, type and address.
        /// </summary>
        public TestMachineModule(byte group, TestSystemType type, byte address)
        {
            this.Group = group;
            this.Type = type;
            this.Address = address;
        }

        public TestMachineModule(byte group, TestSystemType type, byte address, byte main, byte sub)
        {
            this.Group = group;
            this.Type = type;
            this.Address = address;
            this.MainVersion = main;
            this.SubVersion = sub;
        }
    }
}
