/*
 * Field attribute naming a resource stream for an enum member; GetResourceStreamName returns this
 * name, or the member's own name when the attribute is absent.
 */
using System;

namespace Syriren.Core.Attributes
{
	[AttributeUsage(AttributeTargets.Field)]
	public class ResourceStreamNameAttribute : Attribute
	{
		private string _name;
		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				this._name = value;
			}
		}
		public ResourceStreamNameAttribute(string name)
		{
			this._name = name;
		}
	}
}
