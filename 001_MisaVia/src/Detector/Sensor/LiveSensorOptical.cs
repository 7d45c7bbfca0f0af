/*
 * Names the single key "optical", returning a fresh list on each get so changes made by a caller
 * do not carry over.
 */
using System;
using System.Collections.Generic;

namespace MisaVia.Detector.Sensor
{
    [Serializable]
    public class LiveSensorOptical : LiveSensorValue
    {
        public override List<string> ValueKeys
        {
            get
            {
                return new List<string> { "optical", };
            }
        }
    }
}
