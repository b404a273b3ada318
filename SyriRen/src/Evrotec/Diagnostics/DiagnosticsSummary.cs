/*
 * Builds a diagnostics report as one XML document per UI culture and keeps it current as tests
 * finish and status changes. One shared instance is counted by Connect and Disconnect: the first
 * client creates empty documents through InitNew, and the last one tears everything down through
 * Cleanup. UpdateValues then fills every category synchronously. UpdateLongRunningValues depends
 * on elements stored by UpdateValues and starts threads that rebuild per-camera rows and run
 * powerline and bandwidth tests under two-minute abort timers. Rows awaiting results sit in maps
 * keyed by test or camera and culture, and each later change is announced through the Category and
 * Status events.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;


using Microsoft.Win32;

using SyriRen;
using SyriRen.Interop;
using SyriRen.Logging;
using SyriRen.Evrotec;
using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.RecordedVideo;
using SyriRen.Evrotec.RemoteServices;
using SyriRen.Evrotec.RemoteServices.UPnP;
using SyriRen.Evrotec.RemoteServices.UPnPNATInterface;
using SyriRen.Evrotec.RemoteViewing;
using SyriRen.Evrotec.Utilities;
using SyriRen.Evrotec.Properties;
using SyriRen.Evrotec.XMPP;

using Syriren.Core;
using Syriren.Core.Attributes;
using Syriren.Core.Types.RemoteViewing;

namespace SyriRen.Evrotec.Diagnostics
{
	/// <summary>
	/// Only Connect creates instances, because the constructor is protected. Clients share the one
	/// object and must pair every Connect with a Disconnect so the count in s_clientCount stays
	/// accurate.
	/// </summary>
	public class DiagnosticsSummary
	{
		/// <summary>
		/// Every category element is created in this namespace with this prefix, and the root
		/// written by InitNew declares the same pair. A saved file therefore reads as d:Diagnostics
		/// holding nested d:Category elements.
		/// </summary>
		protected const string _namespaceUri			= "urn:syriren-com:diagnostics:summary";
		protected const string _namespacePrefix			= "d";

		/// <summary>
		/// Each report row is a Category element. SummaryDocument_NodeRemoved compares removed
		/// nodes against this local name to decide whether to raise CategoryRemoved.
		/// </summary>
		protected const string _CategoryElementName		= "Category";
		/// <summary>
		/// A row carries up to three attributes: name for its label, value for its text, and result
		/// for a ResultType member name. AddNewCategoryElement leaves out any of them that is null
		/// or None.
		/// </summary>
		protected const string _nameAttr				= "name";
		protected const string _valueAttr				= "value";
		protected const string _resultAttr				= "result";

		/// <summary>
		/// Length of each camera's bandwidth test. PerformBandwidthTestOnCamera multiplies it by
		/// C.s32_1MS_Per_Second for CCamMaint.BwTestBandwidth, and CreateCategory_BandwidthTest
		/// formats it into the category description.
		/// </summary>
		protected const uint _testTimeSeconds			= 5;

		/// <summary>
		/// Shared instance handed to every client. Connect creates it when it is null, and
		/// Disconnect drops it once the client count falls to zero or below.
		/// </summary>
		protected static DiagnosticsSummary			Instance;


		/// <summary>
		/// Registers a client and returns the shared instance. The cultures matter only for the
		/// first client: when the incremented count is 1, OnConnect builds one document per
		/// culture, and later clients get the existing documents whatever they pass. For example, a
		/// first call with en-US and de-DE followed by a call with fr-FR leaves two documents, and
		/// SummaryDocument for fr-FR then throws KeyNotFoundException.
		/// </summary>
		public static DiagnosticsSummary Connect(object client, List<CultureInfo> cultures)
		{
			if (Instance == null)
			{
				Instance = new DiagnosticsSummary();
			}

			// Interlocked makes the increment atomic, so of several concurrent callers only one
			// receives 1 and runs OnConnect's initialization.
			int clientCount = Interlocked.Increment(ref s_clientCount);

			if (Instance != null)
			{
				Instance.OnConnect(client, cultures, clientCount);
			}

			return Instance;
		}

		/// <summary>
		/// Unregisters a client. With two clients the count goes from 2 to 1 and nothing is freed.
		/// The next call takes it to 0: OnDisconnect runs Cleanup and Instance is released, so a
		/// later Connect starts from a new object.
		/// </summary>
		public static void Disconnect(object client)
		{
			int clientCount = Interlocked.Decrement(ref s_clientCount);

			if (Instance != null)
			{
				Instance.OnDisconnect(client, clientCount);
			}

			// Releasing Instance here means the next Connect constructs a new object, whose first
			// client builds fresh documents.
			if (clientCount < 1)
			{
				Instance = null;
			}
		}

		/// <summary>
		/// Fixed file name that does not depend on culture; CulturedFileName gives the per-culture
		/// variant.
		/// </summary>
		public static string DefaultFileName
		{
			get { return "SyriRen Diagnostics Summary.xml"; }
		}

		/// <summary>
		/// Inserts the culture's name into the file name through CultureInfo.ToString, so de-DE
		/// yields a name ending in "(de-DE).xml". The invariant format keeps the surrounding text
		/// unaffected by the current culture.
		/// </summary>
		public static string CulturedFileName(CultureInfo culture)
		{
			return String.Format(CultureInfo.InvariantCulture, "SyriRen Diagnostics Summary ({0}).xml", culture);
		}

		/// <summary>
		/// Public read-only view of _testTimeSeconds, so other code can show the per-camera test
		/// length without changing it.
		/// </summary>
		public static uint DiagBandwidthtestTimeSeconds
		{
			get 
			{ 
				uint secs = _testTimeSeconds; 
				return secs; 
			}
		}

		/// <summary>
		/// One report document per culture. Its keys decide which cultures every refresh and
		/// handler visits. Cleanup empties it before aborting the workers, so their abort handlers
		/// can tell from a zero count that viewing was cancelled.
		/// </summary>
		protected Dictionary<CultureInfo, XmlDocument>							_summaryDocuments							= new Dictionary<CultureInfo, XmlDocument>(2);

		/// <summary>
		/// The four online-status elements are kept per culture. The remote viewing handlers can
		/// then rewrite their value and result attributes in place instead of searching the
		/// document.
		/// </summary>
		protected Dictionary<CultureInfo, XmlElement>							_onlineLoginStatusElements					= new Dictionary<CultureInfo, XmlElement>(2);
		protected Dictionary<CultureInfo, XmlElement>							_onlineConnectionModeStatusElements			= new Dictionary<CultureInfo, XmlElement>(2);
		protected Dictionary<CultureInfo, XmlElement>							_onlineStreamingStatusElements				= new Dictionary<CultureInfo, XmlElement>(2);
		protected Dictionary<CultureInfo, XmlElement>							_onlinePlatinumStatusElements				= new Dictionary<CultureInfo, XmlElement>(2);

		/// <summary>
		/// Empty parent element per culture, created by CreateCategory_DiskUsage.
		/// RefreshValues_CameraDiskUsage_NewThread discards and rebuilds its children on each
		/// refresh.
		/// </summary>
		protected Dictionary<CultureInfo, XmlElement>							_camerasDiskUsageElements					= new Dictionary<CultureInfo, XmlElement>(2);
		
		/// <summary>
		/// USB adapter rows exist only when the connection type is SyriRenUSB. They start as
		/// Pending and are filled by RefreshValues_USBAdapter_NewThread, or set to Unknown with
		/// Error if the powerline worker is aborted first.
		/// </summary>
		protected Dictionary<CultureInfo, XmlElement>							_usbMacAddresses							= new Dictionary<CultureInfo, XmlElement>(2);
		protected Dictionary<CultureInfo, XmlElement>							_usbIpAddresses								= new Dictionary<CultureInfo, XmlElement>(2);
		protected Dictionary<CultureInfo, XmlElement>							_usbSubnetMasks								= new Dictionary<CultureInfo, XmlElement>(2);

		/// <summary>
		/// Parent of the per-camera detail rows for each culture. CreateCategory_Cameras adds it
		/// empty and RefreshValues_Cameras_NewThread fills it.
		/// </summary>
		protected Dictionary<CultureInfo, XmlElement>							_camerasElements							= new Dictionary<CultureInfo, XmlElement>(2);

		/// <summary>
		/// Set up by InitNew with the d prefix and dropped by Cleanup.
		/// </summary>
		protected XmlNamespaceManager											m_summaryDocumentNamespaceManager;

		/// <summary>
		/// Guards UpdateValues_NewThread so categories are appended to the documents only once.
		/// Cleanup sets it back to false, so a reconnect rebuilds them.
		/// </summary>
		protected bool															m_initialUpdateComplete						= false;

		/// <summary>
		/// Rows still waiting for a result: the outer key is the background test or camera, and the
		/// inner map gives that row's element in each culture. Error-test and powerline entries are
		/// removed once their result is written; bandwidth entries stay until Cleanup. Each map is
		/// locked while callbacks and worker threads read or change it.
		/// </summary>
		protected Dictionary<CBackgroundErrorChecker.CTestState, Dictionary<CultureInfo, XmlElement>>	_pendingUpdateItemsErrorTests			= new Dictionary<CBackgroundErrorChecker.CTestState, Dictionary<CultureInfo, XmlElement>>();
		protected Dictionary<CCamera, Dictionary<CultureInfo, XmlElement>>								_pendingUpdateItemsPowerlinePerformance	= new Dictionary<CCamera, Dictionary<CultureInfo, XmlElement>>();
		protected Dictionary<CCamera, Dictionary<CultureInfo, XmlElement>>								_pendingUpdateItemsBandwidthTest		= new Dictionary<CCamera, Dictionary<CultureInfo, XmlElement>>();

		/// <summary>
		/// Worker threads started by RefreshValues_NewThread. Cleanup and the abort timers abort
		/// them, and each worker's finally clears its own field.
		/// </summary>
		protected Thread														m_intellonWorkerThread						= null;
		protected Thread														m_bandwidthWorkerThread						= null;
		/// <summary>
		/// Number of connected clients, shared by all instances and changed only through
		/// Interlocked in Connect and Disconnect.
		/// </summary>
		protected static int													s_clientCount								= 0;


		protected DiagnosticsSummary()
		{
		}

		/// <summary>
		/// Only the client that brings the count to 1 builds the documents; every later client
		/// reuses them.
		/// </summary>
		protected void OnConnect(object client, List<CultureInfo> cultures, int newClientCount)
		{
			if (newClientCount == 1)
			{
				InitNew(cultures.ToArray());
			}
		}

		/// <summary>
		/// Cleanup runs only when the last client leaves, at a count of exactly zero.
		/// </summary>
		protected void OnDisconnect(object client, int newClientCount)
		{
			if (newClientCount == 0)
			{
				Cleanup();
			}
		}

		/// <summary>
		/// Returns the instance to its unconnected state. It is also the first step of InitNew, so
		/// it must cope with nothing having been set up. Documents are cleared before the workers
		/// are aborted, so the workers' abort handlers see no documents and skip both the Cancelled
		/// status and the Unknown rows.
		/// </summary>
		protected void Cleanup()
		{
			// These handlers were attached in CreateCategory_SyriRenOnline. Detaching them stops
			// the remote viewing object from calling into maps that are about to be emptied.
			G.RemoteViewing.OnRVLoginStatusChanged			-= RemoteViewing_LoginStatusChanged;
			G.RemoteViewing.OnRVStreamingStatusChanged		-= RemoteViewing_StreamingStatusChanged;
			G.RemoteViewing.OnRVRegisteredProductsChanged	-= RemoteViewing_OnRVRegisteredProductsChanged;
			G.RemoteViewing.OnRVCurrentConnectionModeChanged-= RemoteViewing_OnRVCurrentConnectionModeChanged;

			// Detaching NodeRemoved before dropping the documents means later edits to them, by
			// anyone still holding one, no longer raise CategoryRemoved here.
			foreach (XmlDocument doc in _summaryDocuments.Values)
			{
				doc.NodeRemoved -= SummaryDocument_NodeRemoved;
			}
			_summaryDocuments.Clear();

			if (m_summaryDocumentNamespaceManager != null)
			{
				m_summaryDocumentNamespaceManager = null;
			}

			// Thread.Abort raises ThreadAbortException in the worker: its catch logs the abort and
			// its finally disposes the timer. The bandwidth worker's finally also turns camera
			// live video back on.
			if (m_intellonWorkerThread != null)
			{
				m_intellonWorkerThread.Abort();
				m_intellonWorkerThread = null;
			}

			if (m_bandwidthWorkerThread != null)
			{
				m_bandwidthWorkerThread.Abort();
				m_bandwidthWorkerThread = null;
			}

			// The pending tables are cleared under locks because worker threads and test callbacks
			// may still be reading or removing entries at this moment.
			lock (_pendingUpdateItemsErrorTests)
			{
				_pendingUpdateItemsErrorTests.Clear();
			}

			lock (_pendingUpdateItemsErrorTests)
			{
				_pendingUpdateItemsPowerlinePerformance.Clear();
			}

			lock (_pendingUpdateItemsBandwidthTest)
			{
				_pendingUpdateItemsBandwidthTest.Clear();
			}

			// The per-culture element maps are cleared so the next build can Add the same culture
			// keys again. Dictionary.Add would throw ArgumentException on a key left over.
			_onlineLoginStatusElements.Clear();
			_onlineConnectionModeStatusElements.Clear();
			_onlineStreamingStatusElements.Clear();
            _onlinePlatinumStatusElements.Clear();

			_camerasDiskUsageElements.Clear();

			_usbMacAddresses.Clear();
			_usbIpAddresses.Clear();
			_usbSubnetMasks.Clear();

            _camerasElements.Clear();

			// Lets the next UpdateValues build the categories again.
			m_initialUpdateComplete = false;
		}

		/// <summary>
		/// Throws KeyNotFoundException for a culture that was not given to the first Connect or
		/// InitNew.
		/// </summary>
		public XmlDocument SummaryDocument(CultureInfo culture)
		{
			return _summaryDocuments[culture];
		}

		/// <summary>
		/// Returns a new array each call, so callers may keep it while the instance changes. The
		/// documents in it are the live ones, held by reference.
		/// </summary>
		public XmlDocument[] XmlDocuments
		{
			get
			{
				XmlDocument[] docs = new XmlDocument[_summaryDocuments.Count];
				_summaryDocuments.Values.CopyTo(docs, 0);
				return docs;
			}
		}
		
		/// <summary>
		/// Like XmlDocuments, a fresh array of the cultures that currently have a document.
		/// </summary>
		public CultureInfo[] Cultures
		{
			get
			{
				CultureInfo[] cultures = new CultureInfo[_summaryDocuments.Count];
				_summaryDocuments.Keys.CopyTo(cultures, 0);
				return cultures;
			}
		}


		/// <summary>
		/// CategoryAdded reports rebuilt camera rows, CategoryChanged reports attribute updates on
		/// existing rows, and CategoryRemoved is raised from SummaryDocument_NodeRemoved. All three
		/// go through EventHelper.FireEventAsync with args that capture the current UI culture when
		/// they are built.
		/// </summary>
		public event EventHandler<CategoryChangedEventArgs> CategoryChanged;
		public event EventHandler<CategoryChangedEventArgs> CategoryAdded;
		public event EventHandler<CategoryChangedEventArgs> CategoryRemoved;

		/// <summary>
		/// Carries progress text for the bandwidth test: a start message, one running message per
		/// camera, then complete, cancelled or error.
		/// </summary>
		public event EventHandler<StatusChangedEventArgs> StatusChanged;


		/// <summary>
		/// Writes the document for culture to fileName as tab-indented UTF-8 with double-quoted
		/// attributes. The lookup sits before the try, so an unknown culture throws
		/// KeyNotFoundException to the caller. Write errors are logged and swallowed, and a partly
		/// written file may remain.
		/// </summary>
		public void SaveToFile(string fileName, CultureInfo culture)
		{
			XmlDocument diagDoc = _summaryDocuments[culture];
			XmlTextWriter textWriter = null;

			try
			{
				XmlNodeReader nodeReader = new XmlNodeReader(diagDoc);

				textWriter = new XmlTextWriter(fileName, Encoding.UTF8);
				textWriter.Namespaces		= true;
				textWriter.Formatting		= Formatting.Indented;
				textWriter.IndentChar		= '\t';
				textWriter.Indentation		= 1;
				textWriter.QuoteChar		= '"';

				// The document was loaded without a declaration, so one is written here before
				// WriteNode copies the whole tree. Passing false means no schema default
				// attributes are added.
				textWriter.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");

				textWriter.WriteNode(nodeReader, false);

				textWriter.Flush();

				textWriter.Close();
			}
			catch (Exception x)
			{
				G.EvrotecEventLog.Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Unexpected exception in {0}.{1}: {2}", MethodInfo.GetCurrentMethod().DeclaringType.FullName, MethodInfo.GetCurrentMethod().Name, x));
			}
			finally
			{
				if (textWriter != null)
				{
					textWriter.Close();
				}
			}
		}

		public void SaveToClipboard()
		{
		}


		/// <summary>
		/// Builds an empty document for each culture, holding only the d:Diagnostics root with
		/// version 1.0, and hooks NodeRemoved on it. Cleanup runs first, so calling this again
		/// discards every earlier document and pending result. A culture listed twice makes
		/// Dictionary.Add throw ArgumentException, which is logged, leaving documents only for the
		/// cultures before the repeat.
		/// </summary>
		public void InitNew(CultureInfo[] cultures)
		{
			try
			{
				Cleanup();

				foreach (CultureInfo culture in cultures)
				{
					XmlDocument emptyDoc	= new XmlDocument();
					string emptyDocXml		= String.Format(CultureInfo.InvariantCulture, "<{0}:Diagnostics xmlns:{0}=\"{1}\" version=\"1.0\" />", _namespacePrefix, _namespaceUri);
					emptyDoc.LoadXml(emptyDocXml);

					// Each pass replaces the manager, so after the loop it is built on the name
					// table of the last culture's document.
					m_summaryDocumentNamespaceManager = new XmlNamespaceManager(emptyDoc.NameTable);
					m_summaryDocumentNamespaceManager.AddNamespace(_namespacePrefix, _namespaceUri);

					// Lets listeners learn when a refresh removes old camera rows.
					emptyDoc.NodeRemoved += SummaryDocument_NodeRemoved;

					_summaryDocuments.Add(culture, emptyDoc);
				}
			}
			catch (Exception x)
			{
				G.EvrotecEventLog.Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Unexpected exception in {0}.{1}: {2}", MethodInfo.GetCurrentMethod().DeclaringType.FullName, MethodInfo.GetCurrentMethod().Name, x));
			}
		}

		/// <summary>
		/// Blocks the caller until every category is built. The work runs on a named thread that is
		/// started while holding G.Lock_ThreadCreation and then joined.
		/// </summary>
		public void UpdateValues()
		{
			Thread t = new Thread(UpdateValues_NewThread);
			t.Name = "UpdateValues_NewThread";
			lock (G.Lock_ThreadCreation)
			{
				t.Start();
			}

			t.Join();
		}

		/// <summary>
		/// Appends all categories to each culture's document in a fixed order, which becomes the
		/// report's order. Resource strings and the per-culture maps both follow the current UI
		/// culture, so each culture's build runs inside its own CultureSwitch. The completion flag
		/// is set only after every culture is done; an exception is logged and leaves the flag
		/// false.
		/// </summary>
		private void UpdateValues_NewThread()
		{
			try
			{
				if (m_initialUpdateComplete == false)
				{
					foreach (CultureInfo culture in _summaryDocuments.Keys)
					{
						// CreateCategory methods key their stored elements by
						// Thread.CurrentThread.CurrentUICulture. This block must leave that equal
						// to culture, or the stored elements will not line up with this document.
						using (new CultureSwitch(culture))
						{
							XmlDocument diagDoc = _summaryDocuments[culture];

							CreateCategory_Application(diagDoc);

							CreateCategory_ErrorTests(diagDoc);

							CreateCategory_SyriRenOnline(diagDoc);

							CreateCategory_DiskUsage(diagDoc);

							// The connection type picks the optional categories: USB adapter rows
							// only for SyriRenUSB, powerline performance for every type except
							// NonHomePlug, and the bandwidth test for all types.
							if (G.MainForm.NetworkConnectionType == CMainForm.NetworkConnectionTypes.SyriRenUSB)
							{
								CreateCategory_USBAdapter(diagDoc);
							}

							if (G.MainForm.NetworkConnectionType != CMainForm.NetworkConnectionTypes.NonHomePlug)
							{
								CreateCategory_PowerlinePerformance(diagDoc);

								CreateCategory_BandwidthTest(diagDoc);
							}
							else
							{
								// Just bandwidth test
								CreateCategory_BandwidthTest(diagDoc);
							}

							// Camera details and per-camera disk usage are only placeholders here;
							// UpdateLongRunningValues fills them later.
							CreateCategory_Cameras(diagDoc);

							CreateCategory_MotionDetection(diagDoc);
							
							CreateCategory_EmailNotifications(diagDoc);

							CreateCategory_UPnPRouter(diagDoc);
						}
					}

					// Set once all cultures have succeeded, so later UpdateValues calls return
					// without touching the documents.
					m_initialUpdateComplete = true;
				}
			}
			catch (Exception x)
			{
				G.EvrotecEventLog.Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Unexpected exception in {0}.{1}: {2}", MethodInfo.GetCurrentMethod().DeclaringType.FullName, MethodInfo.GetCurrentMethod().Name, x));
			}
		}

		/// <summary>
		/// Taken from CCamMaint.GetNetworkStats each time UpdateLongRunningValues runs.
		/// RefreshValues_NewThread starts the powerline worker only when it is true.
		/// </summary>
		private bool					_doIntellonRelatedTests			= false;
		/// <summary>
		/// Starts the slow refreshes and returns at once without joining. It must follow
		/// UpdateValues, because the refresh threads index maps such as _camerasDiskUsageElements
		/// by culture. If those maps were never filled, the missing key raises an exception, which
		/// is logged.
		/// </summary>
		public void UpdateLongRunningValues()
		{
			_doIntellonRelatedTests = CCamMaint.GetNetworkStats();

			Thread t = new Thread(RefreshValues_NewThread);
			t.Name = "RefreshValues_NewThread";
			lock (G.Lock_ThreadCreation)
			{
				t.Start();
			}
		}

		/// <summary>
		/// Runs the two rebuilds in sequence, then launches the powerline and bandwidth workers.
		/// All of it shares one try, so an exception in the disk-usage rebuild skips the camera
		/// rebuild and both workers.
		/// </summary>
		protected void RefreshValues_NewThread()
		{
			SyriRenCultureManager.SetThreadCulture();

			try
			{
				RefreshValues_CameraDiskUsage_NewThread();

				RefreshValues_Cameras_NewThread();

				// Both workers are created and started under G.Lock_ThreadCreation, the same lock
				// UpdateValues and UpdateLongRunningValues hold around Start.
				lock (G.Lock_ThreadCreation)
				{
					if (_doIntellonRelatedTests == true)
					{
						m_intellonWorkerThread = new Thread(RefreshValues_IntellonRelated_NewThread);
						m_intellonWorkerThread.Name = "RefreshValues_IntellonRelated_NewThread";
						m_intellonWorkerThread.Start();
					}

					// The bandwidth worker starts every time, even with no cameras queued. In that
					// case it still sends its start and complete messages and briefly disables
					// live video.
					m_bandwidthWorkerThread = new Thread(RefreshValues_BandwidthTest_NewThread);
					m_bandwidthWorkerThread.Name = "RefreshValues_BandwidthTest_NewThread";
					m_bandwidthWorkerThread.Start();
				}
			}
			catch (Exception x)
			{
				G.EvrotecEventLog.Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Unexpected exception in {0}.{1}: {2}", MethodInfo.GetCurrentMethod().DeclaringType.FullName, MethodInfo.GetCurrentMethod().Name, x));
			}
		}


		/// <summary>
		/// Adds the Application category: the site GUID as an attribute on the category itself,
		/// then version, install folder and current mode. When time check data exists, the
		/// time-zone and clock rows follow.
		/// </summary>
		protected void CreateCategory_Application(XmlDocument doc)
		{
			XmlElement nApp = AddNewCategoryElement(doc.DocumentElement, DiagnosticsResources.DiagnosticsSummary_Application);

			if (nApp != null)
			{
				nApp.SetAttribute("siteGuid", G.GetSiteGuid());

				Assembly assm		= Assembly.GetExecutingAssembly();
				AssemblyName name	= assm.GetName();
				Version ver			= name.Version;
				string appVersion	= String.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}", ver.Major, ver.Minor, ver.Build);
				if (ver.Revision != 0)
				{
					appVersion	+= String.Format(CultureInfo.InvariantCulture, ".{0}", ver.Revision);
				}

				AddNewCategoryElement(nApp, DiagnosticsResources.DiagnosticsSummary_Application_Version, appVersion);

				AddNewCategoryElement(nApp, DiagnosticsResources.DiagnosticsSummary_Application_InstallDirectory, Application.StartupPath);

				// The mode text joins live or search with the active layout through a
				// culture-formatted resource pattern.
				XmlElement nMode = AddNewCategoryElement(nApp, DiagnosticsResources.DiagnosticsSummary_Application_CurrentMode);
				
				if (nMode != null)
				{
					string liveOrSearch = string.Empty;
					if (G.MainForm.DvssMode == DvssModes.Live)
					{
						liveOrSearch = DiagnosticsResources.DiagnosticsSummary_Application_CurrentMode_Live;
					}
					else
					{
						liveOrSearch = DiagnosticsResources.DiagnosticsSummary_Application_CurrentMode_Search;
					}

					string layout = string.Empty;
					// Layouts other than one, four, six or nine images leave the layout argument
					// empty, so only the live or search part carries meaning.
					switch (G.WindowMgr.ActiveLayoutStyleEnum)
					{
						case ImageLayoutStyle.OneImage:
							layout = DiagnosticsResources.DiagnosticsSummary_Application_CurrentMode_OneImageView;
							break;
						case ImageLayoutStyle.FourImages:
							layout = DiagnosticsResources.DiagnosticsSummary_Application_CurrentMode_FourImageView;
							break;
						case ImageLayoutStyle.SixImages:
							layout = DiagnosticsResources.DiagnosticsSummary_Application_CurrentMode_SixImageView;
							break;
						case ImageLayoutStyle.NineImages:
							layout = DiagnosticsResources.DiagnosticsSummary_Application_CurrentMode_NineImageView;
							break;
					}

					string liveSearchWithLayout = String.Format(CultureInfo.CurrentCulture, DiagnosticsResources.DiagnosticsSummary_Application_CurrentMode_LiveSearch_Layout, liveOrSearch, layout);
					nMode.SetAttribute(_valueAttr, liveSearchWithLayout);
				}

				// Without time check data every time row is skipped.
				NTPTimeChecker.PcTimeCheckInfo tci = G.MainForm.NTPTimeCheckInfo;
				if (tci != null)
				{
					// nTimeZone is the same element as nApp, so the offset row sits directly under
					// Application beside the other time rows.
					XmlElement nTimeZone = nApp;
					if (nTimeZone != null)
					{
						AddNewCategoryElement(nTimeZone, DiagnosticsResources.DiagnosticsSummary_Application_TimeZone_Offset, String.Format(CultureInfo.CurrentCulture, DiagnosticsResources.DiagnosticsSummary_Application_TimeZone_Offset_Value, tci.strPcTimeZoneOffset_CurrentCulture));
					}

					AddNewCategoryElement(nApp, DiagnosticsResources.DiagnosticsSummary_Application_TimeZone_CurrentTime, DateTime.Now.ToString(CultureInfo.CurrentCulture));
					AddNewCategoryElement(nApp, DiagnosticsResources.DiagnosticsSummary_Application_TimeZone_LastCalibration, tci.dtLocalTime_PC.ToString(CultureInfo.CurrentCulture));
					AddNewCategoryElement(nApp, DiagnosticsResources.DiagnosticsSummary_Application_TimeZone_TimeError, tci.strPcTimeError_CurrentCulture);
					AddNewCategoryElement(nApp, DiagnosticsResources.DiagnosticsSummary_Application_TimeZone_TimeServer, tci.TimeServer);
				}
			}
		}


		/// <summary>
		/// The USB adapter, USB data, password, address-setup and conflicting-network tests appear
		/// only for SyriRenUSB connections. Firewall and software update rows appear for every
		/// connection type.
		/// </summary>
		protected void CreateCategory_ErrorTests(XmlDocument doc)
		{
			XmlElement nErrorTests = AddNewCategoryElement(doc.DocumentElement, DiagnosticsResources.DiagnosticsSummary_ErrorTests);

			if (nErrorTests != null)
			{
				if (G.MainForm.NetworkConnectionType == CMainForm.NetworkConnectionTypes.SyriRenUSB)
				{
					CreateCategory_ErrorTest(nErrorTests, DiagnosticsResources.DiagnosticsSummary_ErrorTests_USBAdapterConnection,				G.BkgdErrorChecker.Test_IntellonApi,										false);
					CreateCategory_ErrorTest(nErrorTests, DiagnosticsResources.DiagnosticsSummary_ErrorTests_USBDataConnection,					G.BkgdErrorChecker.Test_UsbDataConnection,									false);
					CreateCategory_ErrorTest(nErrorTests, DiagnosticsResources.DiagnosticsSummary_ErrorTests_USBPasswordMatch,					G.BkgdErrorChecker.Test_PasswordMatch,										false);
					CreateCategory_ErrorTest(nErrorTests, DiagnosticsResources.DiagnosticsSummary_ErrorTests_USBNetworkAddressSetup,			G.BkgdErrorChecker.Test_NicAddressSetup,									false);
					CreateCategory_ErrorTest(nErrorTests, DiagnosticsResources.DiagnosticsSummary_ErrorTests_ConflictingNetworksTest,			G.BkgdErrorChecker.Test_MultipleNic, false);
				}

				CreateCategory_ErrorTest(nErrorTests, DiagnosticsResources.DiagnosticsSummary_ErrorTests_FirewallTest,							G.BkgdErrorChecker.Test_Firewall,											false);
				// The software update row is negated. A completed test with bTestResult true is
				// shown as failed with Error; false is shown as passed with Success.
				CreateCategory_ErrorTest(nErrorTests, DiagnosticsResources.DiagnosticsSummary_ErrorTests_LatestSoftware,						G.BkgdErrorChecker.Test_SoftwareUpdate,										true);
			}
		}

		/// <summary>
		/// Adds one test row. A finished test is written at once; otherwise the row is marked
		/// Pending, recorded under the current culture, and the handler is attached. bTestCompleted
		/// is checked again after attaching, so a test that finishes between the first check and
		/// the subscription is still written. The late path ignores negateResult:
		/// BackgroundErrorTest_TestCompletedChanged negates only for Test_SoftwareUpdate, so any
		/// other negated test needs the same case there.
		/// </summary>
		protected XmlElement CreateCategory_ErrorTest(XmlElement parentCategory, string name, CBackgroundErrorChecker.CTestState test, bool negateResult)
		{
			XmlElement nCategory = AddNewCategoryElement(parentCategory, name);

			if (test.bTestCompleted == true)
			{
				bool testResult = test.bTestResult;
				if (negateResult == true)
				{
					testResult = !testResult;
				}
				nCategory.SetAttribute(_valueAttr, testResult ? DiagnosticsResources.DiagnosticsSummary_ErrorTests_TestPassed : DiagnosticsResources.DiagnosticsSummary_ErrorTests_TestFailed);
				nCategory.SetAttribute(_resultAttr, testResult ? ResultType.Success.ToString() : ResultType.Error.ToString());
			}
			else
			{
				nCategory.SetAttribute(_resultAttr, ResultType.Pending.ToString());

				// Each culture's build calls this for the same test object, so the second culture
				// joins the existing inner map. The lock keeps the completion handler from
				// removing the entry in the meantime.
				lock (_pendingUpdateItemsErrorTests)
				{
					if (_pendingUpdateItemsErrorTests.ContainsKey(test))
					{
						_pendingUpdateItemsErrorTests[test].Add(Thread.CurrentThread.CurrentUICulture, nCategory);
					}
					else
					{
						Dictionary<CultureInfo, XmlElement> newTestEntry = new Dictionary<CultureInfo, XmlElement>();
						newTestEntry.Add(Thread.CurrentThread.CurrentUICulture, nCategory);

						_pendingUpdateItemsErrorTests.Add(test, newTestEntry);
					}
				}

				// One subscription is added per culture. The first handler call updates every
				// culture's row and removes the entry, so any later call only detaches itself.
				test.TestCompletedChanged += BackgroundErrorTest_TestCompletedChanged;

				if (test.bTestCompleted == true)
				{
					BackgroundErrorTest_TestCompletedChanged(test, EventArgs.Empty);
				}
			}
			
			return nCategory;
		}


		/// <summary>
		/// Adds the UPnP router category. With port mapping disabled it holds only the
		/// configuration row. Otherwise it reports whether a router was found; if its make and
		/// model can be read, it adds the details, mapped port, addresses and mapping method, plus
		/// supported and recommended flags from UPnPRouterInfoManager.
		/// </summary>
		protected void CreateCategory_UPnPRouter(XmlDocument doc)
		{
			XmlElement nRouter = AddNewCategoryElement(doc.DocumentElement, DiagnosticsResources.DiagnosticsSummary_UPnPRouter);

			if (nRouter != null)
			{
				if (G.RemoteViewing.EnableUPnPNAT == false)
				{
					AddNewCategoryElement(nRouter, DiagnosticsResources.DiagnosticSummary_UPnP_Configuration_Type, DiagnosticsResources.DiagnosticsSummary_SyriRenOnline_Disabled);
				}
				else
				{
					AddNewCategoryElement(nRouter, DiagnosticsResources.DiagnosticSummary_UPnP_Configuration_Type, DiagnosticsResources.DiagnosticsSummary_SyriRenOnline_Enabled);

					// A missing router is a Warning rather than an Error, and no further router
					// rows are added.
					if (CUPnP_NAT.bFoundRouter == false)
					{
						XmlElement nDetected = AddNewCategoryElement(nRouter, DiagnosticsResources.DiagnosticsSummary_UPnPRouter_Detected, DiagnosticsResources.DiagnosticsSummary_UPnPRouter_Detected_NotFoundValue);
						if (nDetected != null)
						{
							nDetected.SetAttribute(_resultAttr, ResultType.Warning.ToString());
						}
					}
					else
					{
						XmlElement nDetected = AddNewCategoryElement(nRouter, DiagnosticsResources.DiagnosticsSummary_UPnPRouter_Detected, DiagnosticsResources.DiagnosticsSummary_UPnPRouter_Detected_FoundValue);
						if (nDetected != null)
						{
							nDetected.SetAttribute(_resultAttr, ResultType.Success.ToString());
						}

						string name		= string.Empty;
						string model	= string.Empty;
						string version	= string.Empty;
						string internalName	= string.Empty;
						int minor		= 0;
						int major		= 0;
						// These are out arguments, which GetRouterMakeAndModel must assign, so the
						// starting values are never read.
						IPAddress routerAddr	= IPAddress.Loopback;
						string internalIP		= string.Empty;

						// Any return value other than Success yields only an Unknown manufacturer
						// row with Warning.
						if (CUPnP_NAT.ReturnValue.Success != CUPnP_NAT.GetRouterMakeAndModel(out name, out model, out version, out internalName, out major, out minor, out routerAddr, out internalIP))
						{
							XmlElement nVendor = AddNewCategoryElement(nRouter, DiagnosticsResources.DiagnosticsSummary_UPnPRouter_Manufacturer, DiagnosticsResources.DiagnosticsSummary_UnknownValue);
							if (nVendor != null)
							{
								nVendor.SetAttribute(_resultAttr, ResultType.Warning.ToString());
							}
						}
						else
						{
							AddNewCategoryElement(nRouter, DiagnosticsResources.DiagnosticsSummary_UPnPRouter_Manufacturer, name);
							AddNewCategoryElement(nRouter, DiagnosticsResources.DiagnosticsSummary_UPnPRouter_ModelName, model);
							AddNewCategoryElement(nRouter, DiagnosticsResources.DiagnosticsSummary_UPnPRouter_ModelNumber, version);
							AddNewCategoryElement(nRouter, DiagnosticsResources.DiagnosticsSummary_UPnPRouter_Version, String.Format(CultureInfo.CurrentCulture, DiagnosticsResources.DiagnosticsSummary_UPnPRouter_Version_Value, major, minor));

							AddNewCategoryElement(nRouter, DiagnosticsResources.DiagnosticsSummary_UPnPRouter_MappedPort, CUPnP_NAT.iOpenPort.ToString(CultureInfo.CurrentCulture));
							AddNewCategoryElement(nRouter, DiagnosticsResources.DiagnosticsSummary_UPnPRouter_InterfaceToHost, routerAddr.ToString());
							AddNewCategoryElement(nRouter, Resources.DiagnosticsSummary_UPnPRouter_InternalIpAddress, internalIP);
							// The external address row appears only when one is known.
							if (WiUPnPNATInterface.CurrentExternalIP != null)
                            {
                                AddNewCategoryElement(nRouter, DiagnosticsResources.DiagnosticsSummary_UPnPRouter_ExternalIpAddress, WiUPnPNATInterface.CurrentExternalIP.ToString());
                            }
							AddNewCategoryElement(nRouter, DiagnosticsResources.DiagnosticsSummary_UPnPRouter_PortMappingMethod, CUPnP_NAT.iMethodOption.ToString());

							// No entry for this make and model gives Unknown with Warning for
							// supported, and no recommended row. An unsupported router is an
							// Error; a supported but not recommended one is a Warning.
							UPnPRouterInfo routerInfo = UPnPRouterInfoManager.FindRouterInfo(name, model);

							if (routerInfo == null)
							{
								XmlElement nSupported = AddNewCategoryElement(nRouter, DiagnosticsResources.DiagnosticsSummary_UPnPRouter_Supported, DiagnosticsResources.DiagnosticsSummary_UnknownValue);
								if (nSupported != null)
								{
									nSupported.SetAttribute(_resultAttr, ResultType.Warning.ToString());
								}
							}
							else
							{
								XmlElement nSupported = AddNewCategoryElement(nRouter, DiagnosticsResources.DiagnosticsSummary_UPnPRouter_Supported, routerInfo.Supported ? Resources.LocalizedTrue : Resources.LocalizedFalse);
								if (nSupported != null)
								{
									if (routerInfo.Supported == false)
									{
										nSupported.SetAttribute(_resultAttr, ResultType.Error.ToString());
									}
									else
									{
										nSupported.SetAttribute(_resultAttr, ResultType.Success.ToString());
									}
								}

								XmlElement nRecommended = AddNewCategoryElement(nRouter, DiagnosticsResources.DiagnosticsSummary_UPnPRouter_Recommended, routerInfo.Recommended ? Resources.LocalizedTrue : Resources.LocalizedFalse);
								if (nRecommended != null)
								{
									if (routerInfo.Recommended == true)
									{
										nRecommended.SetAttribute(_resultAttr, ResultType.Success.ToString());
									}
									else
									{
										nRecommended.SetAttribute(_resultAttr, ResultType.Warning.ToString());
									}
								}
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// Adds the online category: enabled or disabled with Success or Disabled on the category,
		/// site name and user name marked Disabled when off, and four status rows stored per
		/// culture for the remote viewing handlers. Each handler is detached before being attached,
		/// so building two cultures still leaves a single subscription, and each handler call
		/// updates every culture.
		/// </summary>
		protected void CreateCategory_SyriRenOnline(XmlDocument doc)
		{
			XmlElement nOnline = AddNewCategoryElement(doc.DocumentElement, DiagnosticsResources.DiagnosticsSummary_SyriRenOnline);

			if (nOnline != null)
			{
				bool remoteViewingEnabled = G.RemoteViewing.Enabled;
				if (remoteViewingEnabled)
				{
					nOnline.SetAttribute(_valueAttr, DiagnosticsResources.DiagnosticsSummary_SyriRenOnline_Enabled);
					nOnline.SetAttribute(_resultAttr, ResultType.Success.ToString());
				}
				else
				{
					nOnline.SetAttribute(_valueAttr, DiagnosticsResources.DiagnosticsSummary_SyriRenOnline_Disabled);
					nOnline.SetAttribute(_resultAttr, ResultType.Disabled.ToString());
				}

				XmlElement nSiteNameStatus = AddNewCategoryElement(nOnline, DiagnosticsResources.DiagnosticsSummary_SyriRenOnline_SiteName, G.RemoteViewing.SiteName);
				if ((nSiteNameStatus != null) && (remoteViewingEnabled == false))
				{
					nSiteNameStatus.SetAttribute(_resultAttr, ResultType.Disabled.ToString());
				}

				XmlElement nUserStatus = AddNewCategoryElement(nOnline, DiagnosticsResources.DiagnosticsSummary_SyriRenOnline_Username, G.RemoteViewing.UserName);
				if ((nUserStatus != null) && (remoteViewingEnabled == false))
				{
					nUserStatus.SetAttribute(_resultAttr, ResultType.Disabled.ToString());
				}

				// The element is stored before the update call because
				// UpdateCategory_SyriRenOnline_ConnectionModeStatus finds it through the current
				// UI culture. The same order holds for the three rows below.
				_onlineConnectionModeStatusElements.Add(Thread.CurrentThread.CurrentUICulture, AddNewCategoryElement(nOnline, DiagnosticsResources.DiagnosticsSummary_SyriRenOnline_ConnectionMode));
				UpdateCategory_SyriRenOnline_ConnectionModeStatus(remoteViewingEnabled);
				G.RemoteViewing.OnRVCurrentConnectionModeChanged -= RemoteViewing_OnRVCurrentConnectionModeChanged;
				G.RemoteViewing.OnRVCurrentConnectionModeChanged						+= RemoteViewing_OnRVCurrentConnectionModeChanged;

				_onlineLoginStatusElements.Add(Thread.CurrentThread.CurrentUICulture, AddNewCategoryElement(nOnline, DiagnosticsResources.DiagnosticsSummary_SyriRenOnline_Status));
				UpdateCategory_SyriRenOnline_LoginStatus(remoteViewingEnabled);
				G.RemoteViewing.OnRVLoginStatusChanged -= RemoteViewing_LoginStatusChanged;
				G.RemoteViewing.OnRVLoginStatusChanged									+= RemoteViewing_LoginStatusChanged;

				_onlineStreamingStatusElements.Add(Thread.CurrentThread.CurrentUICulture, AddNewCategoryElement(nOnline, DiagnosticsResources.DiagnosticsSummary_SyriRenOnline_StreamingStatus));
				UpdateCategory_SyriRenOnline_StreamingStatus(remoteViewingEnabled);
				G.RemoteViewing.OnRVStreamingStatusChanged -= RemoteViewing_StreamingStatusChanged;
				G.RemoteViewing.OnRVStreamingStatusChanged								+= RemoteViewing_StreamingStatusChanged;

				_onlinePlatinumStatusElements.Add(Thread.CurrentThread.CurrentUICulture, AddNewCategoryElement(nOnline, DiagnosticsResources.DiagnosticsSummary_SyriRenOnline_PlatinumStatus));
				UpdateCategory_SyriRenOnline_PlatinumStatus(remoteViewingEnabled);
				G.RemoteViewing.OnRVRegisteredProductsChanged -= RemoteViewing_OnRVRegisteredProductsChanged;
				G.RemoteViewing.OnRVRegisteredProductsChanged							+= RemoteViewing_OnRVRegisteredProductsChanged;
			}
		}


		/// <summary>
		/// Adds disk usage: the video folder (an Error row when the path is empty), quota and used
		/// size formatted by Shlwapi.StrFormatByteSize, and the earliest unprotected segment due to
		/// be discarded. Drive free and total space follow, then an empty per-camera parent filled
		/// later.
		/// </summary>
		protected void CreateCategory_DiskUsage(XmlDocument doc)
		{
			XmlElement nDiskUsage = AddNewCategoryElement(doc.DocumentElement, DiagnosticsResources.DiagnosticsSummary_DiskUsage);

			if (nDiskUsage != null)
			{
				string videoDrivePath			= G.VideoFileManager.RootVideoDirectory;
				string videoDrivePathValue		= null;
				ResultType videoDrivePathResult	= ResultType.None;
				// Null and empty paths both count as missing.
				if ((videoDrivePath == null) || (videoDrivePath.Length == 0))
				{
					videoDrivePathValue		= DiagnosticsResources.DiagnosticsSummary_DiskUsage_NoVideoPathValue;
					videoDrivePathResult	= ResultType.Error;
				}
				else
				{
					videoDrivePathValue = videoDrivePath;
				}
				AddNewCategoryElement(nDiskUsage, DiagnosticsResources.DiagnosticsSummary_DiskUsage_VideoPath, videoDrivePathValue, videoDrivePathResult);

				AddNewCategoryElement(nDiskUsage, DiagnosticsResources.DiagnosticsSummary_DiskUsage_MaxVideoAllocation, Shlwapi.StrFormatByteSize(G.VideoFileManager.DiskQuotaBytes));
				AddNewCategoryElement(nDiskUsage, DiagnosticsResources.DiagnosticsSummary_DiskUsage_TotalVideoSize, Shlwapi.StrFormatByteSize(G.VideoFileManager.TotalDiskSpaceUsed.UsedBytes));

				CCamera camWithEarliestTimestamp = null;
				VideoSegment earliestSegment = G.VideoFileManager.FindEarliestUnprotectedVideoSegment(out camWithEarliestTimestamp);

				// Without any unprotected segment the row shows the no-segments text. Otherwise
				// the long date and short time are joined by two spaces.
				string nextToDiscard;
				if (earliestSegment == null)
				{
					nextToDiscard = Resources.DiskUsageForm_NoVideoSegments;
				}
				else
				{
					nextToDiscard = String.Format(CultureInfo.CurrentCulture, "{0}  {1}", earliestSegment.StartTime.ToLongDateString(), earliestSegment.StartTime.ToShortTimeString());
				}

				AddNewCategoryElement(nDiskUsage, DiagnosticsResources.DiagnosticsSummary_DiskUsage_DiscardingFrom, nextToDiscard);

				XmlElement nDiskInfo = AddNewCategoryElement(nDiskUsage, DiagnosticsResources.DiagnosticsSummary_DiskUsage_VideoHardDrive);
				if (nDiskInfo != null)
				{
					// Any failure reading the drive, such as DriveInfo rejecting the path,
					// produces the same two Error rows as an invalid directory, so the rest of the
					// category is still built.
					try
					{
						if (G.VideoFileManager.IsRootVideoDirectoryValid)
						{
							DriveInfo driveInfo = new DriveInfo(G.VideoFileManager.RootVideoDirectory);

							long driveFreeSpaceBytes = driveInfo.AvailableFreeSpace;
							AddNewCategoryElement(nDiskInfo, DiagnosticsResources.DiagnosticsSummary_DiskUsage_VideoHardDrive_FreeSpace, Shlwapi.StrFormatByteSize(driveFreeSpaceBytes));

							long driveTotalSpaceBytes = driveInfo.TotalSize;
							AddNewCategoryElement(nDiskInfo, DiagnosticsResources.DiagnosticsSummary_DiskUsage_VideoHardDrive_TotalSpace, Shlwapi.StrFormatByteSize(driveTotalSpaceBytes));
						}
						else
						{
							AddNewCategoryElement(nDiskInfo, DiagnosticsResources.DiagnosticsSummary_DiskUsage_VideoHardDrive_FreeSpace, DiagnosticsResources.DiagnosticsSummary_DiskUsage_NoVideoPathValue, ResultType.Error);
							AddNewCategoryElement(nDiskInfo, DiagnosticsResources.DiagnosticsSummary_DiskUsage_VideoHardDrive_TotalSpace, DiagnosticsResources.DiagnosticsSummary_DiskUsage_NoVideoPathValue, ResultType.Error);
						}
					}
					catch (Exception)
					{
						AddNewCategoryElement(nDiskInfo, DiagnosticsResources.DiagnosticsSummary_DiskUsage_VideoHardDrive_FreeSpace, DiagnosticsResources.DiagnosticsSummary_DiskUsage_NoVideoPathValue, ResultType.Error);
						AddNewCategoryElement(nDiskInfo, DiagnosticsResources.DiagnosticsSummary_DiskUsage_VideoHardDrive_TotalSpace, DiagnosticsResources.DiagnosticsSummary_DiskUsage_NoVideoPathValue, ResultType.Error);
					}
				}

				// Stored per culture for RefreshValues_CameraDiskUsage_NewThread, which replaces
				// its children.
				_camerasDiskUsageElements.Add(Thread.CurrentThread.CurrentUICulture, AddNewCategoryElement(nDiskUsage, DiagnosticsResources.DiagnosticsSummary_CameraDiskUsage));
			}
		}

		/// <summary>
		/// Rebuilds each culture's per-camera disk usage rows. Old rows are removed, then one row
		/// is added for each existing camera number from 1 to C.s8MaxSyriRenCams and announced with
		/// CategoryAdded. It always returns true.
		/// </summary>
		protected bool RefreshValues_CameraDiskUsage_NewThread()
		{
			foreach (CultureInfo culture in _summaryDocuments.Keys)
			{
				using (new CultureSwitch(culture))
				{
					// Children are removed from last to first so the indexes of rows still to be
					// removed stay valid. Each removal raises CategoryRemoved through the
					// NodeRemoved hook.
					XmlNodeList videoSegmentsCountByCameraNumberElements = _camerasDiskUsageElements[culture].SelectNodes("child::*");
					for (int i = videoSegmentsCountByCameraNumberElements.Count - 1; i >= 0; i--)
					{
						_camerasDiskUsageElements[culture].RemoveChild(videoSegmentsCountByCameraNumberElements[i]);
					}

					// Numbers with no camera come back null from CameraNumber2Camera and are
					// skipped, so gaps in the numbering produce no rows.
					for (SByte cameraNumber = 1; cameraNumber <= C.s8MaxSyriRenCams; cameraNumber++)
					{
						CCamera camera = G.CameraMgr.CameraNumber2Camera(cameraNumber);
						if (camera != null)
						{
							VideoSegmentsIndex videoSegments = camera.VideoSegments;

							int videoSegmentCount = videoSegments.Count;
							string sUsedSize		= Shlwapi.StrFormatByteSize(videoSegments.DiskSpaceUsed.UsedBytes);
							long protectedBytes = videoSegments.DiskSpaceUsed.ProtectedBytes;
							string sProtectedSize	= Shlwapi.StrFormatByteSize(protectedBytes);

							string strToDisplay;

                            // The format is picked by whether there are segments and whether any
                            // bytes are protected: 12 segments with 0 protected bytes use
                            // FilesUsed, and 0 segments with protected bytes use UsedProtected.
                            // All four formats receive the same count, used size and protected
                            // size.
                            if (videoSegmentCount > 0)
							{
								if (protectedBytes > 0)
								{
									strToDisplay = String.Format(CultureInfo.CurrentCulture, DiagnosticsResources.DiagnosticsSummary_CameraDiskUsage_CameraValue_FilesUsedProtected, videoSegmentCount, sUsedSize, sProtectedSize);
								}
								else
								{
									strToDisplay = String.Format(CultureInfo.CurrentCulture, DiagnosticsResources.DiagnosticsSummary_CameraDiskUsage_CameraValue_FilesUsed, videoSegmentCount, sUsedSize, sProtectedSize);
								}
							}
							else
							{
								if (protectedBytes > 0)
								{
									strToDisplay = String.Format(CultureInfo.CurrentCulture, DiagnosticsResources.DiagnosticsSummary_CameraDiskUsage_CameraValue_UsedProtected, videoSegmentCount, sUsedSize, sProtectedSize);
								}
								else
								{
									strToDisplay = String.Format(CultureInfo.CurrentCulture, DiagnosticsResources.DiagnosticsSummary_CameraDiskUsage_CameraValue_Used, videoSegmentCount, sUsedSize, sProtectedSize);
								}
							}

							// The culture is passed explicitly so the row is created by this
							// culture's document, which AppendChild requires.
							XmlElement nCategory = AddNewCategoryElement(culture, _camerasDiskUsageElements[culture], camera.strGenericName, strToDisplay, ResultType.None);
							EventHelper.FireEventAsync<EventHandler<CategoryChangedEventArgs>, CategoryChangedEventArgs>(CategoryAdded, this, new CategoryChangedEventArgs(_camerasDiskUsageElements[culture], nCategory), G.EvrotecEventLog);
						}
					}
				}
			}

			return true;
		}


		/// <summary>
		/// Adds three Pending placeholder rows per culture, filled later by
		/// RefreshValues_USBAdapter_NewThread.
		/// </summary>
		protected void CreateCategory_USBAdapter(XmlDocument doc)
		{
			XmlElement nAdapter = AddNewCategoryElement(doc.DocumentElement, DiagnosticsResources.DiagnosticsSummary_USBAdapter);

			if (nAdapter != null)
			{
				_usbMacAddresses.Add(Thread.CurrentThread.CurrentUICulture, AddNewCategoryElement(nAdapter, DiagnosticsResources.DiagnosticsSummary_USBAdapter_MacAddress, ResultType.Pending));
				_usbIpAddresses.Add(Thread.CurrentThread.CurrentUICulture, AddNewCategoryElement(nAdapter, DiagnosticsResources.DiagnosticsSummary_USBAdapter_IpAddress, ResultType.Pending));
				_usbSubnetMasks.Add(Thread.CurrentThread.CurrentUICulture, AddNewCategoryElement(nAdapter, DiagnosticsResources.DiagnosticsSummary_USBAdapter_SubnetMask, ResultType.Pending));
			}
		}


		/// <summary>
		/// Runs once when the powerline worker's two-minute timer fires, and aborts the worker if
		/// it is still running. After the worker finishes, its finally has cleared the field and
		/// disposed the timer, so nothing happens.
		/// </summary>
		protected void TimerCallback_IntellonAbort(Object state)
		{
			SyriRenCultureManager.SetThreadCulture();

			if (m_intellonWorkerThread != null)
			{
				m_intellonWorkerThread.Abort();
			}
		}

		/// <summary>
		/// Reads the USB adapter data and per-camera powerline statistics, retrying every 2000 ms
		/// until both are in or the terminating event is set. A two-minute timer aborts the thread
		/// if it is still busy. The abort handler then writes Unknown with Error into every row not
		/// yet filled and clears the pending powerline table.
		/// </summary>
		protected void RefreshValues_IntellonRelated_NewThread()
		{
			SyriRenCultureManager.SetThreadCulture();

			bool retrievedUsbAdapter		= false;
			bool retrievedPlDevicesPerf		= false;

			// Returns before the timer is created, so NonHomePlug connections schedule no abort.
			if (G.MainForm.NetworkConnectionType == CMainForm.NetworkConnectionTypes.NonHomePlug)
			{
				return;
			}

			System.Threading.Timer abortTimer = null;

			try
			{
				// A period of -1 makes the timer fire only once.
				abortTimer = new System.Threading.Timer(TimerCallback_IntellonAbort, null, 2 * C.s32_1MS_Per_Minute, -1);

				if (CIntellonUtils.bIntellonApiReady == false)
				{
					CIntellonUtils.InitIntellonApi_Wait();
				}

				// The first attempts run immediately; powerline stats are read only when at least
				// one camera is waiting.
				retrievedUsbAdapter = RefreshValues_USBAdapter_NewThread();

				if (_pendingUpdateItemsPowerlinePerformance.Count > 0)
				{
					retrievedPlDevicesPerf = RefreshValues_CameraPowerLinePerformance_NewThread();
				}

				bool terminating = false;
				// WaitOne returns true when the terminating event is set within 2000 ms, and the
				// loop then ends with the flag forced to true although nothing was read. For
				// example, data missing at the start and present 4 seconds later takes two waits.
				while (retrievedUsbAdapter == false)
				{
					terminating = G.EvrotecTerminatingEvent.WaitOne(2000, false);
					if (terminating == false)
					{
						retrievedUsbAdapter = RefreshValues_USBAdapter_NewThread();
					}
					else
					{
						retrievedUsbAdapter = true;
					}
				}

				// Skipped if termination was seen during the USB loop or no powerline rows are
				// pending.
				if ((terminating == false) && (_pendingUpdateItemsPowerlinePerformance.Count > 0))
				{
					while (retrievedPlDevicesPerf == false)
					{
						terminating = G.EvrotecTerminatingEvent.WaitOne(2000, false);
						if (terminating == false)
						{
							retrievedPlDevicesPerf = RefreshValues_CameraPowerLinePerformance_NewThread();
						}
						else
						{
							retrievedPlDevicesPerf = true;
						}
					}
				}

				abortTimer.Dispose();
			}
			catch (ThreadAbortException)
			{
				// Reached when the timer or Cleanup aborts the thread. After Cleanup the document
				// map is empty, so no rows are touched and the log says viewing was cancelled.
				G.EvrotecEventLog.Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Aborting {0}.{1} ({2})", MethodInfo.GetCurrentMethod().DeclaringType.FullName, MethodInfo.GetCurrentMethod().Name, _summaryDocuments.Count > 0 ? "still viewing diagnostics" : "cancelled viewing diagnostics"));

				try
				{
					foreach (CultureInfo culture in _summaryDocuments.Keys)
					{
						using (new CultureSwitch(culture))
						{
							if (retrievedUsbAdapter == false)
							{
								_usbMacAddresses[culture].SetAttribute(_valueAttr, DiagnosticsResources.DiagnosticsSummary_UnknownValue);
								_usbMacAddresses[culture].SetAttribute(_resultAttr, ResultType.Error.ToString());

								_usbIpAddresses[culture].SetAttribute(_valueAttr, DiagnosticsResources.DiagnosticsSummary_UnknownValue);
								_usbIpAddresses[culture].SetAttribute(_resultAttr, ResultType.Error.ToString());
								
								_usbSubnetMasks[culture].SetAttribute(_valueAttr, DiagnosticsResources.DiagnosticsSummary_UnknownValue);
								_usbSubnetMasks[culture].SetAttribute(_resultAttr, ResultType.Error.ToString());

								EventHelper.FireEventAsync<EventHandler<CategoryChangedEventArgs>, CategoryChangedEventArgs>(CategoryChanged, this, new CategoryChangedEventArgs(_usbMacAddresses[culture]), G.EvrotecEventLog);
								EventHelper.FireEventAsync<EventHandler<CategoryChangedEventArgs>, CategoryChangedEventArgs>(CategoryChanged, this, new CategoryChangedEventArgs(_usbIpAddresses[culture]), G.EvrotecEventLog);
								EventHelper.FireEventAsync<EventHandler<CategoryChangedEventArgs>, CategoryChangedEventArgs>(CategoryChanged, this, new CategoryChangedEventArgs(_usbSubnetMasks[culture]), G.EvrotecEventLog);
							}

							// Only rows whose camera never matched remain in the table, so these
							// are the ones marked Unknown.
							if (retrievedPlDevicesPerf == false)
							{
								lock (_pendingUpdateItemsPowerlinePerformance)
								{
									foreach (object o in _pendingUpdateItemsPowerlinePerformance.Values)
									{
										XmlElement nCategory = null;
										((Dictionary<CultureInfo, XmlElement>)o).TryGetValue(culture, out nCategory);
										if (nCategory != null)
										{
											nCategory.SetAttribute(_valueAttr, DiagnosticsResources.DiagnosticsSummary_UnknownValue);
											nCategory.SetAttribute(_resultAttr, ResultType.Error.ToString());

											EventHelper.FireEventAsync<EventHandler<CategoryChangedEventArgs>, CategoryChangedEventArgs>(CategoryChanged, this, new CategoryChangedEventArgs(nCategory), G.EvrotecEventLog);
										}
									}
								}
							}
						}
					}

					// Cleared after every culture has been marked, so no later read finds these
					// elements.
					lock (_pendingUpdateItemsPowerlinePerformance)
					{
						_pendingUpdateItemsPowerlinePerformance.Clear();
					}
				}
				catch (Exception x)
				{
					G.EvrotecEventLog.Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Unexpected nested exception in {0}.{1}: {2}", MethodInfo.GetCurrentMethod().DeclaringType.FullName, MethodInfo.GetCurrentMethod().Name, x));
				}
			}
			catch (Exception x)
			{
				G.EvrotecEventLog.Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Unexpected exception in {0}.{1} ({2}): {3}", MethodInfo.GetCurrentMethod().DeclaringType.FullName, MethodInfo.GetCurrentMethod().Name, _summaryDocuments.Count > 0 ? "still viewing diagnostics" : "cancelled viewing diagnostics", x));
			}
			finally
			{
				if (abortTimer != null)
				{
					abortTimer.Dispose();
				}

				// Clearing the field tells TimerCallback_IntellonAbort and Cleanup that there is
				// nothing left to abort.
				m_intellonWorkerThread = null;
			}
		}

		/// <summary>
		/// Copies the adapter's MAC, IP address and subnet mask into each culture's rows, removing
		/// the Pending result and raising CategoryChanged for each value found. It returns false as
		/// soon as a culture sees any of the three as null, which makes the caller wait and retry.
		/// An empty but non-null string is neither written nor counted as missing.
		/// </summary>
		protected bool RefreshValues_USBAdapter_NewThread()
		{
			foreach (CultureInfo culture in _summaryDocuments.Keys)
			{
				using (new CultureSwitch(culture))
				{
					string strMacAddress = CIntellonUtils.strLocalAdapterMacAddress;
					if (strMacAddress != null && strMacAddress.Length > 0)
					{
						_usbMacAddresses[culture].SetAttribute(_valueAttr, strMacAddress);
						_usbMacAddresses[culture].RemoveAttribute(_resultAttr);

						EventHelper.FireEventAsync<EventHandler<CategoryChangedEventArgs>, CategoryChangedEventArgs>(CategoryChanged, this, new CategoryChangedEventArgs(_usbMacAddresses[culture]), G.EvrotecEventLog);
					}

					string strIpAddress = CIntellonUtils.strLocalAdapterIpAddress;
					if (strIpAddress != null && strIpAddress.Length > 0)
					{
						_usbIpAddresses[culture].SetAttribute(_valueAttr, strIpAddress);
						_usbIpAddresses[culture].RemoveAttribute(_resultAttr);

						EventHelper.FireEventAsync<EventHandler<CategoryChangedEventArgs>, CategoryChangedEventArgs>(CategoryChanged, this, new CategoryChangedEventArgs(_usbIpAddresses[culture]), G.EvrotecEventLog);
					}

					string strSubnetMask = CIntellonUtils.strLocalAdapterSubnetMask;
					if (strSubnetMask != null && strSubnetMask.Length > 0)
					{
						_usbSubnetMasks[culture].SetAttribute(_valueAttr, strSubnetMask);
						_usbSubnetMasks[culture].RemoveAttribute(_resultAttr);

						EventHelper.FireEventAsync<EventHandler<CategoryChangedEventArgs>, CategoryChangedEventArgs>(CategoryChanged, this, new CategoryChangedEventArgs(_usbSubnetMasks[culture]), G.EvrotecEventLog);
					}

					// There are a *lot* of strings in the Intellon API, so stop looking after the first one is invalid
					if (strMacAddress == null || strIpAddress == null || strSubnetMask == null)
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Walks the powerline devices reported by CCamMaint.GetNextDeviceStats until it returns
		/// "X" or no camera is waiting, holding the pending lock throughout. A device whose MAC
		/// matches a waiting camera's strMacAddress_Intellon, ignoring case, and has a positive
		/// link speed fills that camera's rows and removes the camera from the table. It returns
		/// true once every waiting camera has been matched; otherwise the caller retries.
		/// </summary>
		protected bool RefreshValues_CameraPowerLinePerformance_NewThread()
		{
			CCamMaint.PowerlinePerformance ePlpOverall = CCamMaint.PowerlinePerformance.Offline;

			string cLpMac = string.Empty;

			G.MsgToEventLog("All Intellon devices found:", false);
			lock (_pendingUpdateItemsPowerlinePerformance)
			{
				while (cLpMac != "X" && _pendingUpdateItemsPowerlinePerformance.Count > 0)
				{
					double dLinkSpeed = -1.0;
					CCamMaint.GetNextDeviceStats(out cLpMac, out dLinkSpeed, true, out ePlpOverall);
					// Upper-casing makes the check against "X" independent of the returned case
					// and keeps the log uniform.
					cLpMac = cLpMac.ToUpper(CultureInfo.InvariantCulture);

					if (cLpMac != "X")
					{
						G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Intellon device found: {0} ({1:f2}).", cLpMac, dLinkSpeed), false);

						Dictionary<CultureInfo, XmlElement> matchedCategory = null;

						// Without a rate tracker, min, max and final all equal the single reading.
						double dblMin = dLinkSpeed;
						double dblMax = dLinkSpeed;
						double dLinkSpeedFinal = dLinkSpeed;

						// Passed by reference to GetRateStats, which reports back a sample count.
						// At least 2 samples are needed before the overall rating is recomputed
						// from the maximum.
						int ctStats = 60;

						foreach (object o in _pendingUpdateItemsPowerlinePerformance.Keys)
						{
							CCamera camera = o as CCamera;
							if (camera != null)
							{
								if (string.IsNullOrEmpty(camera.strMacAddress_Intellon) == false)
								{
									if (string.Compare(camera.strMacAddress_Intellon, cLpMac, true, CultureInfo.InvariantCulture) == 0)
									{
										// A zero or negative link speed leaves the camera waiting,
										// so a later pass can retry it.
										if (dLinkSpeed > 0)
										{
											if (camera.PlRateTracker != null)
											{
												camera.PlRateTracker.GetRateStats(ref ctStats, out dblMin, out dblMax, out dLinkSpeedFinal);

												if (ctStats >= 2)
												{
													ePlpOverall = G.CameraMgr.GetPowerlinePerformance(dblMax, camera.PlDeviceType);
												}
											}

											matchedCategory = _pendingUpdateItemsPowerlinePerformance[camera];

											// Breaking right after Remove is required, because
											// continuing to enumerate Keys after changing the
											// dictionary would throw InvalidOperationException.
											_pendingUpdateItemsPowerlinePerformance.Remove(camera);
											break;
										}
									}
								}
							}
						}

						// Use the first matched category to proceed with firing the events
						if (matchedCategory != null)
						{
							foreach (CultureInfo culture in matchedCategory.Keys)
							{
								using (new CultureSwitch(culture))
								{
									XmlElement nCategory = matchedCategory[culture];
									if (nCategory != null)
									{
										nCategory.SetAttribute(_valueAttr, String.Format(CultureInfo.CurrentCulture, DiagnosticsResources.DiagnosticsSummary_PowerlinePerformance_Values, dblMax, dblMin, dLinkSpeedFinal));
										nCategory.RemoveAttribute(_resultAttr);

										// Offline maps to Error, Fair and Good to Warning, and
										// VeryGood and Excellent to Success. Any other value
										// leaves no result, since the attribute was removed just
										// above.
										switch (ePlpOverall)
										{
											case CCamMaint.PowerlinePerformance.Offline:
												nCategory.SetAttribute(_resultAttr, ResultType.Error.ToString());
												break;

											case CCamMaint.PowerlinePerformance.Fair:
											case CCamMaint.PowerlinePerformance.Good:
												nCategory.SetAttribute(_resultAttr, ResultType.Warning.ToString());
												break;

											case CCamMaint.PowerlinePerformance.VeryGood:
											case CCamMaint.PowerlinePerformance.Excellent:
												nCategory.SetAttribute(_resultAttr, ResultType.Success.ToString());
												break;
										}

										EventHelper.FireEventAsync<EventHandler<CategoryChangedEventArgs>, CategoryChangedEventArgs>(CategoryChanged, this, new CategoryChangedEventArgs(nCategory), G.EvrotecEventLog);
									}
								}
							}
						}
					}
				}

				return (_pendingUpdateItemsPowerlinePerformance.Count == 0);
			}
		}


		/// <summary>
		/// NoTestResultYet marks a camera not yet tested, so the bandwidth worker runs the test
		/// once per camera and reuses the result for each culture.
		/// </summary>
		private enum BWTestResult { NoTestResultYet, InvalidIPAddress, CameraNotDetected, Failed, Success }

		/// <summary>
		/// Adds one powerline row per existing camera. Cameras with a powerline MAC start Pending
		/// and wait for RefreshValues_CameraPowerLinePerformance_NewThread, unless undetected,
		/// which is an Error at once. Cameras without one are shown as not applicable with Success.
		/// </summary>
		protected void CreateCategory_PowerlinePerformance(XmlDocument doc)
		{
			XmlElement nPlPerf = AddNewCategoryElement(doc.DocumentElement, DiagnosticsResources.DiagnosticsSummary_PowerlinePerformance);

			if (nPlPerf != null)
			{
				for (SByte cameraNumber = 1; cameraNumber <= C.s8MaxSyriRenCams; cameraNumber++)
				{
					CCamera camera = G.CameraMgr.CameraNumber2Camera(cameraNumber);
					if (camera != null)
					{
						if (camera.bHasPlMac)
						{
							XmlElement nCategory = AddNewCategoryElement(nPlPerf, camera.strGenericName, DiagnosticsResources.DiagnosticsSummary_ItemResultPending_Testing, ResultType.Pending);
							if (camera.UPnPState != CCamera._UPnPState.NotDetected)
							{
								lock (_pendingUpdateItemsPowerlinePerformance)
								{
									if (_pendingUpdateItemsPowerlinePerformance.ContainsKey(camera))
									{
										_pendingUpdateItemsPowerlinePerformance[camera].Add(Thread.CurrentThread.CurrentUICulture, nCategory);
									}
									else
									{
										Dictionary<CultureInfo, XmlElement> newCameraEntry = new Dictionary<CultureInfo, XmlElement>();
										newCameraEntry.Add(Thread.CurrentThread.CurrentUICulture, nCategory);

										_pendingUpdateItemsPowerlinePerformance.Add(camera, newCameraEntry);
									}
								}
							}
							else
							{
								nCategory.SetAttribute(_resultAttr, ResultType.Error.ToString());
								nCategory.SetAttribute(_valueAttr, DiagnosticsResources.DiagnosticsSummary_CameraNotDetected);
							}
						}
						else
						{
							AddNewCategoryElement(nPlPerf, camera.strGenericName, DiagnosticsResources.NA_NotApplicable, ResultType.Success);
						}
					}
				}
			}
		}


		/// <summary>
		/// Adds one Pending row per existing camera. Detected cameras are queued for
		/// RefreshValues_BandwidthTest_NewThread; undetected ones are marked CameraNotDetected with
		/// Error straight away.
		/// </summary>
		protected void CreateCategory_BandwidthTest(XmlDocument doc)
		{
			XmlElement nBwTest = AddNewCategoryElement(doc.DocumentElement, DiagnosticsResources.DiagnosticsSummary_BandwidthTest_CategoryName, String.Format(CultureInfo.CurrentCulture, DiagnosticsResources.DiagnosticsSummary_BandwidthTest_CategoryDescription, _testTimeSeconds));

			if (nBwTest != null)
			{
				for (SByte cameraNumber = 1; cameraNumber <= C.s8MaxSyriRenCams; cameraNumber++)
				{
					CCamera camera = G.CameraMgr.CameraNumber2Camera(cameraNumber);
					if (camera != null)
					{
						XmlElement nCategory = AddNewCategoryElement(nBwTest, camera.strGenericName, DiagnosticsResources.DiagnosticsSummary_ItemResultPending_Testing, ResultType.Pending);
						if (camera.UPnPState != CCamera._UPnPState.NotDetected)
						{
							lock (_pendingUpdateItemsBandwidthTest)
							{
								if (_pendingUpdateItemsBandwidthTest.ContainsKey(camera))
								{
									_pendingUpdateItemsBandwidthTest[camera].Add(Thread.CurrentThread.CurrentUICulture, nCategory);
								}
								else
								{
									Dictionary<CultureInfo, XmlElement> newCameraEntry = new Dictionary<CultureInfo, XmlElement>();
									newCameraEntry.Add(Thread.CurrentThread.CurrentUICulture, nCategory);

									_pendingUpdateItemsBandwidthTest.Add(camera, newCameraEntry);
								}
							}
						}
						else
						{
							nCategory.SetAttribute(_resultAttr, ResultType.Error.ToString());
							nCategory.SetAttribute(_valueAttr, DiagnosticsResources.DiagnosticsSummary_CameraNotDetected);
						}
					}
				}
			}
		}

		/// <summary>
		/// Like TimerCallback_IntellonAbort, aborts the bandwidth worker if it is still running
		/// when its two-minute timer fires.
		/// </summary>
		protected void TimerCallback_BandwidthTestAbort(Object state)
		{
			SyriRenCultureManager.SetThreadCulture();

			if (m_bandwidthWorkerThread != null)
			{
				m_bandwidthWorkerThread.Abort();
			}
		}

		/// <summary>
		/// Tests each queued camera in turn while live video on all cameras is temporarily
		/// disabled, reporting progress through StatusChanged. The finally turns live video back on
		/// whatever happened, including an abort by the timer or Cleanup.
		/// </summary>
		protected void RefreshValues_BandwidthTest_NewThread()
		{
			SyriRenCultureManager.SetThreadCulture();

			System.Threading.Timer abortTimer = null;

			try
			{
				EventHelper.FireEventAsync<EventHandler<StatusChangedEventArgs>, StatusChangedEventArgs>(StatusChanged, this, new StatusChangedEventArgs(DiagnosticsResources.DiagnosticsSummary_BandwidthTest_Status_Start), G.EvrotecEventLog);

				abortTimer = new System.Threading.Timer(TimerCallback_BandwidthTestAbort, null, 2 * C.s32_1MS_Per_Minute, -1);

				G.CameraMgr.LiveEnable_TemporaryDisableAllCameras(true);

				lock (_pendingUpdateItemsBandwidthTest)
				{
					int i = 0;
					foreach (object o in _pendingUpdateItemsBandwidthTest.Keys)
					{
						int KBPS = 0;

						BWTestResult result = BWTestResult.NoTestResultYet;

						CCamera camera = o as CCamera;
						if (camera != null)
						{
							// i counts the cameras tested so far, so with three queued cameras the
							// messages read 1 of 3, 2 of 3 and 3 of 3, alongside each camera's own
							// number.
							EventHelper.FireEventAsync<EventHandler<StatusChangedEventArgs>, StatusChangedEventArgs>(StatusChanged, this, new StatusChangedEventArgs(String.Format(CultureInfo.CurrentCulture, DiagnosticsResources.DiagnosticsSummary_BandwidthTest_Status_Running, camera.s8CameraNumber, ++i, _pendingUpdateItemsBandwidthTest.Count)), G.EvrotecEventLog);

							foreach (CultureInfo culture in _summaryDocuments.Keys)
							{
								using (new CultureSwitch(culture))
								{
									XmlElement nCategory = _pendingUpdateItemsBandwidthTest[camera][culture];

									// Only the first culture runs the test; later cultures reuse
									// result and KBPS.
									if (result == BWTestResult.NoTestResultYet)
									{
										result = PerformBandwidthTestOnCamera(camera, out KBPS);
									}

									switch (result)
									{
										case BWTestResult.Success:
											// Removing the result clears the Pending mark, so a
											// successful row shows only its KBPS value.
											nCategory.RemoveAttribute(_resultAttr);
											nCategory.SetAttribute(_valueAttr, String.Format(CultureInfo.CurrentCulture, DiagnosticsResources.DiagnosticsSummary_BandwidthTest_Result_SucceededValue, KBPS));
											break;

										case BWTestResult.CameraNotDetected:
											nCategory.SetAttribute(_resultAttr, ResultType.Error.ToString());
											nCategory.SetAttribute(_valueAttr, DiagnosticsResources.DiagnosticsSummary_CameraNotDetected);
											break;

										case BWTestResult.InvalidIPAddress:
											nCategory.SetAttribute(_resultAttr, ResultType.Error.ToString());
											nCategory.SetAttribute(_valueAttr, DiagnosticsResources.DiagnosticsSummary_BandwidthTest_InvalidIpAddress);
											break;

										// Covers Failed, the only other value a test can return.
										default:
											nCategory.SetAttribute(_resultAttr, ResultType.Error.ToString());
											nCategory.SetAttribute(_valueAttr, DiagnosticsResources.DiagnosticsSummary_BandwidthTest_Result_FailedValue);
											break;
									}

									EventHelper.FireEventAsync<EventHandler<CategoryChangedEventArgs>, CategoryChangedEventArgs>(CategoryChanged, this, new CategoryChangedEventArgs(nCategory), G.EvrotecEventLog);
								}
							}
						}
					}
				}

				// The second argument, 20 * C.s32_1MS_Per_Second, is passed with the completion
				// message to StatusChangedEventArgs.
				EventHelper.FireEventAsync<EventHandler<StatusChangedEventArgs>, StatusChangedEventArgs>(StatusChanged, this, new StatusChangedEventArgs(DiagnosticsResources.DiagnosticsSummary_BandwidthTest_Status_Complete, 20 * C.s32_1MS_Per_Second), G.EvrotecEventLog);

				abortTimer.Dispose();
			}
			catch (ThreadAbortException)
			{
				// Cancelled is reported only while documents still exist, that is, when the timer
				// aborted the test. An abort by Cleanup comes after the documents are cleared and
				// stays silent.
				G.EvrotecEventLog.Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Aborting {0}.{1} ({2})", MethodInfo.GetCurrentMethod().DeclaringType.FullName, MethodInfo.GetCurrentMethod().Name, _summaryDocuments.Count > 0 ? "still viewing diagnostics" : "cancelled viewing diagnostics"));

				if (_summaryDocuments.Count > 0)
				{
					EventHelper.FireEventAsync<EventHandler<StatusChangedEventArgs>, StatusChangedEventArgs>(StatusChanged, this, new StatusChangedEventArgs(DiagnosticsResources.DiagnosticsSummary_BandwidthTest_Status_Cancelled), G.EvrotecEventLog);
				}
			}
			catch (Exception x)
			{
				G.EvrotecEventLog.Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Unexpected exception in {0}.{1} ({2}): {3}", MethodInfo.GetCurrentMethod().DeclaringType.FullName, MethodInfo.GetCurrentMethod().Name, _summaryDocuments.Count > 0 ? "still viewing diagnostics" : "cancelled viewing diagnostics", x));

				if (_summaryDocuments.Count > 0)
				{
					EventHelper.FireEventAsync<EventHandler<StatusChangedEventArgs>, StatusChangedEventArgs>(StatusChanged, this, new StatusChangedEventArgs(DiagnosticsResources.DiagnosticsSummary_BandwidthTest_Status_Error), G.EvrotecEventLog);
				}
			}
			finally
			{
				if (abortTimer != null)
				{
					abortTimer.Dispose();
				}

				G.CameraMgr.LiveEnable_TemporaryDisableAllCameras(false);

				m_bandwidthWorkerThread = null;
			}
		}

		/// <summary>
		/// Returns InvalidIPAddress or CameraNotDetected without touching the device. Otherwise it
		/// sets the device's bandwidth test flag to 1 through WiUPnPCPSetBWTest, measures for
		/// _testTimeSeconds (5 seconds gives 5 * C.s32_1MS_Per_Second), and sets the flag back to 0
		/// in the finally even if the measurement throws.
		/// </summary>
		private static BWTestResult PerformBandwidthTestOnCamera(CCamera aCamera, out int KBPS)
		{
			KBPS = 0;

			if (!G.IsValidIP(aCamera.strIPAddress))
			{
				return BWTestResult.InvalidIPAddress;
			}

			if (aCamera.DeviceUDN == null)
			{
				return BWTestResult.CameraNotDetected;
			}

			WiUPnPInterface.WiUPnPCPSetBWTest(aCamera.DeviceUDN, 1);

			try
			{
				G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Performing BW test on Cam {0}...", aCamera.s8CameraNumber), false);

				bool bOK = CCamMaint.BwTestBandwidth(aCamera.strIPAddress, (uint)(_testTimeSeconds * C.s32_1MS_Per_Second), out KBPS);
				if (bOK)
				{
					return BWTestResult.Success;
				}
				else
				{
					return BWTestResult.Failed;
				}
			}
			finally
			{
				if (aCamera.DeviceUDN != null)
				{
					WiUPnPInterface.WiUPnPCPSetBWTest(aCamera.DeviceUDN, 0);
				}
			}
		}


		/// <summary>
		/// Adds only the empty parent per culture; RefreshValues_Cameras_NewThread adds the camera
		/// rows.
		/// </summary>
		protected void CreateCategory_Cameras(XmlDocument doc)
		{
			_camerasElements.Add(Thread.CurrentThread.CurrentUICulture, AddNewCategoryElement(doc.DocumentElement, DiagnosticsResources.DiagnosticsSummary_Cameras));
		}

		/// <summary>
		/// Rebuilds the per-camera detail rows for each culture, as the disk-usage refresh does,
		/// and announces each camera with CategoryAdded. For an undetected camera, the camera row
		/// gets Error and every child row gets Disabled as its default result, which overrides the
		/// row-specific results.
		/// </summary>
		protected bool RefreshValues_Cameras_NewThread()
		{
			foreach (CultureInfo culture in _summaryDocuments.Keys)
			{
				using (new CultureSwitch(culture))
				{
					XmlNodeList cameraElements = _camerasElements[culture].SelectNodes("child::*");
					for (int i = cameraElements.Count - 1; i >= 0; i--)
					{
						_camerasElements[culture].RemoveChild(cameraElements[i]);
					}

					for (SByte cameraNumber = 1; cameraNumber <= C.s8MaxSyriRenCams; cameraNumber++)
					{
						CCamera camera = G.CameraMgr.CameraNumber2Camera(cameraNumber);
						if (camera != null)
						{
							XmlElement nCamArrayItem = AddNewCategoryElement(_camerasElements[culture], camera.strGenericName);

							if (nCamArrayItem != null)
							{
								bool isCameraDetected = (camera.UPnPState == CCamera._UPnPState.NotDetected) ? false : true;
								nCamArrayItem.SetAttribute(_valueAttr, isCameraDetected ? DiagnosticsResources.DiagnosticsSummary_CameraDetected : DiagnosticsResources.DiagnosticsSummary_CameraNotDetected);

								ResultType countForAllResultTypes = ResultType.None;
								if (isCameraDetected == false)
								{
									nCamArrayItem.SetAttribute(_resultAttr, ResultType.Error.ToString());
									countForAllResultTypes = ResultType.Disabled;
								}

								ResultType defaultResultTypeForCategoryInITem = countForAllResultTypes;

								AddNewCategoryElement(nCamArrayItem, DiagnosticsResources.DiagnosticsSummary_Camera_Name, camera.strAssignedName, defaultResultTypeForCategoryInITem);

								XmlElement nEnabledElement = AddNewCategoryElement(nCamArrayItem, DiagnosticsResources.DiagnosticsSummary_Camera_Enabled, defaultResultTypeForCategoryInITem);
								if (nEnabledElement != null)
								{
									bool live = camera.bEnabled_Live;
									bool playback = camera.bEnabled_Playback;

									string enabledValue = null;
									ResultType resultType = ResultType.None;
									// Live and search both enabled gives no result, only one of
									// them gives a Warning, and neither gives an Error.
									if (live == true && playback == true)
									{
										enabledValue = DiagnosticsResources.DiagnosticsSummary_Camera_Enabled_LiveYes_SearchYes;
									}
									else if (live == true)
									{
										enabledValue = DiagnosticsResources.DiagnosticsSummary_Camera_Enabled_LiveYes_SearchNo;
										resultType = ResultType.Warning;
									}
									else if (playback == true)
									{
										enabledValue = DiagnosticsResources.DiagnosticsSummary_Camera_Enabled_LiveNo_SearchYes;
										resultType = ResultType.Warning;
									}
									else
									{
										enabledValue = DiagnosticsResources.DiagnosticsSummary_Camera_Enabled_LiveNo_SearchNo;
										resultType = ResultType.Error;
									}
									nEnabledElement.SetAttribute(_valueAttr, enabledValue);
									if (resultType != ResultType.None)
									{
										nEnabledElement.SetAttribute(_resultAttr, resultType.ToString());
									}

									// For an undetected camera, Disabled replaces whichever result
									// was just set.
									if (defaultResultTypeForCategoryInITem != ResultType.None)
									{
										nEnabledElement.SetAttribute(_resultAttr, defaultResultTypeForCategoryInITem.ToString());
									}
								}

								AddNewCategoryElement(nCamArrayItem, DiagnosticsResources.DiagnosticsSummary_Camera_FirmwareVersion, camera.strFirmwareVersion, defaultResultTypeForCategoryInITem);

								ushort majorVersion = camera.strCamCtrl.u16ProductID;
								// A product ID with no friendly name is shown through the
								// unknown-type format with its number.
								string deviceType = FirmwareDeviceTypeUtil.DeviceTypeFriendlyName(majorVersion);
								if (deviceType == null)
								{
									deviceType = String.Format(CultureInfo.CurrentCulture, DiagnosticsResources.DiagnosticsSummary_Camera_DeviceTypeUnknown, majorVersion);
								}
								AddNewCategoryElement(nCamArrayItem, DiagnosticsResources.DiagnosticsSummary_Camera_DeviceType, deviceType, defaultResultTypeForCategoryInITem);
								AddNewCategoryElement(nCamArrayItem, DiagnosticsResources.DiagnosticsSummary_Camera_PowerlineMacAddress, camera.strMacAddress_Intellon, defaultResultTypeForCategoryInITem);
								AddNewCategoryElement(nCamArrayItem, DiagnosticsResources.DiagnosticsSummary_Camera_CameraMacAddress, camera.strMacAddress_Camera, defaultResultTypeForCategoryInITem);
								AddNewCategoryElement(nCamArrayItem, DiagnosticsResources.DiagnosticsSummary_Camera_CameraIpAddress, camera.strIPAddress, defaultResultTypeForCategoryInITem);

								bool autoBrightness	= camera.bAutoBrightness;
								AddNewCategoryElement(nCamArrayItem, DiagnosticsResources.DiagnosticsSummary_Camera_AutoBrightness, autoBrightness ? DiagnosticsResources.DiagnosticsSummary_OnValue : DiagnosticsResources.DiagnosticsSummary_OffValue, defaultResultTypeForCategoryInITem);
								// With auto brightness on, brightness and contrast values are not
								// shown. Both rows say auto brightness is enabled and are Disabled
								// regardless of detection.
								if (autoBrightness == true)
								{
									AddNewCategoryElement(nCamArrayItem, DiagnosticsResources.DiagnosticsSummary_Camera_Brightness, DiagnosticsResources.DiagnosticsSummary_Camera_AutoBrightnessEnabled, ResultType.Disabled);
									AddNewCategoryElement(nCamArrayItem, DiagnosticsResources.DiagnosticsSummary_Camera_Contrast, DiagnosticsResources.DiagnosticsSummary_Camera_AutoBrightnessEnabled, ResultType.Disabled);
								}
								else
								{
									AddNewCategoryElement(nCamArrayItem, DiagnosticsResources.DiagnosticsSummary_Camera_Brightness, camera.u16CameraBrightness.ToString(CultureInfo.CurrentCulture), defaultResultTypeForCategoryInITem);
									AddNewCategoryElement(nCamArrayItem, DiagnosticsResources.DiagnosticsSummary_Camera_Contrast, camera.u16CameraContrast.ToString(CultureInfo.CurrentCulture), defaultResultTypeForCategoryInITem);
								}
								
								AddNewCategoryElement(nCamArrayItem, DiagnosticsResources.DiagnosticsSummary_Camera_FlipImage, camera.bImageFlip ? DiagnosticsResources.DiagnosticsSummary_OnValue : DiagnosticsResources.DiagnosticsSummary_OffValue, defaultResultTypeForCategoryInITem);
								AddNewCategoryElement(nCamArrayItem, DiagnosticsResources.DiagnosticsSummary_Camera_MirrorImage, camera.bImageMirror ? DiagnosticsResources.DiagnosticsSummary_OnValue : DiagnosticsResources.DiagnosticsSummary_OffValue, defaultResultTypeForCategoryInITem);

								string camResDesc = Syriren.Core.Attributes.EnumAttributeHelper.GetDescription(camera.CamResolution, Resources.ResourceManager);

								ResultType resultTypeForResElement = defaultResultTypeForCategoryInITem;
								// VGA, QVGA and QSIF keep the camera's default result. CIF, QCIF,
								// Other and any unlisted value become Error for a detected camera,
								// while an undetected one keeps Disabled.
								switch (camera.CamResolution)
								{
									case CamRes.VGA_640x480:
									case CamRes.QVGA_320x240:
									case CamRes.QSIF_160x120:
										// Use defaultResultTypeForCategoryInITem;
										break;

									case CamRes.CIF_352x288:
									case CamRes.QCIF_176x144:
									default:
										if (defaultResultTypeForCategoryInITem == ResultType.None)
										{
											resultTypeForResElement = ResultType.Error;
										}
										break;
								}

								AddNewCategoryElement(nCamArrayItem, DiagnosticsResources.DiagnosticsSummary_Camera_Resolution, camResDesc, resultTypeForResElement);

								// Integer division drops the tenths: a stored 155 is shown as 15.
								string frameRateValue = String.Format(CultureInfo.CurrentCulture, DiagnosticsResources.DiagnosticsSummary_Camera_FrameRate_Value, camera.u16FrameRateX10 / 10);
								AddNewCategoryElement(nCamArrayItem, DiagnosticsResources.DiagnosticsSummary_Camera_FrameRate, frameRateValue, defaultResultTypeForCategoryInITem);

								string bitrateValue = String.Format(CultureInfo.CurrentCulture, DiagnosticsResources.DiagnosticsSummary_Camera_BitRate_Value, camera.u16TargetBitrateKbps);
								AddNewCategoryElement(nCamArrayItem, DiagnosticsResources.DiagnosticsSummary_Camera_BitRate, bitrateValue, defaultResultTypeForCategoryInITem);

								string motionDetectionSensitivityValue = camera.u16MotionDetSens.ToString(CultureInfo.CurrentCulture);
								AddNewCategoryElement(nCamArrayItem, DiagnosticsResources.DiagnosticsSummary_Camera_MotionDetectionSensitivity, motionDetectionSensitivityValue, defaultResultTypeForCategoryInITem);

								EventHelper.FireEventAsync<EventHandler<CategoryChangedEventArgs>, CategoryChangedEventArgs>(CategoryAdded, this, new CategoryChangedEventArgs(_camerasElements[culture], nCamArrayItem), G.EvrotecEventLog);
							}
						}
					}
				}
			}

			return true;
		}


		/// <summary>
		/// Adds one row per existing camera listing its motion zones. An undetected camera's row
		/// and zone rows are Disabled. A detected camera's summary uses the one-zone format when
		/// exactly one zone exists and the multiple-zones format otherwise, including for zero.
		/// </summary>
		protected void CreateCategory_MotionDetection(XmlDocument doc)
		{
			XmlElement nMoDe = AddNewCategoryElement(doc.DocumentElement, DiagnosticsResources.DiagnosticsSummary_MotionDetection);

			if (nMoDe != null)
			{
				for (SByte cameraNumber = 1; cameraNumber <= C.s8MaxSyriRenCams; cameraNumber++)
				{
					CCamera camera = G.CameraMgr.CameraNumber2Camera(cameraNumber);
					if (camera != null)
					{
						XmlElement nCameraZoneCountByCamera = AddNewCategoryElement(nMoDe, String.Format(CultureInfo.CurrentCulture, DiagnosticsResources.DiagnosticsSummary_MotionDetection_CameraZonesByCameraNumber, cameraNumber));
						if (nCameraZoneCountByCamera != null)
						{
							bool isCameraDetected = (camera.UPnPState == CCamera._UPnPState.NotDetected) ? false : true;
							ResultType countForAllResultTypes = ResultType.None;
							if (isCameraDetected == false)
							{
								nCameraZoneCountByCamera.SetAttribute(_resultAttr, ResultType.Disabled.ToString());
								countForAllResultTypes = ResultType.Disabled;
							}

							MDRect[] arrayRectsExist;
							int rectCount = camera.MD_GetRectsCopy(out arrayRectsExist);

							string zoneSummary = null;

							if (isCameraDetected == true)
							{
								if (rectCount == 1)
								{
									zoneSummary = String.Format(CultureInfo.CurrentCulture, DiagnosticsResources.DiagnosticsSummary_MotionDetection_CameraZoneSummary_Detected_OneZone,
										camera.MD_bEnabledInCamera ? DiagnosticsResources.DiagnosticsSummary_MotionDetection_Enabled : (isCameraDetected ? DiagnosticsResources.DiagnosticsSummary_MotionDetection_Disabled : DiagnosticsResources.DiagnosticsSummary_CameraNotDetected),
										camera.bMotDet_DisplayRectsUponMotion ? DiagnosticsResources.DiagnosticsSummary_MotionDetection_DisplayZonesOnMotion_True : DiagnosticsResources.DiagnosticsSummary_MotionDetection_DisplayZonesOnMotion_False);
								}
								else
								{
									zoneSummary = String.Format(CultureInfo.CurrentCulture, DiagnosticsResources.DiagnosticsSummary_MotionDetection_CameraZoneSummary_Detected_MultipleZones,
										camera.MD_bEnabledInCamera ? DiagnosticsResources.DiagnosticsSummary_MotionDetection_Enabled : (isCameraDetected ? DiagnosticsResources.DiagnosticsSummary_MotionDetection_Disabled : DiagnosticsResources.DiagnosticsSummary_CameraNotDetected),
										camera.bMotDet_DisplayRectsUponMotion ? DiagnosticsResources.DiagnosticsSummary_MotionDetection_DisplayZonesOnMotion_True : DiagnosticsResources.DiagnosticsSummary_MotionDetection_DisplayZonesOnMotion_False,
										rectCount);
								}
							}
							else
							{
								zoneSummary = String.Format(CultureInfo.CurrentCulture, DiagnosticsResources.DiagnosticsSummary_MotionDetection_CameraZoneSummary_NotDetected,
									camera.MD_bEnabledInCamera ? DiagnosticsResources.DiagnosticsSummary_MotionDetection_Enabled : (isCameraDetected ? DiagnosticsResources.DiagnosticsSummary_MotionDetection_Disabled : DiagnosticsResources.DiagnosticsSummary_CameraNotDetected),
									camera.bMotDet_DisplayRectsUponMotion ? DiagnosticsResources.DiagnosticsSummary_MotionDetection_DisplayZonesOnMotion_True : DiagnosticsResources.DiagnosticsSummary_MotionDetection_DisplayZonesOnMotion_False);
							}

							nCameraZoneCountByCamera.SetAttribute(_valueAttr, zoneSummary);

							// No zones at all sets Error, replacing Disabled on an undetected
							// camera.
							if (rectCount == 0)
							{
								nCameraZoneCountByCamera.SetAttribute(_resultAttr, ResultType.Error.ToString());
							}

							if (arrayRectsExist != null)
							{
								int zoneNumber = 1;
								foreach (MDRect rectToTest in arrayRectsExist)
								{
									// Entries with a negative id are not listed.
									if (rectToTest.s16RectId >= 0)
									{
										Size imageSize = camera.ImageRes;

										string coords;
										// A zone covering the whole image is named as such: at 640
										// x 480 that means (0,0) to (639,479). Otherwise the row
										// shows the top-left corner with width X2 - X1 and height
										// Y2 - Y1, so (10,20) to (110,220) gives width 100 and
										// height 200.
										if (rectToTest.s16X1 == 0 && rectToTest.s16X2 == (imageSize.Width - 1) && rectToTest.s16Y1 == 0 && rectToTest.s16Y2 == (imageSize.Height - 1))
										{
											coords = DiagnosticsResources.DiagnosticsSummary_MotionDetection_ZoneIsEntireImage;
										}
										else
										{
											coords = String.Format(CultureInfo.CurrentCulture, DiagnosticsResources.DiagnosticsSummary_MotionDetection_ZoneCoordinates, rectToTest.s16X1, rectToTest.s16Y1, rectToTest.s16X2 - rectToTest.s16X1, rectToTest.s16Y2 - rectToTest.s16Y1);
										}

										AddNewCategoryElement(nCameraZoneCountByCamera, String.Format(CultureInfo.CurrentCulture, DiagnosticsResources.DiagnosticsSummary_MotionDetection_ZoneId, rectToTest.s16RectId), coords, countForAllResultTypes);
										zoneNumber++;
									}
								}
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// Adds the sender settings, each alert recipient address, and one notification summary per
		/// existing camera.
		/// </summary>
		protected void CreateCategory_EmailNotifications(XmlDocument doc)
		{
			XmlElement nEmail = AddNewCategoryElement(doc.DocumentElement, DiagnosticsResources.DiagnosticsSummary_EmailNotifications);

			if (nEmail != null)
			{
				XmlElement nFrom = AddNewCategoryElement(nEmail, DiagnosticsResources.DiagnosticsSummary_EmailNotifications_From);

				if (nFrom != null)
				{
					AddNewCategoryElement(nFrom, DiagnosticsResources.DiagnosticsSummary_EmailNotifications_From_Address, G.Mail.strMyEmailAddress);
					AddNewCategoryElement(nFrom, DiagnosticsResources.DiagnosticsSummary_EmailNotifications_From_Username, G.Mail.strEmailAccountName);
					AddNewCategoryElement(nFrom, DiagnosticsResources.DiagnosticsSummary_EmailNotifications_From_Server, G.Mail.strEmailServer);
				}

				XmlElement nTo = AddNewCategoryElement(nEmail, DiagnosticsResources.DiagnosticsSummary_EmailNotifications_To);

				if (nTo != null)
				{
					foreach (System.Net.Mail.MailAddress mailAddress in G.Mail.EmailDestinations_AlertsList)
					{
						AddNewCategoryElement(nTo, DiagnosticsResources.DiagnosticsSummary_EmailNotifications_To_Address, mailAddress.Address);
					}
				}

				XmlElement nCameraNotifications = AddNewCategoryElement(nEmail, DiagnosticsResources.DiagnosticsSummary_EmailNotifications_CameraNotifications);

				if (nCameraNotifications != null)
				{
					for (SByte cameraNumber = 1; cameraNumber <= C.s8MaxSyriRenCams; cameraNumber++)
					{
						CCamera camera = G.CameraMgr.CameraNumber2Camera(cameraNumber);
						if (camera != null)
						{
							// The maximum frequency is divided by 60 with integer division, so 150
							// becomes 2.
							string notificationDescription = String.Format(CultureInfo.CurrentCulture, DiagnosticsResources.DiagnosticsSummary_CameraNotificationSummary, Syriren.Core.Attributes.EnumAttributeHelper.GetDescription(camera.AlertAction_Manual, Resources.ResourceManager), camera.u16MinMotionForEmail_Manual, camera.u16MaxFrequencyForEmail_Manual / 60);
							AddNewCategoryElement(nCameraNotifications, camera.strGenericName, notificationDescription);
						}
					}
				}
			}
		}


		/// <summary>
		/// Elements must be created by the document they are appended to, so the culture picks the
		/// document. Appending a node from another document makes AppendChild throw
		/// ArgumentException.
		/// </summary>
		protected XmlElement CreateEmptyCategoryElement(CultureInfo culture)
		{
			return _summaryDocuments[culture].CreateElement(_namespacePrefix, _CategoryElementName, _namespaceUri);
		}

		/// <summary>
		/// The shorter overloads fill in no value, ResultType.None and the current UI culture. They
		/// create rows in the document of whichever culture is current on the calling thread.
		/// </summary>
		protected XmlElement AddNewCategoryElement(XmlNode parentNode, string name)
		{
			return AddNewCategoryElement(parentNode, name, null, ResultType.None);
		}

		protected XmlElement AddNewCategoryElement(XmlNode parentNode, string name, string value)
		{
			return AddNewCategoryElement(parentNode, name, value, ResultType.None);
		}

		protected XmlElement AddNewCategoryElement(XmlNode parentNode, string name, ResultType resultType)
		{
			return AddNewCategoryElement(parentNode, name, null, resultType);
		}

		protected XmlElement AddNewCategoryElement(XmlNode parentNode, string name, string value, ResultType resultType)
		{
			return AddNewCategoryElement(Thread.CurrentThread.CurrentUICulture, parentNode, name, value, resultType);
		}

		/// <summary>
		/// Returns null without creating anything when parentNode is null, which is why callers
		/// check the result. A null name or value and ResultType.None leave their attributes out.
		/// </summary>
		protected XmlElement AddNewCategoryElement(CultureInfo culture, XmlNode parentNode, string name, string value, ResultType resultType)
		{
			XmlElement newElement = null;

			if (parentNode != null)
			{
				newElement = CreateEmptyCategoryElement(culture);

				if (newElement != null)
				{
					if (name != null)
					{
						newElement.SetAttribute(_nameAttr, name);
					}

					if (value != null)
					{
						newElement.SetAttribute(_valueAttr, value);
					}

					if (resultType != ResultType.None)
					{
						newElement.SetAttribute(_resultAttr, resultType.ToString());
					}

					parentNode.AppendChild(newElement);
				}
			}

			return newElement;
		}

		

		/// <summary>
		/// Written into the result attribute as the member name; None means the attribute is
		/// absent.
		/// </summary>
		public enum ResultType { None, Information, Success, Error, Warning, Pending, Disabled }


		/// <summary>
		/// Handles a background test finishing. The entry is taken and removed under the lock, so
		/// only one call writes the rows, and the writes happen after the lock is released.
		/// Test_SoftwareUpdate is negated here to match the true passed for it in
		/// CreateCategory_ErrorTests.
		/// </summary>
		protected void BackgroundErrorTest_TestCompletedChanged(object sender, EventArgs e)
		{
			CBackgroundErrorChecker.CTestState test		= (CBackgroundErrorChecker.CTestState)sender;
			test.TestCompletedChanged					-= BackgroundErrorTest_TestCompletedChanged;

			Dictionary<CultureInfo, XmlElement> testCategoryElements = null;
			lock (_pendingUpdateItemsErrorTests)
			{
				if (_pendingUpdateItemsErrorTests.ContainsKey(test))
				{
					testCategoryElements = _pendingUpdateItemsErrorTests[test];
					_pendingUpdateItemsErrorTests.Remove(test);
				}
			}

			if (testCategoryElements != null)
			{
				foreach (CultureInfo culture in testCategoryElements.Keys)
				{
					using (new CultureSwitch(culture))
					{
						bool testResult = test.bTestResult;
						if (test == G.BkgdErrorChecker.Test_SoftwareUpdate)
						{
							testResult = !testResult;
						}

						testCategoryElements[culture].SetAttribute(_valueAttr, testResult ? DiagnosticsResources.DiagnosticsSummary_ErrorTests_TestPassed : DiagnosticsResources.DiagnosticsSummary_ErrorTests_TestFailed);
						testCategoryElements[culture].SetAttribute(_resultAttr, testResult ? ResultType.Success.ToString() : ResultType.Error.ToString());

						EventHelper.FireEventAsync<EventHandler<CategoryChangedEventArgs>, CategoryChangedEventArgs>(CategoryChanged, this, new CategoryChangedEventArgs(testCategoryElements[culture]), G.EvrotecEventLog);
					}
				}
			}
		}

		/// <summary>
		/// Rewrites the login row in every culture and raises CategoryChanged for each.
		/// </summary>
		protected void RemoteViewing_LoginStatusChanged(object sender, EventArgs e)
		{
			if (_onlineLoginStatusElements != null)
			{
				foreach (CultureInfo culture in _summaryDocuments.Keys)
				{
					using (new CultureSwitch(culture))
					{
						UpdateCategory_SyriRenOnline_LoginStatus	(G.RemoteViewing.Enabled);
						EventHelper.FireEventAsync<EventHandler<CategoryChangedEventArgs>, CategoryChangedEventArgs>(CategoryChanged, this, new CategoryChangedEventArgs(_onlineLoginStatusElements[culture]), G.EvrotecEventLog);
					}
				}
			}
		}

		protected void RemoteViewing_StreamingStatusChanged(object sender, StreamingStatusEventArgs e)
		{
			if (_onlineStreamingStatusElements != null)
			{
				// Loops over the cultures that have a streaming row rather than over all
				// documents.
				foreach (CultureInfo culture in _onlineStreamingStatusElements.Keys)
				{
					using (new CultureSwitch(culture))
					{
						UpdateCategory_SyriRenOnline_StreamingStatus(G.RemoteViewing.Enabled);
						EventHelper.FireEventAsync<EventHandler<CategoryChangedEventArgs>, CategoryChangedEventArgs>(CategoryChanged, this, new CategoryChangedEventArgs(_onlineStreamingStatusElements[culture]), G.EvrotecEventLog);
					}
				}
			}
		}

		private void RemoteViewing_OnRVRegisteredProductsChanged(object sender, EventArgs e)
		{
			if (_onlinePlatinumStatusElements != null)
			{
				foreach (CultureInfo culture in _onlinePlatinumStatusElements.Keys)
				{
					using (new CultureSwitch(culture))
					{
						UpdateCategory_SyriRenOnline_PlatinumStatus(G.RemoteViewing.Enabled);
						EventHelper.FireEventAsync<EventHandler<CategoryChangedEventArgs>, CategoryChangedEventArgs>(CategoryChanged, this, new CategoryChangedEventArgs(_onlinePlatinumStatusElements[culture]), G.EvrotecEventLog);
					}
				}
			}
		}

		private void RemoteViewing_OnRVCurrentConnectionModeChanged(object sender, EventArgs e)
		{
			if (_onlineConnectionModeStatusElements != null)
			{
				foreach (CultureInfo culture in _summaryDocuments.Keys)
				{
					using (new CultureSwitch(culture))
					{
						UpdateCategory_SyriRenOnline_ConnectionModeStatus(G.RemoteViewing.Enabled);
						EventHelper.FireEventAsync<EventHandler<CategoryChangedEventArgs>, CategoryChangedEventArgs>(CategoryChanged, this, new CategoryChangedEventArgs(_onlineConnectionModeStatusElements[culture]), G.EvrotecEventLog);
					}
				}
			}
		}

		/// <summary>
		/// Only an enabled connection in SyriRenOnline or Direct mode is a Success. SyriRenOnline
		/// shows the mode's short description; Direct adds IncomingConnection.VideoPort through a
		/// format. Any other mode, or remote viewing disabled, leaves empty text with Disabled.
		/// </summary>
		private void UpdateCategory_SyriRenOnline_ConnectionModeStatus(bool remoteViewingEnabled)
		{
			ResultType connectionModeStatusResult = ResultType.Disabled;
			string connectionModeStatusToDisplay = G.RemoteViewing.CurrentConnectionMode.GetShortDescription(Resources.ResourceManager);
			string connectionModeValueText = string.Empty;
			if (remoteViewingEnabled && G.RemoteViewing.CurrentConnectionMode == ConnectionMode.SyriRenOnline)
			{
				connectionModeStatusResult = ResultType.Success;
				connectionModeValueText = connectionModeStatusToDisplay;
			}
			else if (remoteViewingEnabled && G.RemoteViewing.CurrentConnectionMode == ConnectionMode.Direct)
			{
				connectionModeStatusResult = ResultType.Success;
				connectionModeValueText = String.Format(CultureInfo.CurrentCulture, DiagnosticsResources.DiagnosticsSummary_SyriRenOnline_ConnectionMode_DirectModeValue, connectionModeStatusToDisplay, IncomingConnection.VideoPort);
			}

			_onlineConnectionModeStatusElements[Thread.CurrentThread.CurrentUICulture].SetAttribute(_valueAttr, connectionModeValueText);
			if (connectionModeStatusResult == ResultType.None)
			{
				_onlineConnectionModeStatusElements[Thread.CurrentThread.CurrentUICulture].RemoveAttribute(_resultAttr);
			}
			else
			{
				_onlineConnectionModeStatusElements[Thread.CurrentThread.CurrentUICulture].SetAttribute(_resultAttr, connectionModeStatusResult.ToString());
			}
		}

		/// <summary>
		/// LoggedIn gives Success even when remote viewing is disabled. Otherwise, enabled gives
		/// Error and disabled keeps Disabled. The row is skipped when this culture has none.
		/// </summary>
		protected void UpdateCategory_SyriRenOnline_LoginStatus(bool remoteViewingEnabled)
		{
			if (_onlineLoginStatusElements != null && _onlineLoginStatusElements.ContainsKey(Thread.CurrentThread.CurrentUICulture))
			{
				ResultType loginStatusResult = remoteViewingEnabled ? ResultType.None : ResultType.Disabled;
				string loginStatusToDisplay = G.RemoteViewing.LoginStatus.GetShortDescription(Resources.ResourceManager);
				
				if (G.RemoteViewing.LoginStatus == LoginStatus.LoggedIn)
				{
					loginStatusResult = ResultType.Success;
				}
				else if (remoteViewingEnabled)
				{
					loginStatusResult = ResultType.Error;
				}

				_onlineLoginStatusElements[Thread.CurrentThread.CurrentUICulture].SetAttribute(_valueAttr, loginStatusToDisplay);

				if (loginStatusResult == ResultType.None)
				{
					_onlineLoginStatusElements[Thread.CurrentThread.CurrentUICulture].RemoveAttribute(_resultAttr);
				}
				else
				{
					_onlineLoginStatusElements[Thread.CurrentThread.CurrentUICulture].SetAttribute(_resultAttr, loginStatusResult.ToString());
				}
			}
		}

		/// <summary>
		/// Pull and push streams are a Success. No stream keeps the base result: none when enabled,
		/// Disabled otherwise. An unlisted stream type shows the no-stream text.
		/// </summary>
		protected void UpdateCategory_SyriRenOnline_StreamingStatus(bool remoteViewingEnabled)
		{
			ResultType streamingStatusResult = remoteViewingEnabled ? ResultType.None : ResultType.Disabled;
			string streamingStatusToDisplay = Resources.StreamType_NoStream_Description;
			switch (G.RemoteViewing.StreamingStatus)
			{
				case StreamType.None:
					streamingStatusToDisplay = Resources.StreamType_NoStream_Description;
					break;

				case StreamType.PullStream:
					streamingStatusToDisplay = Resources.StreamType_PullStream_Description;
					streamingStatusResult = ResultType.Success;
					break;

				case StreamType.PushStream:
					streamingStatusToDisplay = Resources.StreamType_PushStream_Description;
					streamingStatusResult = ResultType.Success;
					break;
			}

			_onlineStreamingStatusElements[Thread.CurrentThread.CurrentUICulture].SetAttribute(_valueAttr, streamingStatusToDisplay);

			if (streamingStatusResult == ResultType.None)
			{
				_onlineStreamingStatusElements[Thread.CurrentThread.CurrentUICulture].RemoveAttribute(_resultAttr);
			}
			else
			{
				_onlineStreamingStatusElements[Thread.CurrentThread.CurrentUICulture].SetAttribute(_resultAttr, streamingStatusResult.ToString());
			}
		}

		/// <summary>
		/// When registered product info is found, the result drops to None even if remote viewing
		/// is disabled. Only a positive day count gives Success and the active text with the
		/// remaining bytes, so found info with 0 days shows the inactive text with no result.
		/// </summary>
		protected void UpdateCategory_SyriRenOnline_PlatinumStatus(bool remoteViewingEnabled)
		{
			ResultType platinumStatusResult = remoteViewingEnabled ? ResultType.None : ResultType.Disabled;
			string platinumStatusToDisplay = DiagnosticsResources.DiagnosticsSummary_SyriRenOnline_PlatinumStatus_Inactive;
			int platinumDaysRemaining = 0;
			long platinumBytesRemaining = 0;
			if (G.RemoteViewing.ExtractRegisteredProductInfo(out platinumDaysRemaining, out platinumBytesRemaining))
			{
				platinumStatusResult = ResultType.None;
				if (platinumDaysRemaining > 0)
				{
					platinumStatusResult = ResultType.Success;
					platinumStatusToDisplay = String.Format(CultureInfo.CurrentCulture, DiagnosticsResources.DiagnosticsSummary_SyriRenOnline_PlatinumStatus_Active, Shlwapi.StrFormatByteSize(platinumBytesRemaining));
				}
			}

			_onlinePlatinumStatusElements[Thread.CurrentThread.CurrentUICulture].SetAttribute(_valueAttr, platinumStatusToDisplay);

			if (platinumStatusResult == ResultType.None)
			{
				_onlinePlatinumStatusElements[Thread.CurrentThread.CurrentUICulture].RemoveAttribute(_resultAttr);
			}
			else
			{
				_onlinePlatinumStatusElements[Thread.CurrentThread.CurrentUICulture].SetAttribute(_resultAttr, platinumStatusResult.ToString());
			}
		}


		/// <summary>
		/// NodeRemoved can report any kind of node, so only Category elements are passed on. The
		/// element is already detached at this point, so the event args built from it have a null
		/// Parent.
		/// </summary>
		private void SummaryDocument_NodeRemoved(object sender, XmlNodeChangedEventArgs e)
		{
			if (e.Action == XmlNodeChangedAction.Remove && e.Node.NodeType == XmlNodeType.Element && e.Node.LocalName == _CategoryElementName)
			{
				EventHelper.FireEventAsync<EventHandler<CategoryChangedEventArgs>, CategoryChangedEventArgs>(CategoryRemoved, this, new CategoryChangedEventArgs(e.Node as XmlElement), G.EvrotecEventLog);
			}
		}
	}
}
