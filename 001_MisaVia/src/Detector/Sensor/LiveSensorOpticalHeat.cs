/*
 * Names the keys "optical" then "heat"; the list is rebuilt on every get, so the order stays fixed
 * and caller edits are lost.
 */
using System;
using System.Collections.Generic;

namespace MisaVia.Detector.Sensor
{
    [Serializable]
    public class LiveSensorOpticalHeat : LiveSensorValue
    {
        public override List<string> ValueKeys
        {
            get
            {
                return new List<string> { "optical", "heat", };
            }
        }
    }
}
