/*
 * Field-level attributes for enum members that carry a display text and an optional description,
 * each stored as a resource name plus a fallback string. The base EnumDisplayValueAttribute holds
 * these text pairs. Its string, int and Size subclasses add a typed Value and forward the text
 * arguments to the matching base constructor. EnumAttributeHelper reads the attributes by
 * reflection and resolves text through a ResourceManager when one is given.
 */
using System;
using System.CodeDom.Compiler;
using System.Drawing;
using System.Xml.Serialization;
using System.Resources;
using System.ComponentModel;

namespace Syriren.Core.Attributes
{
	/// <summary>
	/// AttributeUsage limits these attributes to fields, which is how enum members appear to
	/// reflection.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class EnumDisplayValueAttribute : Attribute
	{
		/// <summary>
		/// This is the key passed to ResourceManager.GetString; DisplayValue is returned instead
		/// when that lookup finds nothing or no manager is given.
		/// </summary>
		private string _displayValueResourceName;
		public string DisplayValueResourceName
		{
			get
			{
				return this._displayValueResourceName;
			}
			set
			{
				this._displayValueResourceName = value;
			}
		}
		private string _displayValue;
		public string DisplayValue
		{
			get
			{
				return this._displayValue;
			}
			set
			{
				this._displayValue = value;
			}
		}
		private string _descriptionResourceName;
		public string DescriptionResourceName
		{
			get
			{
				return this._descriptionResourceName;
			}
			set
			{
				this._descriptionResourceName = value;
			}
		}
		private string _description;
		public string Description
		{
			get
			{
				return this._description;
			}
			set
			{
				this._description = value;
			}
		}
		/// <summary>
		/// Leaves the description pair null; use the four-argument form when
		/// GetEnumDescriptionValue must find text.
		/// </summary>
		public EnumDisplayValueAttribute(string displayValueResourceName, string displayValueFallback)
		{
			this._displayValueResourceName = displayValueResourceName;
			this._displayValue = displayValueFallback;
		}
		public EnumDisplayValueAttribute(string displayValueResourceName, string displayValueFallback, string descriptionResourceName, string descriptionFallback)
		{
			this._displayValueResourceName = displayValueResourceName;
			this._displayValue = displayValueFallback;
			this._descriptionResourceName = descriptionResourceName;
			this._description = descriptionFallback;
		}
	}
	/// <summary>
	/// Because it derives from EnumDisplayValueAttribute, a field marked with it also answers the
	/// display and description lookups.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class EnumStringValueAttribute : EnumDisplayValueAttribute
	{
		private string _value;
		public string Value
		{
			get
			{
				return this._value;
			}
			set
			{
				this._value = value;
			}
		}
		public EnumStringValueAttribute(string value, string displayValueResourceName, string displayValueFallback)
			: base(displayValueResourceName, displayValueFallback)
		{
			this._value = value;
		}
		public EnumStringValueAttribute(string value, string displayValueResourceName, string displayValueFallback, string descriptionResourceName, string descriptionFallback)
			: base(displayValueResourceName, displayValueFallback, descriptionResourceName, descriptionFallback)
		{
			this._value = value;
		}
	}
	/// <summary>
	/// This integer payload is read by GetEnumIntValue and is independent of the enum member's own
	/// numeric value.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class EnumIntValueAttribute : EnumDisplayValueAttribute
	{
		private int _value;
		public int Value
		{
			get
			{
				return this._value;
			}
			set
			{
				this._value = value;
			}
		}
		public EnumIntValueAttribute(int value, string displayValueResourceName, string displayValueFallback)
			: base(displayValueResourceName, displayValueFallback)
		{
			this._value = value;
		}
		public EnumIntValueAttribute(int value, string displayValueResourceName, string displayValueFallback, string descriptionResourceName, string descriptionFallback)
			: base(displayValueResourceName, displayValueFallback, descriptionResourceName, descriptionFallback)
		{
			this._value = value;
		}
	}
	/// <summary>
	/// The Size payload is read by GetEnumSizeValue, which returns 0x0 for unmarked members.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class EnumSizeValueAttribute : EnumDisplayValueAttribute
	{
		private Size _value;
		public Size Value
		{
			get
			{
				return this._value;
			}
			set
			{
				this._value = value;
			}
		}
		public EnumSizeValueAttribute(Size value, string displayValueResourceName, string displayValueFallback)
			: base(displayValueResourceName, displayValueFallback)
		{
			this._value = value;
		}
		public EnumSizeValueAttribute(Size value, string displayValueResourceName, string displayValueFallback, string descriptionResourceName, string descriptionFallback)
			: base(displayValueResourceName, displayValueFallback, descriptionResourceName, descriptionFallback)
		{
			this._value = value;
		}
	}
}
