/*
 * Names one live reading key, "heat"; each get builds a new list, so editing a returned list never
 * changes later reads.
 */
using System;
using System.Collections.Generic;

namespace MisaVia.Detector.Sensor
{
    [Serializable]
    public class LiveSensorHeat : LiveSensorValue
    {
        public override List<string> ValueKeys
        {
            get
            {
                return new List<string> { "heat", };
            }
        }
    }
}
