/*
 * A SoteriaNVM that seeds no defaults and leaves base construction unchanged.
 */
using System;

namespace MisaVia.Detector.NVM
{
    [Serializable]
    public class OtherNVM : SoteriaNVM
    {
        public OtherNVM() : base()
        {
        }
    }
}
