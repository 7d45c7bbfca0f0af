/*
 * Byte-valued analog levels: 0–5 implicit, then explicit 0x06–0x09, 0x1E and 0x1F.
 */
namespace MisaVia.Protocol
{
	public enum AnalogLevelV3 : byte
	{
		REST,
		OPEN,
		PREALARM,
		ALARM1,
		ALARM2,
		SHORT,
		CHECK_BEST_LEVEL=0x06,
		CHECK_FAULT=0x07,
		CHECK_FIRE_ACTIVE=0x08,
		CHECK_MAX_LEVEL=0x09,
		EVACUATION=0x1E,
		EVACUATION_KEY=0x1F
	}
}
