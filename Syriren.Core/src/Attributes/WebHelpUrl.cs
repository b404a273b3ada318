/*
 * Attribute storing a single string per enum member, returned by
 * EnumAttributeHelper.GetWebHelpUrl.
 */
using System;

namespace Syriren.Core.Attributes
{
	public class WebHelpUrl : Attribute
	{
		private string webhelpurl;
		public string GetWebHelpUrl
		{
			get
			{
				return this.webhelpurl;
			}
		}
		public WebHelpUrl(string webhelpurl)
		{
			this.webhelpurl = webhelpurl;
		}
	}
}
