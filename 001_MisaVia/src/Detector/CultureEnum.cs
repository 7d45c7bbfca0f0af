/*
 * Supported languages, each valued with its numeric Windows locale identifier.
 */
namespace MisaVia.Detector
{
	public enum CultureEnum
	{
        English = 1033,
        French = 1036,
        Dutch = 1043
	}
}
