/*
 * Names the keys "co" then "heat", in that order; each get returns a new list, so a caller's edits
 * never persist.
 */
using System;
using System.Collections.Generic;

namespace MisaVia.Detector.Sensor
{
    [Serializable]
    public class LiveSensorHeatCO : LiveSensorValue
    {
        public override List<string> ValueKeys
        {
            get
            {
                return new List<string> { "co", "heat", };
            }
        }
    }
}
