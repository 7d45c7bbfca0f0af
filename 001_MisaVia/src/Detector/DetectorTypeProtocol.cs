/*
 * Protocol families a detector can belong to, numbered 0 to 4.
 */
namespace MisaVia.Detector
{
	public enum DetectorTypeProtocol
	{
		S90,
		XP,
		Discovery,
		Soteria,
		Other
	}
}
