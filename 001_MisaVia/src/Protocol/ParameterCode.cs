/*
 * Parameter codes numbered explicitly and without gaps from PARAM_CODE_START 1 to
 * PARAM_CODE_SET_SERVICE_STATUS 19. The last three form an ask, reply and set sequence for service
 * status at 17, 18 and 19.
 */
namespace MisaVia.Protocol
{
    public enum ParameterCode : byte
    {
        PARAM_CODE_START = 1,
        PARAM_CODE_STOP = 2,
        PARAM_CODE_DRIVERS = 3,
        PARAM_CODE_FAILSAFE = 4,
        PARAM_CODE_NAMES = 5,
        PARAM_CODE_GEN_CONTROLS = 6,
        PARAM_CODE_EXTENSIONS = 7,
        PARAM_CODE_SECURITY = 8,
        PARAM_CODE_EVAC = 9,
        PARAM_CODE_ZONE = 10,
        PARAM_CODE_GROUP = 11,
        PARAM_CODE_DET_LVL = 12,
        PARAM_CODE_DETECTOR = 13,
        PARAM_CODE_DOSSIER = 14,
        PARAM_CODE_DOSSIER_CORRUPT = 15,
        PARAM_CODE_NVM = 16,
        PARAM_CODE_ASK_SERVICE_STATUS = 17,
        PARAM_CODE_SERVICE_STATUS = 18,
        PARAM_CODE_SET_SERVICE_STATUS = 19
    }
}
