/*
 * Attribute giving an enum member a width and height, read back by
 * EnumAttributeHelper.GetResolution, which returns Size.Empty for unmarked members.
 */
using System;
using System.Drawing;

namespace Syriren.Core.Attributes
{
	public class Resolution : Attribute
	{
		private Size _resolution = Size.Empty;
		public Size Res
		{
			get
			{
				return this._resolution;
			}
		}
		public Resolution(int width, int height)
		{
			_resolution = new Size(width, height);
		}
		public Resolution(Size resolution)
		{
			_resolution = resolution;
		}
	}
}
