/*
 * Names four keys in fixed order: "optical", "heat", "co", "co_life_safety"; each get builds a new
 * list that callers may change without effect on later reads.
 */
using System;
using System.Collections.Generic;

namespace MisaVia.Detector.Sensor
{
    [Serializable]
    public class LiveSensorTri : LiveSensorValue
    {
        public override List<string> ValueKeys
        {
            get
            {
                return new List<string> { "optical", "heat", "co", "co_life_safety", };
            }
        }
    }
}
