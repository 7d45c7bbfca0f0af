namespace MisaVia.Protocol
{
	/// <summary>
	/// REST through SHORT are 0-5. The evacuation levels jump to 0x1E and 0x1F.
	/// </summary>
	public enum AnalogLevelV3 : byte
	{
		REST,
		OPEN,
		PREALARM,
		ALARM1,
		ALARM2,
		SHORT,
		EVACUATION=0x1E,
		EVACUATION_KEY=0x1F
	}
}
