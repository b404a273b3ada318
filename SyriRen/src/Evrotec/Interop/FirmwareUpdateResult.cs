/*
 * Status codes for a firmware update, delivered through CB_FirmwareUpdateResult, with every value
 * set explicitly.
 */
namespace SyriRen.Evrotec.Interop
{
    public enum FirmwareUpdateResult
    {
        /// <summary>
        /// Because RESULT_NONE is -1, default(FirmwareUpdateResult) is 0, which is
        /// RESULT_FLASH_SUCCESSFUL. Code must assign RESULT_NONE explicitly rather than rely on the
        /// default.
        /// </summary>
        RESULT_NONE                      = -1,
        RESULT_FLASH_SUCCESSFUL          = 0,
        RESULT_DATA_TRANSFER_OK          = 1,
        RESULT_DATA_TRANSFER_ERROR       = 2,
        RESULT_ONCHIP_CHECKSUM_OK        = 3,
        RESULT_ONCHIP_CHECKSUM_ERROR     = 4,
        RESULT_FLASH_WRITE_ERROR         = 5,
        RESULT_FILE_ERROR                = 6,
        RESULT_IP_ERROR                  = 7,
        RESULT_DATA_TRANSFER_IN_PROGRESS = 8,
        RESULT_FLASH_IN_PROGRESS         = 9,
        RESULT_INSUFFICIENT_RAM          = 10,
        RESULT_ARM_FOR_UPDATE_ERROR      = 11,
        RESULT_NULL_UPNPSVCS_REF         = 12,
        RESULT_DATA_TRANSFER_TIMEOUT     = 13,
        RESULT_FLASH_WRITE_TIMEOUT       = 14,
    }
}
