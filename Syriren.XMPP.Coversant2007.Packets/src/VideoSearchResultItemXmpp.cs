/*
 * Converts a single video search result item to and from an XML element that stores every value as
 * an attribute. The writer emits an attribute only for properties that are not null, naming each
 * one after a `FieldName` member. The reader looks up the same attribute names and assigns only
 * non-empty values. It creates the item through the collection's `AddNew`, keyed by the id, before
 * reading the remaining attributes. The encodings are chosen so the reader accepts what the writer
 * produces: `XmlConvert` formats for dates, durations and floats, "1"/"0" for flags, and base64
 * for the thumbnail. `Title` is stored under the `FieldName.Description` name in both directions.
 */
using System;
using System.Xml;
using Coversant.SoapBox.Base;
using Syriren.Core.Types;
using Syriren.Core.Types.VideoSearch;

namespace Syriren.XMPP.Coversant2007.Packets.RemoteViewing
{
    /// <summary>
    /// Represents a result item.
    /// </summary>
    public class VideoSearchResultItemXmpp
    {
        /// <summary>
        /// Adds the specified result item to the specified parent element.
        /// </summary>
        /// <param name="parentElement">Element the item element is appended to.</param>
        /// <param name="item">Result item to write.</param>
        /// <param name="itemElementLocalName">Local name of the item element.</param>
        public static void GetProperties(XmlElement parentElement, VideoSearchResultItem item, string itemElementLocalName)
        {
            // The element is created in the video search namespace with the caller's local name;
            // the query packet passes "item".
            XmlElement itemElement = parentElement.OwnerDocument.CreateElement(
                itemElementLocalName,
                "urn:syriren-com:xmpp:iq:video:search");

            if (item.Id != null)
            {
                // Attribute names are `FieldName` member names produced by `ToString`, and
                // `SetProperties` reads them back with the same calls.
                itemElement.SetAttribute(FieldName.Id.ToString(), item.Id);
            }
            if (item.Mac != null)
            {
                itemElement.SetAttribute(FieldName.Mac.ToString(), item.Mac.ToString());
            }
            if (item.CameraName != null)
            {
                    itemElement.SetAttribute(
                    FieldName.Camera.ToString(),
                    item.CameraName);
            }

            if (item.StartTime != null)
            {
                // `RoundtripKind` keeps the `DateTimeKind`: a UTC time ends in "Z", a local time
                // carries its offset, and an unspecified time carries neither; the reader parses
                // with the same mode.
                string startTime =
                    XmlConvert.ToString(item.StartTime.Value, XmlDateTimeSerializationMode.RoundtripKind);

                itemElement.SetAttribute(
                    FieldName.StartTime.ToString(),
                    startTime);
            }

            if (item.Duration != null)
            {
                // A `TimeSpan` is written as an xs:duration; for example, 90 seconds becomes
                // "PT1M30S".
                string duration =
                    XmlConvert.ToString(item.Duration.Value);

                itemElement.SetAttribute(
                    FieldName.Duration.ToString(),
                    duration);
            }

            if (item.AmountOfMotion != null)
            {
                // `AmountOfMotion` is also a `TimeSpan` and uses the same duration format as
                // `Duration`.
                string amountOfMotion =
                    XmlConvert.ToString(item.AmountOfMotion.Value);

                itemElement.SetAttribute(
                    FieldName.AmountOfMotion.ToString(),
                    amountOfMotion);
            }

            if (item.AmountOfMotionRatio != null)
            {
                itemElement.SetAttribute(
                    FieldName.AmountOfMotionRatio.ToString(),
                    XmlConvert.ToString(item.AmountOfMotionRatio.Value));
            }

            if (item.FileSize != null)
            {
                // Written with plain `ToString` and read back with `long.Parse`.
                itemElement.SetAttribute(
                    FieldName.FileSize.ToString(),
                    item.FileSize.ToString());
            }

            if (item.BytesPerSecond != null)
            {
                itemElement.SetAttribute(
                    FieldName.BytesPerSecond.ToString(),
                    XmlConvert.ToString(item.BytesPerSecond.Value));
            }

            if (item.Protected != null)
            {
                // Flags are written as "1" or "0", both of which `XmlConvert.ToBoolean` accepts on
                // reading.
                itemElement.SetAttribute(
                    FieldName.Protected.ToString(),
                    item.Protected.Value ? "1" : "0");
            }

            if (item.TriggeredAlert != null)
            {
                itemElement.SetAttribute(
                    FieldName.TriggeredAlert.ToString(),
                    item.TriggeredAlert.Value ? "1" : "0");
            }

            if (item.Title != null)
            {
                // `Title` goes into the attribute named by `FieldName.Description`, and
                // `SetProperties` reads it from there.
                itemElement.SetAttribute(
                    FieldName.Description.ToString(),
                    item.Title);
            }

            if (item.Thumbnail != null)
            {
                // The thumbnail bytes are base64-encoded so they fit in an attribute value.
                itemElement.SetAttribute(
                    FieldName.Thumbnail.ToString(),
                    Convert.ToBase64String(item.Thumbnail));
            }
            

            parentElement.AppendChild(itemElement);
        }

        /// <summary>
        /// Sets the result item found in the passed-in XmlElement to the specified collection.
        /// </summary>
        /// <param name="resultItems">Collection the item is added to.</param>
        /// <param name="itemElement">Element that holds the item.</param>
        public static void SetProperties(VideoSearchResultItemCollection resultItems, XmlElement itemElement)
        {
          
            // A missing `Id` attribute yields an empty string, which is passed to `AddNew`
            // unchanged.
            string id = itemElement.GetAttribute(FieldName.Id.ToString());

            // The item is added to the collection before its other attributes are parsed, so if a
            // later parse throws, a partly filled item remains in the collection.
            VideoSearchResultItem item = resultItems.AddNew(id);

            string mac = itemElement.GetAttribute(FieldName.Mac.ToString());

            if (!string.IsNullOrEmpty(mac))
            {
                item.Mac = new MacAddress(mac);
            }
            string cameraName = itemElement.GetAttribute(FieldName.Camera.ToString());

            if (!string.IsNullOrEmpty(cameraName))
            {
                item.CameraName = cameraName;
            }

            string startTimeAttribValue = itemElement.GetAttribute(FieldName.StartTime.ToString());
            
            if (!string.IsNullOrEmpty(startTimeAttribValue))
            {
                // Parsed in the same round-trip mode that `GetProperties` uses, so the
                // `DateTimeKind` is restored.
                item.StartTime = XmlConvert.ToDateTime(startTimeAttribValue, XmlDateTimeSerializationMode.RoundtripKind);
            }

            string durationAttribValue = itemElement.GetAttribute(FieldName.Duration.ToString());
            
            if (!string.IsNullOrEmpty(durationAttribValue))
            {
                // The xs:duration form ("PT1M30S") is tried first; on any exception,
                // `TimeSpan.Parse` is tried instead, which reads forms such as "00:01:30". If that
                // also fails, its exception propagates.
                try
                {
                    item.Duration = XmlConvert.ToTimeSpan(durationAttribValue);
                }
                catch (Exception)
                {
                    item.Duration = TimeSpan.Parse(durationAttribValue);
                }
            }


            string amountOfMotionAttribValue = itemElement.GetAttribute(FieldName.AmountOfMotion.ToString());
        
            if (!string.IsNullOrEmpty(amountOfMotionAttribValue))
            {
                try
                {
                    // Uses the same two-step duration parsing as `Duration`.
                    item.AmountOfMotion = XmlConvert.ToTimeSpan(amountOfMotionAttribValue);
                }
                catch (Exception)
                {
                    item.AmountOfMotion = TimeSpan.Parse(amountOfMotionAttribValue);
                }
            }

            string amountOfMotionRatioAttribValue = itemElement.GetAttribute(FieldName.AmountOfMotionRatio.ToString());

            if (!string.IsNullOrEmpty(amountOfMotionRatioAttribValue))
            {
                // `XmlConvert.ToSingle` uses the invariant XML number format and also accepts
                // "INF", "-INF" and "NaN".
                item.AmountOfMotionRatio = XmlConvert.ToSingle(amountOfMotionRatioAttribValue);
            }
            
            string fileSizeAttribValue = itemElement.GetAttribute(FieldName.FileSize.ToString());
            
            if (!string.IsNullOrEmpty(fileSizeAttribValue))
            {
                item.FileSize = long.Parse(fileSizeAttribValue);
            }
            string bytesPerSecondAttribValue = itemElement.GetAttribute(FieldName.BytesPerSecond.ToString());

            if (!string.IsNullOrEmpty(bytesPerSecondAttribValue))
            {
                item.BytesPerSecond = XmlConvert.ToSingle(bytesPerSecondAttribValue);
            }

            string protectedAttribValue = itemElement.GetAttribute(FieldName.Protected.ToString());
           
            if (!string.IsNullOrEmpty(protectedAttribValue))
            {
                // Reads the "1"/"0" written by `GetProperties`, and also accepts "true"/"false".
                item.Protected = XmlConvert.ToBoolean(protectedAttribValue);
            }

            string triggeredAlertAttribValue = itemElement.GetAttribute(FieldName.TriggeredAlert.ToString());
           
            if (!string.IsNullOrEmpty(triggeredAlertAttribValue))
            {
                item.TriggeredAlert = XmlConvert.ToBoolean(triggeredAlertAttribValue);
            }

            // Read from the `Description` attribute name, mirroring the writer.
            string titleAttribValue = itemElement.GetAttribute(FieldName.Description.ToString());
          
            if (!string.IsNullOrEmpty(titleAttribValue))
            {
                item.Title = titleAttribValue;
            }

            string thumbnailAttribValue = itemElement.GetAttribute(FieldName.Thumbnail.ToString());

            if (!string.IsNullOrEmpty(thumbnailAttribValue))
            {
                // Throws `FormatException` if the attribute is not valid base64.
                item.Thumbnail = Convert.FromBase64String(thumbnailAttribValue);
            }
        }
    }
}
