/*
 * Holds one metadata attribute of a media file as public fields, copied unchanged from the
 * constructor arguments.
 */
using SyriRen.WindowsMedia.Common;
namespace SyriRen.WindowsMedia.MetaData
{
	public class WMFSDKAttribute
	{
        public ushort streamNumber;
        public string attributeName;
        public WMT_ATTR_DATATYPE attributeType;
        public ushort languageIndex;
        /// <summary>
        /// The array is kept by reference, so any later change the caller makes to that array shows
        /// through this field.
        /// </summary>
        public byte[] attributeValue;
        public ushort attributeIndex;

        public WMFSDKAttribute(ushort StreamNumber, string AttributeName, WMT_ATTR_DATATYPE AttributeType,
                               ushort LanguageIndex, byte[] AttributeValue, ushort AttributeIndex)
        {
            streamNumber = StreamNumber;
            attributeName = AttributeName;
            attributeType = AttributeType;
            languageIndex = LanguageIndex;
            attributeValue = AttributeValue;
            attributeIndex = AttributeIndex;
        }
	}
}
