/*
 * Looks up a router by manufacturer and model in an XML configuration that is held in one static
 * XmlConfigurationFile. It reports whether the router is supported or recommended, which UPnP
 * library it prefers, and which help id applies. Initialize must run once before any lookup; until
 * then every lookup gives null or false. The out-parameter overloads all go through the overload
 * that returns a UPnPRouterInfo, which builds a namespace-qualified XPath query with escaped
 * literals. When the configuration reports a new revision, NewXmlFileDownloaded is raised
 * asynchronously to subscribers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using SyriRen.Evrotec.RemoteServices.UPnP;
using SyriRen.Evrotec.Utilities;

namespace SyriRen.Evrotec.RemoteViewing
{
	#region UPnPRouterInfoManager
	public class UPnPRouterInfoManager
	{
		#region Event ---------------------------------
		public static event EventHandler NewXmlFileDownloaded;
		#endregion

		#region Constants -----------------------------
		private const string _xmlFileResourceName = "SyriRen.Evrotec.Configuration.UPnPRouters.xml";
		private const string _xmlFileRemoteUrl = @"http://config.example/configs/UPnPRouters.xml";
		private const string _xmlFileLocalName = "UPnPRouters.xml";

		private const string _selectionNamespacePrefix = "r";
		private const string _selectionNamespaceUri = "urn:syriren-com:configuration:upnp-routers";
		#endregion ---- Constants

		#region Class variables -----------------------
		private static XmlConfigurationFile m_routersConfig;
		#endregion

		#region Initialize/Uninitialize methods -------
		public static void Initialize()
		{
			// The non-null field is the only guard, so a second call throws.
			if (m_routersConfig != null)
			{
				throw new InvalidOperationException("UPnPRouterInfoManager.Initialize should only be called once.");
			}
			// Binds the prefix used in FindRouterInfo's XPath to the configuration's namespace, so
			// Routers and Router elements match only in that namespace.
			Dictionary<string, string> namespaceDictionary = new Dictionary<string, string>();
			namespaceDictionary.Add(_selectionNamespacePrefix, _selectionNamespaceUri);

			string localPath = System.IO.Path.Combine(G.GetSettingsPerApplicationFolder(), _xmlFileLocalName);
			m_routersConfig = new XmlConfigurationFile(namespaceDictionary, _xmlFileResourceName, localPath, _xmlFileRemoteUrl);
			// The handler is attached before Load, so any revision event raised while loading
			// already reaches it.
			m_routersConfig.NewRevisionDownloaded += m_routersConfig_NewRevisionDownloaded;

			m_routersConfig.Load();
		}

		public static void Uninitialize()
		{
			if (m_routersConfig != null)
			{
				m_routersConfig.NewRevisionDownloaded -= m_routersConfig_NewRevisionDownloaded;
				m_routersConfig.Dispose();
			}
		}
		#endregion ------ Initialize/Uninitialize methods

		#region Methods -------------------------------
		public static bool FindRouterInfo(string manufacturer, string model,
			out UPnPRouterInfo.UPnPRouterLibrary preferredLibrary,
			out bool supported, out bool recommended)
		{
			CMainForm.HelpIds helpId;
			return FindRouterInfo(manufacturer, model, out preferredLibrary, out supported, out recommended, out helpId);
		}

		public static bool FindRouterInfo(string manufacturer, string model,
			out bool supported, out bool recommended, out CMainForm.HelpIds helpId)
		{
			UPnPRouterInfo.UPnPRouterLibrary preferredLibrary;
			return FindRouterInfo(manufacturer, model, out preferredLibrary, out supported, out recommended, out helpId);
		}

		public static bool FindRouterInfo(string manufacturer, string model,
			out UPnPRouterInfo.UPnPRouterLibrary preferredLibrary,
			out bool supported, out bool recommended, out CMainForm.HelpIds helpId)
		{
			// Every out value gets its default first, so an unknown router or an uninitialized
			// manager gives false, library default, not supported, not recommended and
			// HID_Undefined.
			preferredLibrary = default(UPnPRouterInfo.UPnPRouterLibrary);
			supported = false;
			recommended = false;
			helpId = CMainForm.HelpIds.HID_Undefined;

			UPnPRouterInfo info = FindRouterInfo(manufacturer, model);
			if (info != null)
			{
				preferredLibrary = info.PreferredLibrary;
				supported = info.Supported;
				recommended = info.Recommended;
				try
				{
					// The parse is case-sensitive, and an empty or unknown helpId throws. That is
					// logged, helpId stays HID_Undefined, and the method still returns true with
					// the other values set.
					helpId = (CMainForm.HelpIds)Enum.Parse(typeof(CMainForm.HelpIds), info.HelpId);
				}
				catch (Exception)
				{
					G.EvrotecEventLog.Write(string.Format(CultureInfo.InvariantCulture,
						"Unknown help id in {0}.{1}: {2}",
						System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name,
						System.Reflection.MethodBase.GetCurrentMethod().Name,
						info.HelpId));
				}
			}

			return (info != null);
		}

		public static UPnPRouterInfo FindRouterInfo(string manufacturer, string model)
		{
			UPnPRouterInfo info = null;

			// Without Initialize this skips the lookup and returns null.
			if (m_routersConfig != null)
			{
				try
				{
					// For manufacturer Net and model R1 this gives
					// /r:Routers/r:Router[@manufacturer='Net' and @model='R1']; only the first
					// matching node is used.
					string xPath = string.Format(CultureInfo.InvariantCulture, "/{0}:Routers/{0}:Router[@manufacturer={1} and @model={2}]", _selectionNamespacePrefix, ToXPathLiteral(manufacturer), ToXPathLiteral(model));
					XmlNode node = m_routersConfig.SelectSingleNode(xPath);

					if (node != null)
					{
						info = new UPnPRouterInfo(manufacturer, model);

						XmlElement element = node as XmlElement;

						string supported = element.GetAttribute("supported");
						// GetAttribute returns an empty string when the attribute is absent, so a
						// missing attribute means false; "true" in any letter case or "1" means
						// true.
						if (supported.ToLower(CultureInfo.InvariantCulture) == "true" || supported == "1")
						{
							info.Supported = true;
						}

						string recommended = element.GetAttribute("recommended");
						if (recommended.ToLower(CultureInfo.InvariantCulture) == "true" || recommended == "1")
						{
							info.Recommended = true;
						}

						string preferredLibrary = element.GetAttribute("preferredLibrary");
						// An absent attribute leaves PreferredLibrary as the new UPnPRouterInfo
						// set it. An unknown name is case-sensitively rejected and logged, and the
						// lookup still succeeds.
						if (!string.IsNullOrEmpty(preferredLibrary))
						{
							try
							{
								info.PreferredLibrary = (UPnPRouterInfo.UPnPRouterLibrary)Enum.Parse(typeof(UPnPRouterInfo.UPnPRouterLibrary), preferredLibrary);
							}
							catch (Exception)
							{
								G.EvrotecEventLog.Write(string.Format(CultureInfo.InvariantCulture,
									"Unknown preferred library in {0}.{1}: {2}",
									System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name,
									System.Reflection.MethodBase.GetCurrentMethod().Name,
									preferredLibrary));
							}
						}

						// The help id is kept as raw text and is only parsed by the out-parameter
						// overload.
						info.HelpId = element.GetAttribute("helpId");
					}
				}
				catch (Exception ex)
				{
					// Any failure is logged, and whatever info was built before it is still
					// returned.
					G.EvrotecEventLog.Write(string.Format(CultureInfo.InvariantCulture,
						"Unexpected exception in {0}.{1}.\r\n{2}",
						System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name,
						System.Reflection.MethodBase.GetCurrentMethod().Name,
						ex));
				}
			}

			return info;
		}

		private static string ToXPathLiteral(string value)
		{
			if (value == null)
			{
				value = string.Empty;
			}
			// XPath 1.0 has no escape character, so the quote style depends on the content:
			// without an apostrophe the value is wrapped in single quotes, otherwise in double
			// quotes.
			if (value.IndexOf('\'') < 0)
			{
				return "'" + value + "'";
			}
			if (value.IndexOf('"') < 0)
			{
				return "\"" + value + "\"";
			}
			// When both quote kinds occur, each apostrophe becomes its own double-quoted piece:
			// a'b"c gives concat('a',"'",'b"c').
			return "concat('" + value.Replace("'", "',\"'\",'") + "')";
		}
		#endregion ------ Methods

		#region Event handlers ------------------------
		private static void m_routersConfig_NewRevisionDownloaded(object sender, EventArgs e)
		{
			// Forwards asynchronously with the configuration object as sender.
			EventHelper.FireEventAsync<EventHandler, EventArgs>(NewXmlFileDownloaded, sender, e, G.EvrotecEventLog);
		}
		#endregion ---- Event handlers
	}
	#endregion ---- UPnPRouterInfoManager
}
