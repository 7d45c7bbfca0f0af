/*
 * Abstract base whose single member, ValueKeys, each subclass overrides with its own list of
 * reading keys.
 */
using System;
using System.Collections.Generic;

namespace MisaVia.Detector.Sensor
{
    [Serializable]
    public abstract class LiveSensorValue
    {
        public abstract List<String> ValueKeys { get; }
    }
}
