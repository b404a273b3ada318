/*
 * Lists the camera video resolutions. Every member except Other gives its pixel width and height
 * through a Resolution attribute. Every member carries resource keys with fallback text for a long
 * and a short description, which EnumAttributeHelper.GetDescription resolves against a resource
 * manager.
 */
using Syriren.Core.Attributes;

namespace SyriRen.Evrotec
{
    /// <summary>Camera video resolutions.</summary>
    public enum CamRes
    {
        [Resolution(640, 480)]
        [Description("CamRes_VGA_640x480_Description", "VGA (640 x 480)")]
        [ShortDescription("CamRes_VGA_640x480_ShortDescription", "640x480")]
        VGA_640x480,
        [Resolution(320, 240)]
        [Description("CamRes_QVGA_320x240_Description", "QVGA (320 x 240)")]
        [ShortDescription("CamRes_QVGA_320x240_ShortDescription", "320x240")]
        QVGA_320x240,
        [Resolution(352, 288)]
        [Description("CamRes_CIF_352x288_Description", "CIF (352 x 288)")]
        [ShortDescription("CamRes_CIF_352x288_ShortDescription", "352x288")]
        CIF_352x288,
        [Resolution(176, 144)]
        [Description("CamRes_QCIF_176x144_Description", "QCIF (176 x 144)")]
        [ShortDescription("CamRes_QCIF_176x144_ShortDescription", "176x144")]
        QCIF_176x144,
        [Resolution(160, 120)]
        [Description("CamRes_QSIF_160x120_Description", "QSIF (160 x 120)")]
        [ShortDescription("CamRes_QSIF_160x120_ShortDescription", "160x120")]
        QSIF_160x120,
        /// <summary>
        /// Other has no Resolution attribute, so no width or height can be read from it. The
        /// diagnostics summary treats it like CIF and QCIF: an Error for a detected camera.
        /// </summary>
        [Description("CamRes_Other_Description", "Other")]
        [ShortDescription("CamRes_Other_ShortDescription", "Other")]
        Other,
    }
}
