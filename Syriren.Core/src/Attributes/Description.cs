/*
 * Attribute pairing a resource name with a fallback description text; the
 * EnumAttributeHelper.GetDescription overloads read it and prefer the resource string when a
 * manager supplies one.
 */
using System;

namespace Syriren.Core.Attributes
{
	public class Description : Attribute
	{
		private string _descrption;
		private string _resourceName;
		public string Descrption
		{
			get
			{
				return this._descrption;
			}
		}
		public string ResourceName
		{
			get
			{
				return this._resourceName;
			}
		}
		public Description(string resourceName, string description)
		{
			this._descrption = description;
			this._resourceName = resourceName;
		}
	}
}
