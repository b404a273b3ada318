/*
 * Holds a camera control block whose field order and one-byte packing define the exact bytes
 * exchanged with the capture driver when state is read or written. Callers allocate an instance,
 * fill in or receive its fields, and pass it to the driver as one unit, so the declared sequence
 * of fields is the layout itself. A nested flags enum stores the addressing mode in a single byte.
 * The constructor and the copy method are the only behavior.
 */
using System;
using System.Runtime.InteropServices;

namespace SyriRen.Evrotec
{
    /// <summary>
    /// Structure to be allocated and passed to crsSetCameraState and 
    /// crsGetCameraState functions
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class strCamCtrl
    {
        /* Do not change order of these fields */

        public ushort u16StructSize;              // Size of this structure in bytes 

        /// <summary>
        /// With Pack = 1 no padding is inserted, so offsets follow directly from field sizes: the
        /// struct size sits at byte 0, this ID at 2, the three firmware words at 4, 6 and 8, and
        /// the two single-byte mode fields at 10 and 11.
        /// </summary>
        public ushort u16ProductID;               // sensoray product ID

        public ushort u16FirmwareRevMajor;        // Firmware revision identifiers
        public ushort u16FirmwareRevMinor;
        public ushort u16FirmwareRevDate;

        public byte bStbyMode;                 // Standby mode: 0=normal; 1=low power

        public byte bAutoBrightness;           // 0=manual, 1=auto

        public ushort u16Quality;                 // video quality 0,1,2,3 = worst,med ,high ,best

        public ushort u16Contrast;
        public ushort u16Brightness;
        public ushort u16Sharpness;
        public byte u8GammaTableSelect;

        public byte u8BitRateType;           // 0=Constant, 1=Variable

        public ushort u16BitRate;                 // Constant Bit rate (kb per second)

        /// <summary>
        /// Stored as tenths of a frame per second, so 300 means 30.0 and 75 means 7.5 frames per
        /// second.
        /// </summary>
        public ushort u16FrameRateX10;            // Frame rate (*10)

        public ushort u16ImageOffsetH;            // Center resolution offset from horizontal center 
        // location of image sensor active area.
        // Offset 0 means centered, positive offset to right
        public ushort u16ImageOffsetV;            // Center resolution offset from vertical center 
        // location of image sensor active area.
        // Offset 0 means centered, positive offset to down
        public ushort u16ImageResH;               // Horizontal Image Resolution
        public ushort u16ImageResV;               // Vertical Image Resolution

        public ushort u16SensorSizeH;             // read-only field: Image sensor active area width
        public ushort u16SensorSizeV;             // read-only field: Imager sensor active area height

        public ushort u16MotDetThresh;            // Motion detection threshold
        // 0xFF = most sensitive
        // 0x04 = least sensitive

        public byte bMotDetEnabled;            // Enable motion detection
        /// <summary>
        /// Because reading resets it, a caller polling this flag sees each detection only once, so
        /// the value should be kept before state is read again.
        /// </summary>
        public byte bMotDetActive;             // Motion detection is active; flag is reset by reading

        public ushort u16QuantizerStepSize;       // currently unused

        public ushort u16RcBuffDelay;             // Run callback function every N bytes the callback buffer

        public ushort u16FrameDistance;           // currently unused

        public ushort u16SceneChangeThreshold;    // currently unused

        public ushort u16NumBFrames;              // Number of B frames.  Legal values are 0-15.
        // Note, that this must be limited such that
        // u16FrameRateX10 * (u16NumBFrames)  <= 240

        public byte bIsHuffTableSwOn;          // Not applicable to CS52 series MPEG encoders
        // Note that on CS54-V2 devices: if frame rate is high,
        // huffman switching may need disabled

        public byte bIsLoopFilterOn;           // Not applicable to CS52 series MPEG encoders
        // Note that on CS54-V2 devices: if frame rate is high,
        // loop filter may need disabled

        public byte u8QpelFlag;              // currently unused

        public byte bInterlaceCoding;          // currently unused

        public byte bSetDateTime;              // Direct the module to set the date and time (during init)
        // to the camera date and time.  However, bIgnoreInitSettings
        // must also be set to 0 if bSetDateTime is to have any effect.

        public byte bUnused_1;

        public ushort u16CameraDate;
        /* From least significant bit to most significant bit
           Year     0 to 2047 means year 0 to 2047
           Day      0 to 30   means day 1 to 31, respectively
           Month    0 to 11   means month January to December,respectively
      
           Example:
            u16CameraDate = ((((Year - 1970)*32) + (Month - 1))*32) + (Day - 1);
        */

        public uint u32CameraTime;
        /* 
           From least significant bit to most significant bit
           Second   0 to 29   means 0 to 59 seconds, respectively
           Minute   0 to 59   means 0 to 59 minutes, respectively
           Hour     0 to 23   means 00 to 23 hours, respectively
      
           Example:
             u32CameraTime = ((((Hour*64) + minute)*64) + (second/2))*64;
        */

        public byte bImageFlip;
        //  1 -- Image orientation is upside down
        //  0 -- Image orientation is normal

        public byte bImageMirror;
        //  1 -- Image will be displayed as a mirror image
        //  0 -- Image orientation is normal

        public byte bEnableMotionLED;          // 1 -- Enable LED blinking when motion detected
        // 0 -- No blinking LED when motion detected

        public byte u8Version;               // Structure version number.
        // Don't set it. It is filled by crsGetCameraState/crsSetCameraState.

        public byte u8DayNightMode;            // 0 - color
        // 1 - B/W
        // 2 - auto

        /*
         * IP settings
         */
        [Flags]
        public enum IPFlags : byte
        {
            None = 0,
            IsStaticIP = 1,
            StaticIpRetainedOnUpdate = 2
        };

        /// <summary>
        /// The enum is backed by byte, so the flags take exactly one byte in the layout. IsStaticIP
        /// is bit 0, and None leaves that bit clear, meaning the address is not static.
        /// </summary>
        public IPFlags ipFlags;

        /// <summary>
        /// These spare bytes keep the block at its fixed length. This class never sets them, so
        /// they start and stay at zero unless a caller or the driver writes them.
        /// </summary>
        public byte u8Spare2;
        public byte u8Spare3;

        /// <summary>
        /// Default initialization sets every field to zero, including u16StructSize and u8Version,
        /// so a fresh instance carries no size until a caller sets one. The product ID is also set
        /// to zero explicitly here.
        /// </summary>
        public strCamCtrl()
        {
            /* Ensure products are identified as pre-I2C format */
            u16ProductID = 0;
        }

        /// <summary>
        /// Returns an independent copy. Every field is a number, byte or byte-backed enum, so the
        /// shallow MemberwiseClone duplicates all state, and later changes to either instance do
        /// not affect the other.
        /// </summary>
        public strCamCtrl Clone()
        {
            return (strCamCtrl)this.MemberwiseClone();
        }
    }
}
