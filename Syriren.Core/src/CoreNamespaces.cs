/*
 * Holds a namespace URN string constant for use by other code.
 */
using Syriren.Core.Attributes;
using System.Resources;
using System.Xml.Serialization;

namespace Syriren.Core
{
	public class CoreNamespaces
	{
		public const string RemoteViewing = "urn:syriren-com:core:remoteviewing";
	}
}
