/*
 * Exposes the alerts strings embedded in this assembly as static read-only properties, each
 * fetching the resource whose key is the same text as its own name. All getters go through one
 * ResourceManager, created on first use, and pass it the culture held in Culture. This class
 * caches no strings: every read repeats the lookup, so a change to Culture shows up on the next
 * read. The keys form two families: AlertsManager_Notification_* texts split into Headline,
 * SubHeadline and Details parts, and AlertType_*_DisplayValue names.
 */
using System.Text;
using System.Resources;
using System.Reflection;
using System.Globalization;

namespace SyriRen.Evrotec.Alerts
{
	/// <summary>
	/// DebuggerNonUserCode makes the debugger step over these getters when Just My Code is on, so
	/// stepping into an alert string lands back in the caller.
	/// </summary>
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	internal class AlertsResources
	{
		/// <summary>
		/// Null until ResourceManager is first read, then the single manager every getter uses for
		/// the rest of the process.
		/// </summary>
		private static global::System.Resources.ResourceManager resourceMan;

		/// <summary>
		/// Stays null unless Culture is set. A null culture passed to GetString means the calling
		/// thread's CurrentUICulture, so by default each thread sees strings in its own UI
		/// language.
		/// </summary>
		private static global::System.Globalization.CultureInfo resourceCulture;

		/// <summary>
		/// The constructor is empty and nothing in this class needs an instance; the suppression
		/// only silences the uncalled-code analysis rule for it.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal AlertsResources()
		{
		}

		/// <summary>
		/// EditorBrowsable Advanced hides this member from default IntelliSense lists but does not
		/// limit who may call it.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				// The base name must equal the namespace-qualified name of the embedded .resources
				// file. Otherwise, once no neutral resources are found, every property's GetString
				// throws MissingManifestResourceException.
				if (object.ReferenceEquals(resourceMan, null))
				{
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SyriRen.Evrotec.Alerts.AlertsResources", typeof(AlertsResources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		/// <summary>
		/// Static, so a value set here applies to every thread and every later read, not just the
		/// caller's; setting it back to null restores per-thread CurrentUICulture.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		/// <summary>
		/// GetString returns null when the resources exist but lack this key, so a typo in the
		/// literal or a renamed resx entry shows up as a null string rather than an exception. Keys
		/// compare case-sensitively because IgnoreCase is left false.
		/// </summary>
		internal static string AlertsManager_Notification_CameraSettingsChangedRemotely_Details
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_CameraSettingsChangedRemotely_Details", resourceCulture);
			}
		}

		/// <summary>
		/// For a specific culture such as fr-CA, a key absent there is looked up in fr and then in
		/// the neutral resources before null is returned.
		/// </summary>
		internal static string AlertsManager_Notification_CameraSettingsChangedRemotely_Headline
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_CameraSettingsChangedRemotely_Headline", resourceCulture);
			}
		}

		internal static string AlertsManager_Notification_ExistingCameraDiscoveredAfterMissing_Details
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_ExistingCameraDiscoveredAfterMissing_Details", resourceCulture);
			}
		}

		internal static string AlertsManager_Notification_ExistingCameraDiscoveredAfterMissing_Headline
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_ExistingCameraDiscoveredAfterMissing_Headline", resourceCulture);
			}
		}

		internal static string AlertsManager_Notification_ExistingCameraNotDetected_Details
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_ExistingCameraNotDetected_Details", resourceCulture);
			}
		}

		internal static string AlertsManager_Notification_ExistingCameraNotDetected_Headline
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_ExistingCameraNotDetected_Headline", resourceCulture);
			}
		}

		/// <summary>
		/// Live remote viewing has two Details keys, Started and Stopped, against one Headline key;
		/// which getter is read decides the text, and neither key falls back to the other.
		/// </summary>
		internal static string AlertsManager_Notification_LiveRemoteViewing_Details_Started
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_LiveRemoteViewing_Details_Started", resourceCulture);
			}
		}

		internal static string AlertsManager_Notification_LiveRemoteViewing_Details_Stopped
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_LiveRemoteViewing_Details_Stopped", resourceCulture);
			}
		}

		internal static string AlertsManager_Notification_LiveRemoteViewing_Headline
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_LiveRemoteViewing_Headline", resourceCulture);
			}
		}

		internal static string AlertsManager_Notification_MotionDetected_Details
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_MotionDetected_Details", resourceCulture);
			}
		}

		internal static string AlertsManager_Notification_MotionDetected_Headline
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_MotionDetected_Headline", resourceCulture);
			}
		}

		internal static string AlertsManager_Notification_NewCameraDiscovered_Details
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_NewCameraDiscovered_Details", resourceCulture);
			}
		}

		internal static string AlertsManager_Notification_NewCameraDiscovered_Headline
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_NewCameraDiscovered_Headline", resourceCulture);
			}
		}

		/// <summary>
		/// The RecordedRemoteViewing keys mirror the LiveRemoteViewing ones key for key, and each
		/// is fetched independently.
		/// </summary>
		internal static string AlertsManager_Notification_RecordedRemoteViewing_Details_Started
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_RecordedRemoteViewing_Details_Started", resourceCulture);
			}
		}

		internal static string AlertsManager_Notification_RecordedRemoteViewing_Details_Stopped
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_RecordedRemoteViewing_Details_Stopped", resourceCulture);
			}
		}

		internal static string AlertsManager_Notification_RecordedRemoteViewing_Headline
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_RecordedRemoteViewing_Headline", resourceCulture);
			}
		}

		/// <summary>
		/// HaveStorage and NoStorage are alternative Details keys under one
		/// RegisteredProductsChanged headline; this class holds no logic to choose between them.
		/// </summary>
		internal static string AlertsManager_Notification_RegisteredProductsChanged_Details_HaveStorage
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_RegisteredProductsChanged_Details_HaveStorage", resourceCulture);
			}
		}

		internal static string AlertsManager_Notification_RegisteredProductsChanged_Details_NoStorage
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_RegisteredProductsChanged_Details_NoStorage", resourceCulture);
			}
		}

		internal static string AlertsManager_Notification_RegisteredProductsChanged_Headline
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_RegisteredProductsChanged_Headline", resourceCulture);
			}
		}

		internal static string AlertsManager_Notification_RemoteViewing_SubHeadline_StartDirect
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_RemoteViewing_SubHeadline_StartDirect", resourceCulture);
			}
		}

		internal static string AlertsManager_Notification_RemoteViewing_SubHeadline_StartRelay
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_RemoteViewing_SubHeadline_StartRelay", resourceCulture);
			}
		}

		internal static string AlertsManager_Notification_RemoteViewing_SubHeadline_Stopped
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_RemoteViewing_SubHeadline_Stopped", resourceCulture);
			}
		}

		/// <summary>
		/// Reconnection has Details and SubHeadline keys but no Headline key, while the
		/// unexpected-disconnection entry has only a SubHeadline key.
		/// </summary>
		internal static string AlertsManager_Notification_RemoteViewingReconnectionAfterDisconnection_Details
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_RemoteViewingReconnectionAfterDisconnection_Details", resourceCulture);
			}
		}

		internal static string AlertsManager_Notification_RemoteViewingReconnectionAfterDisconnection_SubHeadline
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_RemoteViewingReconnectionAfterDisconnection_SubHeadline", resourceCulture);
			}
		}

		internal static string AlertsManager_Notification_RemoteViewingUnexpectedDisconnection_SubHeadline
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_RemoteViewingUnexpectedDisconnection_SubHeadline", resourceCulture);
			}
		}

		/// <summary>
		/// GetString throws InvalidOperationException if the entry under this key holds a
		/// non-string object, so these keys must stay string resources.
		/// </summary>
		internal static string AlertsManager_Notification_SchedulerEvent_Details_Repeats
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_SchedulerEvent_Details_Repeats", resourceCulture);
			}
		}

		internal static string AlertsManager_Notification_SchedulerEvent_Details_SpansMultipleDays
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_SchedulerEvent_Details_SpansMultipleDays", resourceCulture);
			}
		}

		/// <summary>
		/// SchedulerEventBegin and SchedulerEventEnd each have only a Headline key; the
		/// SchedulerEvent_Details keys carry neither Begin nor End in their names.
		/// </summary>
		internal static string AlertsManager_Notification_SchedulerEventBegin_Headline
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_SchedulerEventBegin_Headline", resourceCulture);
			}
		}

		internal static string AlertsManager_Notification_SchedulerEventEnd_Headline
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_SchedulerEventEnd_Headline", resourceCulture);
			}
		}

		/// <summary>
		/// Each read is a fresh lookup in the ResourceManager's cached resource set; code reading
		/// many strings in a loop can keep the result in a local instead.
		/// </summary>
		internal static string AlertsManager_Notification_VideoProtected_Details_Protected
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_VideoProtected_Details_Protected", resourceCulture);
			}
		}

		internal static string AlertsManager_Notification_VideoProtected_Details_Unprotected
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_VideoProtected_Details_Unprotected", resourceCulture);
			}
		}

		internal static string AlertsManager_Notification_VideoProtected_Headline
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_VideoProtected_Headline", resourceCulture);
			}
		}

		/// <summary>
		/// Adding a key to the resx file does not add a getter here; a new string needs a new
		/// property whose literal matches the key exactly.
		/// </summary>
		internal static string AlertsManager_Notification_SyriRenOnline_Headline
		{
			get
			{
				return ResourceManager.GetString("AlertsManager_Notification_SyriRenOnline_Headline", resourceCulture);
			}
		}

		/// <summary>
		/// The DisplayValue keys follow one pattern, AlertType_ + name + _DisplayValue, so
		/// CameraSettingsChangedRemotely maps to this key.
		/// </summary>
		internal static string AlertType_CameraSettingsChangedRemotely_DisplayValue
		{
			get
			{
				return ResourceManager.GetString("AlertType_CameraSettingsChangedRemotely_DisplayValue", resourceCulture);
			}
		}

		/// <summary>
		/// ExistingCameraDiscovered has a DisplayValue key but, unlike
		/// ExistingCameraDiscoveredAfterMissing, no Notification keys in this class.
		/// </summary>
		internal static string AlertType_ExistingCameraDiscovered_DisplayValue
		{
			get
			{
				return ResourceManager.GetString("AlertType_ExistingCameraDiscovered_DisplayValue", resourceCulture);
			}
		}

		internal static string AlertType_ExistingCameraDiscoveredAfterMissing_DisplayValue
		{
			get
			{
				return ResourceManager.GetString("AlertType_ExistingCameraDiscoveredAfterMissing_DisplayValue", resourceCulture);
			}
		}

		internal static string AlertType_ExistingCameraNotDetected_DisplayValue
		{
			get
			{
				return ResourceManager.GetString("AlertType_ExistingCameraNotDetected_DisplayValue", resourceCulture);
			}
		}

		/// <summary>
		/// HitLocalQuotaSinceChange, OnlineStoredVideoDeletedRemotely and the OverloadState pair
		/// are DisplayValue keys with no matching Notification key here.
		/// </summary>
		internal static string AlertType_HitLocalQuotaSinceChange_DisplayValue
		{
			get
			{
				return ResourceManager.GetString("AlertType_HitLocalQuotaSinceChange_DisplayValue", resourceCulture);
			}
		}

		internal static string AlertType_LiveRemoteViewingStarted_DisplayValue
		{
			get
			{
				return ResourceManager.GetString("AlertType_LiveRemoteViewingStarted_DisplayValue", resourceCulture);
			}
		}

		internal static string AlertType_LiveRemoteViewingStopped_DisplayValue
		{
			get
			{
				return ResourceManager.GetString("AlertType_LiveRemoteViewingStopped_DisplayValue", resourceCulture);
			}
		}

		internal static string AlertType_MotionDetected_DisplayValue
		{
			get
			{
				return ResourceManager.GetString("AlertType_MotionDetected_DisplayValue", resourceCulture);
			}
		}

		internal static string AlertType_NewCameraDiscovered_DisplayValue
		{
			get
			{
				return ResourceManager.GetString("AlertType_NewCameraDiscovered_DisplayValue", resourceCulture);
			}
		}

		internal static string AlertType_OnlineStoredVideoDeletedRemotely_DisplayValue
		{
			get
			{
				return ResourceManager.GetString("AlertType_OnlineStoredVideoDeletedRemotely_DisplayValue", resourceCulture);
			}
		}

		internal static string AlertType_OverloadStateEnter_DisplayValue
		{
			get
			{
				return ResourceManager.GetString("AlertType_OverloadStateEnter_DisplayValue", resourceCulture);
			}
		}

		internal static string AlertType_OverloadStateExit_DisplayValue
		{
			get
			{
				return ResourceManager.GetString("AlertType_OverloadStateExit_DisplayValue", resourceCulture);
			}
		}

		internal static string AlertType_RecordedRemoteViewingStarted_DisplayValue
		{
			get
			{
				return ResourceManager.GetString("AlertType_RecordedRemoteViewingStarted_DisplayValue", resourceCulture);
			}
		}

		internal static string AlertType_RecordedRemoteViewingStopped_DisplayValue
		{
			get
			{
				return ResourceManager.GetString("AlertType_RecordedRemoteViewingStopped_DisplayValue", resourceCulture);
			}
		}

		internal static string AlertType_RegisteredProductsChanged_DisplayValue
		{
			get
			{
				return ResourceManager.GetString("AlertType_RegisteredProductsChanged_DisplayValue", resourceCulture);
			}
		}

		internal static string AlertType_RemoteViewingReconnectionAfterDisconnection_DisplayValue
		{
			get
			{
				return ResourceManager.GetString("AlertType_RemoteViewingReconnectionAfterDisconnection_DisplayValue", resourceCulture);
			}
		}

		internal static string AlertType_RemoteViewingUnexpectedDisconnection_DisplayValue
		{
			get
			{
				return ResourceManager.GetString("AlertType_RemoteViewingUnexpectedDisconnection_DisplayValue", resourceCulture);
			}
		}

		/// <summary>
		/// Like every getter, this returns the string for resourceCulture as it stands at the
		/// moment of the call, so text fetched before a Culture change is not updated.
		/// </summary>
		internal static string AlertType_SchedulerEventBegin_DisplayValue
		{
			get
			{
				return ResourceManager.GetString("AlertType_SchedulerEventBegin_DisplayValue", resourceCulture);
			}
		}

		internal static string AlertType_SchedulerEventEnd_DisplayValue
		{
			get
			{
				return ResourceManager.GetString("AlertType_SchedulerEventEnd_DisplayValue", resourceCulture);
			}
		}
	}
}
