/*
 * Reflection-based readers that find the field an enum value names and return data from one of
 * that field's attributes. Each method gets the field from the value's ToString name and reads the
 * first attribute of the requested kind. When no such attribute is present, it falls back to a
 * default: the member name, null, zero or an empty Size. Overloads taking a ResourceManager first
 * try a localized string keyed by the attribute's resource name. They use the attribute's stored
 * text only when that lookup returns null.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Drawing;

namespace Syriren.Core.Attributes
{
	public static class EnumAttributeHelper
	{
		public static Size GetResolution(this Enum value)
		{
			Type t = value.GetType();
			// Example: a member marked [Resolution(1280, 720)] yields a 1280x720 Size, and a
			// member without the attribute yields Size.Empty.
			FieldInfo fi = t.GetField(value.ToString());
			Resolution[] attributes = (Resolution[])fi.GetCustomAttributes(typeof(Resolution), false);

			if (attributes.Length > 0)
			{
				return attributes[0].Res;
			}
			else
			{
				return Size.Empty;
			}
		}

		public static string GetDescription(this Enum value)
		{
			Type t = value.GetType();
			FieldInfo fi = t.GetField(value.ToString());
			// A value with no declared member of its own, such as an undefined number or a
			// combination of flags, has a ToString of digits or a comma-separated list. GetField
			// then finds nothing, and that text is returned as is.
			if (fi == null)
			{
				return value.ToString();
			}
			Description[] attributes = (Description[])fi.GetCustomAttributes(typeof(Description), false);
			if (attributes.Length > 0)
			{
				return attributes[0].Descrption;
			}
			else
			{
				return value.ToString();
			}
		}
		/// <summary>
		/// Lookup order is the resource string named by ResourceName, then the attribute's stored
		/// description, then the member name.
		/// </summary>
		public static string GetDescription(this Enum value, ResourceManager manager)
		{
			Type t = value.GetType();
			FieldInfo fi = t.GetField(value.ToString());
			if (fi == null)
			{
				return value.ToString();
			}
			Description[] attributes = (Description[])fi.GetCustomAttributes(typeof(Description), false);
			if (attributes.Length > 0)
			{
				// ResourceManager.GetString returns null when no resource of that name exists,
				// which is what lets the attribute's own text serve as the fallback.
				string value2 = manager.GetString(attributes[0].ResourceName);
				if (value2 != null)
				{
					return value2;
				}
				return attributes[0].Descrption;
			}
			else
			{
				return value.ToString();
			}
		}
		public static string GetShortDescription(this Enum value)
		{
			Type t = value.GetType();
			FieldInfo fi = t.GetField(value.ToString());
			ShortDescription[] attributes = (ShortDescription[])fi.GetCustomAttributes(typeof(ShortDescription), false);
			if (attributes.Length > 0)
			{
				return attributes[0].ShortDescrip;
			}
			else
			{
				return value.ToString();
			}
		}

		public static string GetShortDescription(this Enum value, ResourceManager manager)
		{
			Type t = value.GetType();
			FieldInfo fi = t.GetField(value.ToString());
			ShortDescription[] attributes = (ShortDescription[])fi.GetCustomAttributes(typeof(ShortDescription), false);
			if (attributes.Length > 0)
			{
				string resourceVal = manager.GetString(attributes[0].ResourceName);
				if (resourceVal != null)
				{
					return resourceVal;
				}
				return attributes[0].ShortDescrip;
			}
			else
			{
				return value.ToString();
			}
		}

		/// <summary>
		/// Unlike the methods above, this is not an extension method and must be called as
		/// EnumAttributeHelper.GetWebHelpUrl(value). A member without the attribute yields its own
		/// name rather than an address.
		/// </summary>
		public static string GetWebHelpUrl(Enum value)
		{
			Type t = value.GetType();
			FieldInfo fi = t.GetField(value.ToString());
			WebHelpUrl[] attributes = (WebHelpUrl[])fi.GetCustomAttributes(typeof(WebHelpUrl), false);
			if (attributes.Length > 0)
			{
				return attributes[0].GetWebHelpUrl;
			}
			else
			{
				return value.ToString();
			}
		}
		/// <summary>
		/// GetCustomAttributes with the base type also matches EnumStringValueAttribute,
		/// EnumIntValueAttribute and EnumSizeValueAttribute, so fields marked with those yield a
		/// display value too. A null manager skips the resource lookup and returns DisplayValue.
		/// </summary>
		public static string GetEnumDisplayValue(Enum value, ResourceManager manager)
		{
			Type t = value.GetType();
			FieldInfo fi = t.GetField(value.ToString());
			EnumDisplayValueAttribute[] attributes =
				(EnumDisplayValueAttribute[])fi.GetCustomAttributes(typeof(EnumDisplayValueAttribute), false);
			if (attributes.Length > 0)
			{
				string resourceVal = null;
				if(manager != null)
				{
					resourceVal = manager.GetString(attributes[0].DisplayValueResourceName);
					if (resourceVal != null)
					{
						return resourceVal;
					}
				}
				return attributes[0].DisplayValue;
			}
			else
			{
				return value.ToString();
			}
		}
		/// <summary>
		/// Same order as GetEnumDisplayValue, but it reads the description pair, which only the
		/// four-argument attribute constructors fill.
		/// </summary>
		public static string GetEnumDescriptionValue(Enum value, ResourceManager manager)
		{
			Type t = value.GetType();
			FieldInfo fi = t.GetField(value.ToString());
			EnumDisplayValueAttribute[] attributes =
				(EnumDisplayValueAttribute[])fi.GetCustomAttributes(typeof(EnumDisplayValueAttribute), false);
			if (attributes.Length > 0)
			{
				string resourceVal = null;
				if(manager != null)
				{
					resourceVal= manager.GetString(attributes[0].DescriptionResourceName);
					if (resourceVal != null)
					{
						return resourceVal;
					}
				}
				return attributes[0].Description;
			}
			else
			{
				return value.ToString();
			}
		}
		/// <summary>
		/// Returns 0 for a member without EnumIntValueAttribute, which cannot be told apart from an
		/// attribute holding 0.
		/// </summary>
		public static int GetEnumIntValue(Enum value, ResourceManager manager)
		{
			Type t = value.GetType();
			FieldInfo fi = t.GetField(value.ToString());
			EnumIntValueAttribute[] attributes =
				(EnumIntValueAttribute[])fi.GetCustomAttributes(typeof(EnumIntValueAttribute), false);
			if (attributes.Length > 0)
			{
				return attributes[0].Value;
			}
			else
			{
				return 0;
			}
		}
		/// <summary>
		/// Returns null rather than the member name when the attribute is absent, so callers can
		/// detect a missing value.
		/// </summary>
		public static string GetEnumStringValue(Enum value, ResourceManager manager)
		{
			Type t = value.GetType();
			FieldInfo fi = t.GetField(value.ToString());
			EnumStringValueAttribute[] attributes =
				(EnumStringValueAttribute[])fi.GetCustomAttributes(typeof(EnumStringValueAttribute), false);
			if (attributes.Length > 0)
			{
				return attributes[0].Value;
			}
			else
			{
				return null;
			}
		}
		/// <summary>
		/// A missing attribute gives a 0x0 Size, which equals Size.Empty.
		/// </summary>
		public static Size GetEnumSizeValue(Enum value, ResourceManager manager)
		{
			Type t = value.GetType();
			FieldInfo fi = t.GetField(value.ToString());
			EnumSizeValueAttribute[] attributes =
				(EnumSizeValueAttribute[])fi.GetCustomAttributes(typeof(EnumSizeValueAttribute), false);
			if (attributes.Length > 0)
			{
				return attributes[0].Value;
			}
			else
			{
				return new Size(0, 0);
			}
		}
		/// <summary>
		/// Falls back to the member name, so an unmarked member resolves to a stream named after
		/// itself.
		/// </summary>
		public static string GetResourceStreamName(Enum value)
		{
			Type t = value.GetType();
			FieldInfo fi = t.GetField(value.ToString());
			ResourceStreamNameAttribute[] attributes =
				(ResourceStreamNameAttribute[])fi.GetCustomAttributes(typeof(ResourceStreamNameAttribute), false);
			if (attributes.Length > 0)
			{
				return attributes[0].Name;
			}
			else
			{
				return value.ToString();
			}
		}
	}
}
