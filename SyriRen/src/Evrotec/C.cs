/*
 * Holds the program-wide values that other code reads through the type C: camera limits and
 * network values, segment catalogue names, registry locations, unit factors, disk, file and e-mail
 * limits, and colours. Most derived values are static fields, not constants, and each is built
 * from fields declared above it. None of them is read-only, so an assignment anywhere changes the
 * value for every reader.
 */
using System;
using System.Drawing;

namespace SyriRen.Evrotec
{
	/// <summary>
	/// Summary description for CommonRots.
	/// </summary>
	public class C
	{
        #region General Public Camera Constants
        public const Int32 MotionSensitivityMin = 0;

        // Note: Recently, the MaxMotionSensitivity was lowered on the camera.
        // If, for some reason, we need to change it now, the new range will need
        // to be reflected here.
        public const Int32 MotionSensitivityMax = 100;

        public const Int32 MinAlertMotionMinInSeconds = 0;
        public const Int32 MinAlertMotionMaxInSeconds = 99;

        // Units moved to resource file, see Application.Strings.restext
        public const string MinAlertMotionUnits = "seconds";
        public const string MinAlertMotionUnitsShort = "s.";

        /// <summary>
        /// The maximum alert frequency range is kept in both minutes and seconds. The seconds
        /// maximum is the minutes maximum times 60, so 99 minutes gives 5940 seconds, and the two
        /// must change together.
        /// </summary>
        public const Int32 MaxAlertFrequencyMinInMinutes = 0;
        public const Int32 MaxAlertFrequencyMinInSeconds = 0;

        public const Int32 MaxAlertFrequencyMaxInMinutes = 99;
        public const Int32 MaxAlertFrequencyMaxInSeconds = 99 * 60;

        // Units moved to resource file, see Application.Strings.restext
        public const string MaxAlertFrequencyUnits = "minutes";
        public const string MaxAlertFrequencyUnitsShort = "m.";

        /// <summary>
        /// Network values for the cameras: a dotted subnet mask and the first three colon-separated
        /// octets of a MAC address.
        /// </summary>
        public const string strSyriRenSubnetMask = "255.255.0.0";
        public const string strSyriRenMacPrefix = "00:12:AB";
        public const string strDefaultPassword = "<default-password>";
        public const UInt32 u32CameraDataPort = 22211;
        public const sbyte k_GraphStats_History_Num_Entries = 10;
        #endregion General Public Camera Constants




		// Minimum screen resolution at which to run the app. Below this the UI
		// elements will not fit properly
		public const Int32 s32MinimumResolutionWidth = 1024;
		public const Int32 s32MinimumResolutionHeight = 720;


		// Number of consecutive overloads before fault state is declared
		public const Byte s8RecentOverloadEventsToDeclareOverload = 5;

		/// <summary>
		/// XML index filename; once a heartbeat from a camera connecting with XMPP is received and verified
		/// by Evrotec, the XML catalogue at the Evrotec root will be named after the camera's MAC address with
		/// this string appended.
		/// </summary>
		public const string NewXmlIndexFileName = "VideoSegments.xml";

		/// <summary>
		/// For cameras that connect without XMPP, Evrotec still uses version 1 catalogue files to index the video
		/// files; those catalog files are located in the root and named after the camera's MAC address with this
		/// extension appended.
		/// </summary>
		public const string OldXmlIndexFileName = "Segments.xml";
		public const string OldTmpXmlIndexFileName = "TmpSegments.xml";
		public const string OldTxtIndexFileName = "SegmentList.txt";
		public const string OldTmpTxtIndexFileName = "TmpSegmentList.txt";  // DEPRECATED! No longer created or used so we can delete
																			// it from the root and start using the other Tmp file

		// Segment catalogue (XML)
		public const string VideoSegmentNamespace = "urn:syriren-com:evrotec:video:segment-index";
		/// <summary>
		/// Element and attribute local names of the segment catalogue, which belong with
		/// VideoSegmentNamespace above.
		/// </summary>
		public const string VideoSegmentsRootLocalName = "VideoSegments";
		public const string VideoSegmentLocalName = "Segment";
		public const string AttrFlags = "flags";
		public const string AttrNumber = "number";
		public const string AttrStart = "start";
		public const string AttrDuration = "duration";
		public const string AttrSize = "size";
		public const string AttrAmountOfMotion = "amountOfMotion";
		public const string AttrIndex = "index";
		public const string AttrIndexPrev = "previous";
		public const string AttrIndexNext = "next";
		public const string AttrLabel = "label";
		public const string AttrVersion = "version";
		public const string AttrMacAddress = "macAddress";
		public const string AttrIndexOldest = "indexOldest";
		public const string AttrIndexNewest = "indexNewest";
		public const string AttrIndexLast = "indexLast";
		public const string AttrReusableBytes = "reusableBytes";
		public const string AttrUnprotectedBytes = "unprotectedBytes";
		public const string AttrProtectedBytes = "protectedBytes";
		public const string AttrNeedsRebuild = "needsRebuild";
		public const string AttrNumSegments = "numSegments";
		public const string AttrSegmentCount = "segmentCount";
		
		/// <summary>
		/// File-name pattern for video files: F_ followed by six ? wildcards and the .wmv
		/// extension.
		/// </summary>
		public const string strFileSearchPattern = "F_??????.wmv";

		/// <summary>
		/// The doubled backslashes in these normal strings give single separators, the same result
		/// as the verbatim string used for the Run key path below.
		/// </summary>
		public const string strRegistryApplicationLocalMachineKeyPath = "SOFTWARE\\SyriRen\\Command Center";
		public const string strRegistryOldApplicationLocalMachineKeyPath = "SOFTWARE\\SyriRen\\SelneVik";

		public const string strRegistrySiteGuidValueName = "Site GUID";

		public const string strRegistryOldInstanceGuidValueName = "InstanceGuid";

		public const string RegistryKeyPathRunAtLogin = @"Software\Microsoft\Windows\CurrentVersion\Run";
		public const string RegistryValueNameRunAtLogin = "SyriRen Command Center";




        // Resolutions
        public static Size Res_VGA_640_480 = new Size(640, 480);
        /// <summary>
        /// Frame sizes in pixels, width first, then height.
        /// </summary>
        public static Size Res_CIF_352_288 = new Size(352, 288);
        public static Size Res_QVGA_320_240 = new Size(320, 240);
        public static Size Res_QCIF_176_144 = new Size(176, 144);
        public static Size Res_QSIF_160_120 = new Size(160, 120);

		/// <summary>
		/// Upper limit on camera numbers; SetSpinMax in the change-number form rejects any maximum
		/// above this value.
		/// </summary>
		public static SByte s8MaxSyriRenCams = 6;

        public static SByte s8MaxLenCameraName = 24;
        public static double dRecordTimeAfterMotion_MSec = 5000;
        public static SByte s8IdleDisplayKillTime = 10;

        /// <summary>
        /// Counts of 100-nanosecond ticks, the unit of DateTime ticks and Windows file times. One
        /// second is 10,000 × 1,000 = 10,000,000 ticks and one minute is 600,000,000. Static fields
        /// are set in the order written, so moving a field above the one it uses would leave it at
        /// zero.
        /// </summary>
        public static Int64 s64_100NS_Per_Millisecond = 10000;
        public static Int64 s64_100NS_Per_Second = s64_100NS_Per_Millisecond * 1000;
        public static Int64 s64_100NS_Per_10Sec = s64_100NS_Per_Second * 10;
        public static Int64 s64_100NS_Per_Minute = s64_100NS_Per_Second * 60;
        public static Int64 s64_100NS_Per_10Min = s64_100NS_Per_Minute * 10;
        public static Int64 s64_100NS_Per_Hour = s64_100NS_Per_Minute * 60;
        public static Int64 s64_100NS_Per_Day = s64_100NS_Per_Hour * 24;
        public static Int64 s64_100NS_Per_Year = s64_100NS_Per_Day * 365;

        /// <summary>
        /// The same millisecond chain held as Int64; one hour is 1,000 × 60 × 60 = 3,600,000 ms.
        /// </summary>
        public static Int64 s64_1MS_Per_Second = 1000;
        public static Int64 s64_1MS_Per_10Sec = s64_1MS_Per_Second * 10;
        public static Int64 s64_1MS_Per_Minute = s64_1MS_Per_Second * 60;
        public static Int64 s64_1MS_Per_10Min = s64_1MS_Per_Minute * 10;
        public static Int64 s64_1MS_Per_Hour = s64_1MS_Per_Minute * 60;
        public static Int64 s64_1MS_Per_Day = s64_1MS_Per_Hour * 24;
        public static Int64 s64_1MS_Per_Year = s64_1MS_Per_Day * 365;

        /// <summary>
        /// Int32 copies of the millisecond chain; one day is 1,000 × 60 × 60 × 24 = 86,400,000 ms. A year
        /// (31,536,000,000 ms) is past Int32, so s32_1MS_Per_Year is an Int64.
        /// </summary>
        public static Int32 s32_1MS_Per_Second = 1000;
        public static Int32 s32_1MS_Per_10Sec = s32_1MS_Per_Second * 10;
        public static Int32 s32_1MS_Per_Minute = s32_1MS_Per_Second * 60;
        public static Int32 s32_1MS_Per_10Min = s32_1MS_Per_Minute * 10;
        public static Int32 s32_1MS_Per_Hour = s32_1MS_Per_Minute * 60;
        public static Int32 s32_1MS_Per_Day = s32_1MS_Per_Hour * 24;
        public static Int64 s32_1MS_Per_Year = (Int64)s32_1MS_Per_Day * 365;
        public const Int32 s32NumHoursInDay = 24;
        public const Int32 s32NumMinutesInHour = 60;
        /// <summary>
        /// WaitHandle.WaitAny's result when the first handle in the list was signalled.
        /// </summary>
        public const Int32 s32_WaitObject_0 = 0;

        /// <summary>
        /// Binary size units, each 1024 times the one before, so one gigabyte here is 1,073,741,824
        /// bytes.
        /// </summary>
        public static Int64 s64OneKB = (Int64)1024;
        public static Int64 s64OneMB = s64OneKB * (Int64)1024;
        public static Int64 s64OneGB = s64OneMB * (Int64)1024;
        public static Int64 s64OneTB = s64OneGB * (Int64)1024;

        /// <summary>
        /// Quota bounds in bytes: the maximum is 1000 of the binary gigabytes above and the
        /// starting quota is 5 of them.
        /// </summary>
        public static Int64 s64MaxDiskQuota_Bytes = (Int64)1000 * s64OneGB;
        public static Int64 s64InitialDiskQuota_Bytes = (Int64)5 * s64OneGB;

        // Event Log Settings
        public static Int64 s64MaxFileLength_EventLog = (Int64)10 * s64OneMB;	// 10MB

        /// <summary>
        /// The 64-bit megabyte is cast to Int32 first, giving 10 × 1,048,576 = 10,485,760 bytes.
        /// The pitch size below is three times this, 31,457,280, multiplied in Int32 before it is
        /// widened.
        /// </summary>
        public static Int32 s32MaxVideoFileSize_Bytes = 10 * (Int32)s64OneMB;
        public static Int32 s32MinTimeBetweenFiles_Msec = 10 * s32_1MS_Per_Second;    // 10 Sec
        /// <summary>
        /// Thirty minutes in ticks is 18,000,000,000, which is beyond the Int32 range.
        /// </summary>
        public static Int64 s64PitchFilesLongerThanThis_100NS = s64_100NS_Per_Minute * 30;
        public static Int64 s64PitchFilesBiggerThanThis_Bytes = 3 * s32MaxVideoFileSize_Bytes;
        public static Int32 s32QuickAccessLookupTableCapacity_Bins = 26352;

        /// <summary>
        /// Free-space and quota floors are multiples of the binary megabyte. The default share of
        /// free space is stored as a fraction, 0.2 for 20 percent.
        /// </summary>
        public static Int64 s64FreeSpaceLowerLimit = 200 * s64OneMB;
        public static float fDiskSpace_Default_PctOfFree = (float)0.2; // 20% of full capacity
        public static Int64 s64DiskSpace_MinRecommended = 500 * s64OneMB;
        public static Int64 s64DiskQuota_MinAllowed = 100 * s64OneMB;

        public static Int32 s32RepairableChainErrorThreshold = 100;
        /// <summary>
        /// ToFileTime treats the date as local time and returns UTC file-time ticks, so the stored
        /// number depends on the machine's time zone.
        /// </summary>
        public static Int64 s64EarliestLegalFileTime = new System.DateTime(2004, 01, 01).ToFileTime();	// Jan. 1, 2004 (File format wasn't finalized in 2003)
        public static Int32 s32MaxFilesPerCamera = 1000 * 1000;
        public static SByte s8NumLayouts = 3;
        public static SByte s8MaxMotDetZones = 16;
        public static Int32 s32MinMotDetWidth = 10;
        public static Int32 s32MinMotDetHeight = 10;
        public static Int32 s32MinValidWmvFileSize = 2466;
		public static Int32 s32WatchdogTimer_Timeout_Sec = 300;
		public static Int32 s32FirmwareUpdateCheckPromptTimer_Timeout_Sec = 10;
		public static DateTime dtDefaultAppRestartTime = new DateTime(2005, 01, 01, 03, 10, 00);
		public static Int32 s32WebUpdateInterval_Hours = 4;
		public static Int32 s32SegmentFileAutoSaveInterval_Mins = 10;
		public static Int32 s32SegmentFileAutoSaveChangeDelta = 20;

        // Session Constants
        public static Int16 s16PwdLen_Min = 6;
        public static Int16 s16PwdLen_Max = 10;
        public static Int64 s64MinLegalDate = new System.DateTime(2004, 01, 01).ToFileTime();
        /// <summary>
        /// This is evaluated once, when the class's static fields are first set up. The upper legal
        /// date is therefore fourteen months after that moment and does not move while the program
        /// keeps running.
        /// </summary>
        public static Int64 s64MaxLegalDate = System.DateTime.Now.AddMonths(14).ToFileTime();

        #region Colours

        // Corporate Colours
        public static Color Color_CorporateBlue = Color.FromArgb(131, 206, 226);
        /// <summary>
        /// FromArgb with three arguments takes red, green and blue values from 0 to 255 and makes a
        /// fully opaque colour.
        /// </summary>
        public static Color Color_CorporateGreen = Color.FromArgb(183, 211, 011);
        public static Color Color_CorporateLightGreen = Color.FromArgb(202, 232, 046);
        public static Color Color_CorporateDarkGreen = Color.FromArgb(149, 161, 004);
        public static Color Color_CorporateGray = Color.FromArgb(195, 186, 170);
        public static Color Color_CorporateLightGray = Color.FromArgb(214, 207, 198);
        public static Color Color_CorporateDarkGray = Color.FromArgb(144, 135, 116);
        public static Color Color_CorporateOrange = Color.FromArgb(255, 166, 22);
        public static Color Color_CalbeliaTeal = Color.FromArgb(0, 146, 112);
        #endregion Colours

        // E-mail Constants
        public static Int64 s64_Email_ClipStartTime_100NSec = 0;
        /// <summary>
        /// The longest e-mail clip is 10 × 10,000,000 = 100,000,000 ticks, or ten seconds. The
        /// largest is 2 × 1,048,576 = 2,097,152 bytes.
        /// </summary>
        public static Int64 s64_Email_MaxClipDuration_100NSec = 10 * s64_100NS_Per_Second;
        public static Int64 s64_Email_MaxClipSize_Bytes = 2 * s64OneMB;
        public static Int32 s32_Email_MaxPendingSendCalls = 8;

        /// <summary>
        /// Thirty seconds in ticks: 300,000,000.
        /// </summary>
        public static Int64 s64OverloadAgingInterval = s64_100NS_Per_Second * (Int64)30;

        /// <summary>
        /// Version label and tag for the segments data file, kept apart from VideoSegmentVersion,
        /// the System.Version of the XML catalogue.
        /// </summary>
        public static string strSegmentsFileVersion = "V2.2";
        public static string strSegmentFileTag = "EvrotecVideoSegmentsDataFile";

		// Version for video segment index XML catalogue
		public static System.Version VideoSegmentVersion = new System.Version(2, 0);

		/// <summary>
		/// The private constructor stops instances from being made outside the class.
		/// </summary>
		private C()
		{
		}
	}//C
}//namespace
