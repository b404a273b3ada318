/*
 * Attribute holding a resource name and a fallback short text for an enum member.
 * GetShortDescription returns the localized string when found, else the stored text, else the
 * member name.
 */
using System;

namespace Syriren.Core.Attributes
{
	public class ShortDescription : Attribute
	{
		private string _shortDescription;
		private string _resourceName;
		public string ResourceName
		{
			get
			{
				return this._resourceName;
			}
		}
		public string ShortDescrip
		{
			get
			{
				return this._shortDescription;
			}
		}
		public ShortDescription(string resourcename, string shortdescription)
		{
			this._shortDescription = shortdescription;
			this._resourceName = resourcename;
		}
	}
}
