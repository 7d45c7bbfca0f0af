/*
 * Icon categories for detector types, numbered 0 to 4 in declaration order.
 */
namespace MisaVia.Detector
{
	public enum DetectorTypeIcon
	{
		DETECTOR,
		MCP,
		PCB,
		SOUNDER,
		OTHER
	}
}
