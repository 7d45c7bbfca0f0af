/*
 * Byte codes 0 to 6 naming advanced options for switchover delay, sirens, evacuation and logbook.
 */
namespace MisaVia.Protocol
{
	public enum AdvancedOptionsV3 :byte
	{
		SWITCHOVER_ONLY_DELAY,
		SIRENES_START_STOP,
		SIRENES_OUT_SERVICE_EVAC_SIRENES,
		SIRENES_OUT_SERVICE_EVAC_RESET_SILENCE,
		EVAC_ACTIVATE_GENERAL_ALARM_EVAC_KEY,
		EVAC_ACTIVATE_GENERAL_ALARM_EVAC_DETECTOR,
		LOGBOOK_TECHNICIAN
	}
}
