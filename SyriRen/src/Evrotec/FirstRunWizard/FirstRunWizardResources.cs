/*
 * Serves localized text from the assembly's embedded resources as static, read-only string
 * properties, so callers use compile-checked names instead of raw key strings. Each string getter
 * passes its own name as the key to one shared ResourceManager. The ResourceManager property
 * creates that manager on first use and reuses it afterwards. The static Culture value is handed
 * to every lookup, so setting it changes what all later reads return. While Culture is null, each
 * lookup uses the calling thread's current UI culture. No string is stored here, so every read
 * goes back to the ResourceManager.
 */
namespace SyriRen.Evrotec.FirstRunWizard {
    /// <summary>
    /// DebuggerNonUserCode makes debuggers step over these members by default, so stepping into a
    /// property read in calling code does not stop here. GeneratedCode marks the class as output of
    /// the strongly typed resource builder, which rewrites it from the resource file. New or
    /// renamed keys therefore belong in that resource file, not in hand edits to this class.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class FirstRunWizardResources {
        
        /// <summary>
        /// Holds the single shared ResourceManager and stays null until the ResourceManager getter
        /// first runs. Its creation is not locked, so two threads reading a first string at the
        /// same moment may each build a manager, and the later assignment wins. Both are built from
        /// the same base name and assembly, so either one yields the same strings.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture passed to every GetString call below; it starts as null. With null, the
        /// ResourceManager resolves the culture from the current thread's UI culture at the moment
        /// of each call. The same property can therefore return different languages on threads
        /// whose UI cultures differ.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Empty, and internal so only this assembly can call it. Every member is static, so an
        /// instance gives access to nothing that the type name alone does not.
        /// </summary>
        internal FirstRunWizardResources() {
        }
        
        /// <summary>
        /// Advanced browsability hides this property from IntelliSense in editors set to hide
        /// advanced members; code can still call it normally.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            // Any string property can be the first access in the program. Whichever one it is
            // triggers the lazy creation here, so callers never need a separate initialisation
            // call before reading text.
            get {
                // ReferenceEquals tests for null without going through any overloaded equality
                // operator. The manager is built only while the field is still null, so later
                // calls reuse the same instance and the resource sets it has already loaded.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the manifest name of the embedded neutral
                    // resources, here the namespace plus the class name. If it does not match, the
                    // constructor still succeeds, but the first GetString throws
                    // MissingManifestResourceException because no neutral resources are found. The
                    // assembly taken from typeof holds the neutral resources and is the starting
                    // point for finding culture-specific satellite assemblies.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SyriRen.Evrotec.FirstRunWizard.FirstRunWizardResources", typeof(FirstRunWizardResources).Assembly);
                    resourceMan = temp;
                }
                // Returns the cached manager. Code that keeps this reference shares the instance
                // used by all the string properties below.
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Sets the lookup culture for every string property in the class at once. The backing
        /// field is static, so one value is shared by all threads and all callers; it is not
        /// limited to one form or one operation.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            // Returns whatever was last stored, including null, which means lookups follow the
            // thread's UI culture.
            get {
                return resourceCulture;
            }
            set {
                // Stores the given value without validation, null included. Storing null returns
                // all lookups to the thread's current UI culture. A culture that has no satellite
                // resources does not fail: lookups fall back through its parent cultures to the
                // neutral resources.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Every property below follows one pattern: the key literal equals the property name, and
        /// GetString matches it case-sensitively against the resource entry names. Editing the
        /// literal without renaming the resource entry leaves a key the resources lack, and
        /// GetString then returns null rather than throwing.
        /// </summary>
        internal static string FRW_CheckingForExistingFiles {
            get {
                // Worked trace: with Culture set to fr-CA, GetString looks for the key in fr-CA
                // resources, then in fr, then in the neutral resources embedded in this assembly,
                // and returns the first match. With Culture null, the same chain starts from the
                // thread's UI culture instead.
                return ResourceManager.GetString("FRW_CheckingForExistingFiles", resourceCulture);
            }
        }
        
        /// <summary>
        /// Fetched on its own; this class does not join it with the other FRW_ConflictingAdapter_*
        /// strings or fill in any values, so any assembly of the final message happens in the
        /// caller.
        /// </summary>
        internal static string FRW_ConflictingAdapter_SetIP {
            get {
                return ResourceManager.GetString("FRW_ConflictingAdapter_SetIP", resourceCulture);
            }
        }
        
        internal static string FRW_ConflictingAdapter_Text {
            get {
                return ResourceManager.GetString("FRW_ConflictingAdapter_Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// FRW_ConflictingAdapter_Text_PhraseForLink is a separate entry from
        /// FRW_ConflictingAdapter_Text, and neither is derived from the other here. If a caller
        /// looks for this phrase inside the longer text, the two entries must be translated
        /// consistently in every culture, or the search fails.
        /// </summary>
        internal static string FRW_ConflictingAdapter_Text_PhraseForLink {
            get {
                return ResourceManager.GetString("FRW_ConflictingAdapter_Text_PhraseForLink", resourceCulture);
            }
        }
        
        internal static string FRW_ConflictingAdapter_UnknownNicName {
            get {
                return ResourceManager.GetString("FRW_ConflictingAdapter_UnknownNicName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal must keep exactly the same spelling as the resource entry's name. An
        /// edit to only one of the two makes GetString return null for every culture.
        /// </summary>
        internal static string FRW_DiscardFileWarnning {
            get {
                return ResourceManager.GetString("FRW_DiscardFileWarnning", resourceCulture);
            }
        }
        
        /// <summary>
        /// The four FRW_DVSSAllocation_* strings are independent lookups. This class calls no
        /// formatting method, so any values shown alongside or inside them are inserted by the
        /// caller.
        /// </summary>
        internal static string FRW_DVSSAllocation_EnterPositiveNumber {
            get {
                return ResourceManager.GetString("FRW_DVSSAllocation_EnterPositiveNumber", resourceCulture);
            }
        }
        
        internal static string FRW_DVSSAllocation_InvalidEntry {
            get {
                return ResourceManager.GetString("FRW_DVSSAllocation_InvalidEntry", resourceCulture);
            }
        }
        
        internal static string FRW_DVSSAllocation_ValueGreaterThan {
            get {
                return ResourceManager.GetString("FRW_DVSSAllocation_ValueGreaterThan", resourceCulture);
            }
        }
        
        internal static string FRW_DVSSAllocation_ValueLessThan {
            get {
                return ResourceManager.GetString("FRW_DVSSAllocation_ValueLessThan", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returned exactly as stored, with no string.Format applied. Number formatting therefore
        /// happens in the caller, and the culture it uses can differ from the one used here to
        /// choose the text.
        /// </summary>
        internal static string FRW_ffGB_Rounded {
            get {
                return ResourceManager.GetString("FRW_ffGB_Rounded", resourceCulture);
            }
        }
        
        /// <summary>
        /// Digits in key names such as FRW_FindCameras_Check169NIC are only part of the identifier;
        /// nothing in this class parses, compares or exposes a number.
        /// </summary>
        internal static string FRW_FindCameras_Check169NIC {
            get {
                return ResourceManager.GetString("FRW_FindCameras_Check169NIC", resourceCulture);
            }
        }
        
        internal static string FRW_FindCameras_Check3rdPartyFirewalls {
            get {
                return ResourceManager.GetString("FRW_FindCameras_Check3rdPartyFirewalls", resourceCulture);
            }
        }
        
        internal static string FRW_FindCameras_CheckFirewall {
            get {
                return ResourceManager.GetString("FRW_FindCameras_CheckFirewall", resourceCulture);
            }
        }
        
        internal static string FRW_FindCameras_ClickNext {
            get {
                return ResourceManager.GetString("FRW_FindCameras_ClickNext", resourceCulture);
            }
        }
        
        internal static string FRW_FindCameras_ConfigureUSB {
            get {
                return ResourceManager.GetString("FRW_FindCameras_ConfigureUSB", resourceCulture);
            }
        }
        
        /// <summary>
        /// No result is stored, so reading this property twice can return different text if Culture
        /// or the thread's UI culture changes between the two reads.
        /// </summary>
        internal static string FRW_FindCameras_DiscoveryStep {
            get {
                return ResourceManager.GetString("FRW_FindCameras_DiscoveryStep", resourceCulture);
            }
        }
        
        internal static string FRW_FindCameras_ErrorSettingIPAddressTitle {
            get {
                return ResourceManager.GetString("FRW_FindCameras_ErrorSettingIPAddressTitle", resourceCulture);
            }
        }
        
        internal static string FRW_FindCameras_HowMany {
            get {
                return ResourceManager.GetString("FRW_FindCameras_HowMany", resourceCulture);
            }
        }
        
        internal static string FRW_FindCameras_MoreCamers {
            get {
                return ResourceManager.GetString("FRW_FindCameras_MoreCamers", resourceCulture);
            }
        }
        
        /// <summary>
        /// The _1 and _2 suffixes name two separate entries that are fetched independently. The
        /// order in which they are shown is decided by the caller; the suffixes do not impose it.
        /// </summary>
        internal static string FRW_FindCameras_MultipleHomePlugDevices_1 {
            get {
                return ResourceManager.GetString("FRW_FindCameras_MultipleHomePlugDevices_1", resourceCulture);
            }
        }
        
        internal static string FRW_FindCameras_MultipleHomePlugDevices_2 {
            get {
                return ResourceManager.GetString("FRW_FindCameras_MultipleHomePlugDevices_2", resourceCulture);
            }
        }
        
        internal static string FRW_FindCameras_OnlyOneHomePlugDevice {
            get {
                return ResourceManager.GetString("FRW_FindCameras_OnlyOneHomePlugDevice", resourceCulture);
            }
        }
        
        /// <summary>
        /// If an entry under this key exists but holds a value that is not a string, GetString
        /// throws InvalidOperationException, so the resource entry must stay a string.
        /// </summary>
        internal static string FRW_FindCameras_PrivatePassword {
            get {
                return ResourceManager.GetString("FRW_FindCameras_PrivatePassword", resourceCulture);
            }
        }
        
        internal static string FRW_FindCameras_Reacquiring {
            get {
                return ResourceManager.GetString("FRW_FindCameras_Reacquiring", resourceCulture);
            }
        }
        
        /// <summary>
        /// A culture's satellite resources may leave out some of these Scan texts. A key missing
        /// from a satellite is taken from the parent or neutral resources instead, so only a key
        /// missing from every level yields null.
        /// </summary>
        internal static string FRW_FindCameras_Scan1_Text1 {
            get {
                return ResourceManager.GetString("FRW_FindCameras_Scan1_Text1", resourceCulture);
            }
        }
        
        internal static string FRW_FindCameras_Scan1_Text2 {
            get {
                return ResourceManager.GetString("FRW_FindCameras_Scan1_Text2", resourceCulture);
            }
        }
        
        internal static string FRW_FindCameras_Scan1_Text3 {
            get {
                return ResourceManager.GetString("FRW_FindCameras_Scan1_Text3", resourceCulture);
            }
        }
        
        internal static string FRW_FindCameras_Scan2_Text1 {
            get {
                return ResourceManager.GetString("FRW_FindCameras_Scan2_Text1", resourceCulture);
            }
        }
        
        /// <summary>
        /// The fallback works per key, not per set: a screen built from several of these strings
        /// can show some lines in the selected language and others in the neutral language when a
        /// translation is incomplete.
        /// </summary>
        internal static string FRW_FindCameras_SearchingAdditionalCameras {
            get {
                return ResourceManager.GetString("FRW_FindCameras_SearchingAdditionalCameras", resourceCulture);
            }
        }
        
        internal static string FRW_FindCameras_SearchingUSB {
            get {
                return ResourceManager.GetString("FRW_FindCameras_SearchingUSB", resourceCulture);
            }
        }
        
        internal static string FRW_FindCameras_SkipCheck169NIC {
            get {
                return ResourceManager.GetString("FRW_FindCameras_SkipCheck169NIC", resourceCulture);
            }
        }
        
        internal static string FRW_FindCameras_VerifyIntellonAPI {
            get {
                return ResourceManager.GetString("FRW_FindCameras_VerifyIntellonAPI", resourceCulture);
            }
        }
        
        internal static string FRW_FindCameras_WithoutPassword {
            get {
                return ResourceManager.GetString("FRW_FindCameras_WithoutPassword", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like each getter here, this one has no setter; text changes are made only in the
        /// resource data, and the property always reflects what that data holds for the active
        /// culture.
        /// </summary>
        internal static string FRW_FindCamerasCheckingUSBEnabled {
            get {
                return ResourceManager.GetString("FRW_FindCamerasCheckingUSBEnabled", resourceCulture);
            }
        }
        
        internal static string FRW_FindCamers_TestCompleted {
            get {
                return ResourceManager.GetString("FRW_FindCamers_TestCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        /// Internal access limits reading these texts through the properties to code compiled into
        /// this assembly.
        /// </summary>
        internal static string FRW_FindMyCameras_CheckConflictingNetworkAdapters {
            get {
                return ResourceManager.GetString("FRW_FindMyCameras_CheckConflictingNetworkAdapters", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each returned string is immutable. Callers that trim, concatenate or replace parts of it
        /// get new strings, and the value held by the ResourceManager stays unchanged for later
        /// reads.
        /// </summary>
        internal static string FRW_FinishPage_CompleteAllTestsPassed {
            get {
                return ResourceManager.GetString("FRW_FinishPage_CompleteAllTestsPassed", resourceCulture);
            }
        }
        
        internal static string FRW_FinishPage_CreateAccount {
            get {
                return ResourceManager.GetString("FRW_FinishPage_CreateAccount", resourceCulture);
            }
        }
        
        internal static string FRW_FinishPage_DiskAllocation {
            get {
                return ResourceManager.GetString("FRW_FinishPage_DiskAllocation", resourceCulture);
            }
        }
        
        internal static string FRW_FinishPage_FindMyCamerasTitle {
            get {
                return ResourceManager.GetString("FRW_FinishPage_FindMyCamerasTitle", resourceCulture);
            }
        }
        
        internal static string FRW_FinishPage_FoundAllCameras {
            get {
                return ResourceManager.GetString("FRW_FinishPage_FoundAllCameras", resourceCulture);
            }
        }
        
        internal static string FRW_FinishPage_FoundCamera {
            get {
                return ResourceManager.GetString("FRW_FinishPage_FoundCamera", resourceCulture);
            }
        }
        
        internal static string FRW_FinishPage_FoundPartCamera {
            get {
                return ResourceManager.GetString("FRW_FinishPage_FoundPartCamera", resourceCulture);
            }
        }
        
        /// <summary>
        /// FRW_FinishPage_Incomplete and FRW_FinishPage_IncompleteTryAgainLater are unrelated
        /// lookups; neither falls back to the other when one of them is missing.
        /// </summary>
        internal static string FRW_FinishPage_Incomplete {
            get {
                return ResourceManager.GetString("FRW_FinishPage_Incomplete", resourceCulture);
            }
        }
        
        internal static string FRW_FinishPage_IncompleteTryAgainLater {
            get {
                return ResourceManager.GetString("FRW_FinishPage_IncompleteTryAgainLater", resourceCulture);
            }
        }
        
        internal static string FRW_FinishPage_RecordedVideo {
            get {
                return ResourceManager.GetString("FRW_FinishPage_RecordedVideo", resourceCulture);
            }
        }
        
        internal static string FRW_FinishPage_RemoteViewing {
            get {
                return ResourceManager.GetString("FRW_FinishPage_RemoteViewing", resourceCulture);
            }
        }
        
        internal static string FRW_FinishPage_RemoteViewingNote {
            get {
                return ResourceManager.GetString("FRW_FinishPage_RemoteViewingNote", resourceCulture);
            }
        }
        
        internal static string FRW_FinishPage_RerunWizard {
            get {
                return ResourceManager.GetString("FRW_FinishPage_RerunWizard", resourceCulture);
            }
        }
        
        internal static string FRW_FinishPage_SetupComplete {
            get {
                return ResourceManager.GetString("FRW_FinishPage_SetupComplete", resourceCulture);
            }
        }
        
        internal static string FRW_FinishPage_SetupInComplete {
            get {
                return ResourceManager.GetString("FRW_FinishPage_SetupInComplete", resourceCulture);
            }
        }
        
        internal static string FRW_FinishPage_SetUpLater {
            get {
                return ResourceManager.GetString("FRW_FinishPage_SetUpLater", resourceCulture);
            }
        }
        
        /// <summary>
        /// The FRW_FinishPage_* keys share a prefix only by name; the ResourceManager treats each
        /// as a flat, independent entry with no grouping or hierarchy.
        /// </summary>
        internal static string FRW_FinishPage_SystemConfiguration {
            get {
                return ResourceManager.GetString("FRW_FinishPage_SystemConfiguration", resourceCulture);
            }
        }
        
        internal static string FRW_FinishPage_UnableFindCamera {
            get {
                return ResourceManager.GetString("FRW_FinishPage_UnableFindCamera", resourceCulture);
            }
        }
        
        internal static string FRW_FinishPage_UseExistingAccount {
            get {
                return ResourceManager.GetString("FRW_FinishPage_UseExistingAccount", resourceCulture);
            }
        }
        
        internal static string FRW_FinishPage_VideoLocation {
            get {
                return ResourceManager.GetString("FRW_FinishPage_VideoLocation", resourceCulture);
            }
        }
        
        internal static string FRW_FinishPage_SyriRenCameras {
            get {
                return ResourceManager.GetString("FRW_FinishPage_SyriRenCameras", resourceCulture);
            }
        }
        
        internal static string FRW_FinishPage_WizardWillRunAgain {
            get {
                return ResourceManager.GetString("FRW_FinishPage_WizardWillRunAgain", resourceCulture);
            }
        }
        
        internal static string FRW_FinishPage_YourCurrentSelections {
            get {
                return ResourceManager.GetString("FRW_FinishPage_YourCurrentSelections", resourceCulture);
            }
        }
        
        internal static string FRW_FinishPage_YourResults {
            get {
                return ResourceManager.GetString("FRW_FinishPage_YourResults", resourceCulture);
            }
        }
        
        /// <summary>
        /// The FRW_Firewall_* strings are plain labels read one at a time; this class does not test
        /// or report any firewall state.
        /// </summary>
        internal static string FRW_Firewall_ContentFilters {
            get {
                return ResourceManager.GetString("FRW_Firewall_ContentFilters", resourceCulture);
            }
        }
        
        /// <summary>
        /// The 67 and 68 in these key names belong to the identifiers only; the class neither reads
        /// nor exposes port numbers.
        /// </summary>
        internal static string FRW_Firewall_DHCPPort67 {
            get {
                return ResourceManager.GetString("FRW_Firewall_DHCPPort67", resourceCulture);
            }
        }
        
        internal static string FRW_Firewall_DHCPPort68 {
            get {
                return ResourceManager.GetString("FRW_Firewall_DHCPPort68", resourceCulture);
            }
        }
        
        internal static string FRW_Firewall_Firewalls {
            get {
                return ResourceManager.GetString("FRW_Firewall_Firewalls", resourceCulture);
            }
        }
        
        internal static string FRW_Firewall_FirewallsAndContentFilters {
            get {
                return ResourceManager.GetString("FRW_Firewall_FirewallsAndContentFilters", resourceCulture);
            }
        }
        
        internal static string FRW_Firewall_TCP {
            get {
                return ResourceManager.GetString("FRW_Firewall_TCP", resourceCulture);
            }
        }
        
        internal static string FRW_Firewall_TypesBlocked {
            get {
                return ResourceManager.GetString("FRW_Firewall_TypesBlocked", resourceCulture);
            }
        }
        
        internal static string FRW_Firewall_UDPBroadcast {
            get {
                return ResourceManager.GetString("FRW_Firewall_UDPBroadcast", resourceCulture);
            }
        }
        
        internal static string FRW_Firewall_UDPPointToPoint {
            get {
                return ResourceManager.GetString("FRW_Firewall_UDPPointToPoint", resourceCulture);
            }
        }
        
        internal static string FRW_Firewall_UPnP {
            get {
                return ResourceManager.GetString("FRW_Firewall_UPnP", resourceCulture);
            }
        }
        
        internal static string FRW_Firewall_XMPP {
            get {
                return ResourceManager.GetString("FRW_Firewall_XMPP", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returned raw, like FRW_ffGB_Rounded; any size value that appears with it is formatted by
        /// the caller.
        /// </summary>
        internal static string FRW_FormattedGBytes {
            get {
                return ResourceManager.GetString("FRW_FormattedGBytes", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each _Msg and _Title pair is two separate GetString calls. If Culture changes between
        /// reading a title and its message, the two can come from different cultures.
        /// </summary>
        internal static string FRW_InternetProblem_Msg {
            get {
                return ResourceManager.GetString("FRW_InternetProblem_Msg", resourceCulture);
            }
        }
        
        internal static string FRW_InternetProblem_Title {
            get {
                return ResourceManager.GetString("FRW_InternetProblem_Title", resourceCulture);
            }
        }
        
        internal static string FRW_InvalidAccountParameters_Msg {
            get {
                return ResourceManager.GetString("FRW_InvalidAccountParameters_Msg", resourceCulture);
            }
        }
        
        internal static string FRW_InvalidAccountParameters_Title {
            get {
                return ResourceManager.GetString("FRW_InvalidAccountParameters_Title", resourceCulture);
            }
        }
        
        internal static string FRW_InvalidAccountPassword_Msg {
            get {
                return ResourceManager.GetString("FRW_InvalidAccountPassword_Msg", resourceCulture);
            }
        }
        
        internal static string FRW_InvalidAccountPassword_Title {
            get {
                return ResourceManager.GetString("FRW_InvalidAccountPassword_Title", resourceCulture);
            }
        }
        
        internal static string FRW_InvalidEmailAccount_Msg {
            get {
                return ResourceManager.GetString("FRW_InvalidEmailAccount_Msg", resourceCulture);
            }
        }
        
        internal static string FRW_InvalidEmailAccount_Title {
            get {
                return ResourceManager.GetString("FRW_InvalidEmailAccount_Title", resourceCulture);
            }
        }
        
        internal static string FRW_InvalidLocationName_Msg {
            get {
                return ResourceManager.GetString("FRW_InvalidLocationName_Msg", resourceCulture);
            }
        }
        
        internal static string FRW_InvalidLocationName_Title {
            get {
                return ResourceManager.GetString("FRW_InvalidLocationName_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// Paired validation texts such as FRW_InvalidPathWarnning and FRW_ValidPathWarning are
        /// distinct entries; this class performs no path checks and only supplies the wording.
        /// </summary>
        internal static string FRW_InvalidPathWarnning {
            get {
                return ResourceManager.GetString("FRW_InvalidPathWarnning", resourceCulture);
            }
        }
        
        internal static string FRW_NameCameras_CameraNameRule {
            get {
                return ResourceManager.GetString("FRW_NameCameras_CameraNameRule", resourceCulture);
            }
        }
        
        internal static string FRW_NeedMoreDiskSpace {
            get {
                return ResourceManager.GetString("FRW_NeedMoreDiskSpace", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key names that mention a length, such as FRW_NewAccountAnswerLength, refer only to text;
        /// no length limit is enforced or computed in this class.
        /// </summary>
        internal static string FRW_NewAccountAnswerLength {
            get {
                return ResourceManager.GetString("FRW_NewAccountAnswerLength", resourceCulture);
            }
        }
        
        internal static string FRW_NewAccountEmailNotMatch_Msg {
            get {
                return ResourceManager.GetString("FRW_NewAccountEmailNotMatch_Msg", resourceCulture);
            }
        }
        
        internal static string FRW_NewAccountEmailNotMatch_Title {
            get {
                return ResourceManager.GetString("FRW_NewAccountEmailNotMatch_Title", resourceCulture);
            }
        }
        
        internal static string FRW_NewAccountEmailUsed_Msg {
            get {
                return ResourceManager.GetString("FRW_NewAccountEmailUsed_Msg", resourceCulture);
            }
        }
        
        internal static string FRW_NewAccountEmailUsed_Title {
            get {
                return ResourceManager.GetString("FRW_NewAccountEmailUsed_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// One title key, FRW_NewAccountEntryTooLong_Title, sits beside two message keys for first
        /// and last entries; the class does not pair them, so the caller chooses which message
        /// accompanies the shared title.
        /// </summary>
        internal static string FRW_NewAccountEntryTooLong_Title {
            get {
                return ResourceManager.GetString("FRW_NewAccountEntryTooLong_Title", resourceCulture);
            }
        }
        
        internal static string FRW_NewAccountFirstEntryTooLong_Msg {
            get {
                return ResourceManager.GetString("FRW_NewAccountFirstEntryTooLong_Msg", resourceCulture);
            }
        }
        
        internal static string FRW_NewAccountInvalidEmail_Msg {
            get {
                return ResourceManager.GetString("FRW_NewAccountInvalidEmail_Msg", resourceCulture);
            }
        }
        
        internal static string FRW_NewAccountInvalidEmail_Title {
            get {
                return ResourceManager.GetString("FRW_NewAccountInvalidEmail_Title", resourceCulture);
            }
        }
        
        internal static string FRW_NewAccountLastEntryTooLong_Msg {
            get {
                return ResourceManager.GetString("FRW_NewAccountLastEntryTooLong_Msg", resourceCulture);
            }
        }
        
        /// <summary>
        /// FRW_NewAccountMissingEntry_Title likewise has two message keys,
        /// FRW_NewAccountMissingFirstEntry_Msg and FRW_NewAccountMissingLastEntry_Msg, joined only
        /// by the caller.
        /// </summary>
        internal static string FRW_NewAccountMissingEntry_Title {
            get {
                return ResourceManager.GetString("FRW_NewAccountMissingEntry_Title", resourceCulture);
            }
        }
        
        internal static string FRW_NewAccountMissingFirstEntry_Msg {
            get {
                return ResourceManager.GetString("FRW_NewAccountMissingFirstEntry_Msg", resourceCulture);
            }
        }
        
        internal static string FRW_NewAccountMissingLastEntry_Msg {
            get {
                return ResourceManager.GetString("FRW_NewAccountMissingLastEntry_Msg", resourceCulture);
            }
        }
        
        internal static string FRW_NewAccountPasswordLength {
            get {
                return ResourceManager.GetString("FRW_NewAccountPasswordLength", resourceCulture);
            }
        }
        
        internal static string FRW_NewAccountPasswordNotMatch_Msg {
            get {
                return ResourceManager.GetString("FRW_NewAccountPasswordNotMatch_Msg", resourceCulture);
            }
        }
        
        internal static string FRW_NewAccountPasswordNotMatch_Title {
            get {
                return ResourceManager.GetString("FRW_NewAccountPasswordNotMatch_Title", resourceCulture);
            }
        }
        
        internal static string FRW_NewAccountPasswordSecretQuestion {
            get {
                return ResourceManager.GetString("FRW_NewAccountPasswordSecretQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        /// Link-related and policy texts are retrieved like any other string; whatever makes a
        /// phrase clickable is set up by the control that displays it.
        /// </summary>
        internal static string FRW_NewAccountPrivacyPolicy {
            get {
                return ResourceManager.GetString("FRW_NewAccountPrivacyPolicy", resourceCulture);
            }
        }
        
        internal static string FRW_NewAccountQuestionAnswer {
            get {
                return ResourceManager.GetString("FRW_NewAccountQuestionAnswer", resourceCulture);
            }
        }
        
        internal static string FRW_NewAccountQuestionLength {
            get {
                return ResourceManager.GetString("FRW_NewAccountQuestionLength", resourceCulture);
            }
        }
        
        internal static string FRW_NewAccountRemoteViewingError_Msg {
            get {
                return ResourceManager.GetString("FRW_NewAccountRemoteViewingError_Msg", resourceCulture);
            }
        }
        
        internal static string FRW_NewAccountRemoteViewingError_Title {
            get {
                return ResourceManager.GetString("FRW_NewAccountRemoteViewingError_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// FRW_None_Text comes from resources like the rest, so the word the user sees for an empty
        /// choice also changes with the culture.
        /// </summary>
        internal static string FRW_None_Text {
            get {
                return ResourceManager.GetString("FRW_None_Text", resourceCulture);
            }
        }
        
        internal static string FRW_NoSpaceAndSelectDifferentDrive {
            get {
                return ResourceManager.GetString("FRW_NoSpaceAndSelectDifferentDrive", resourceCulture);
            }
        }
        
        /// <summary>
        /// FRW_PasswordMissMatch_* and FRW_NewAccountPasswordNotMatch_* are separate key pairs;
        /// changing the wording of one pair leaves the other untouched.
        /// </summary>
        internal static string FRW_PasswordMissMatch_Msg {
            get {
                return ResourceManager.GetString("FRW_PasswordMissMatch_Msg", resourceCulture);
            }
        }
        
        internal static string FRW_PasswordMissMatch_Title {
            get {
                return ResourceManager.GetString("FRW_PasswordMissMatch_Title", resourceCulture);
            }
        }
        
        internal static string FRW_PathTooLongWarnning {
            get {
                return ResourceManager.GetString("FRW_PathTooLongWarnning", resourceCulture);
            }
        }
        
        /// <summary>
        /// The FRW_PieChart_* strings are paired titles and messages fetched one by one; the class
        /// computes no disk sizes or proportions.
        /// </summary>
        internal static string FRW_PieChart_Free_Msg {
            get {
                return ResourceManager.GetString("FRW_PieChart_Free_Msg", resourceCulture);
            }
        }
        
        internal static string FRW_PieChart_Free_Title {
            get {
                return ResourceManager.GetString("FRW_PieChart_Free_Title", resourceCulture);
            }
        }
        
        internal static string FRW_PieChart_NoEnoughSpace {
            get {
                return ResourceManager.GetString("FRW_PieChart_NoEnoughSpace", resourceCulture);
            }
        }
        
        internal static string FRW_PieChart_NonEvrotec_Msg {
            get {
                return ResourceManager.GetString("FRW_PieChart_NonEvrotec_Msg", resourceCulture);
            }
        }
        
        internal static string FRW_PieChart_NonEvrotec_Title {
            get {
                return ResourceManager.GetString("FRW_PieChart_NonEvrotec_Title", resourceCulture);
            }
        }
        
        internal static string FRW_PieChart_Evrotec_Msg {
            get {
                return ResourceManager.GetString("FRW_PieChart_Evrotec_Msg", resourceCulture);
            }
        }
        
        internal static string FRW_PieChart_Evrotec_Title {
            get {
                return ResourceManager.GetString("FRW_PieChart_Evrotec_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// The USB-related texts below are fixed messages; this class does not query devices, and
        /// whether a message is shown depends entirely on the caller.
        /// </summary>
        internal static string FRW_PlugUSB {
            get {
                return ResourceManager.GetString("FRW_PlugUSB", resourceCulture);
            }
        }
        
        internal static string FRW_ProcessingFolder {
            get {
                return ResourceManager.GetString("FRW_ProcessingFolder", resourceCulture);
            }
        }
        
        internal static string FRW_SelectADifferentDrive {
            get {
                return ResourceManager.GetString("FRW_SelectADifferentDrive", resourceCulture);
            }
        }
        
        internal static string FRW_Support_FileNotFound {
            get {
                return ResourceManager.GetString("FRW_Support_FileNotFound", resourceCulture);
            }
        }
        
        internal static string FRW_Support_Finish {
            get {
                return ResourceManager.GetString("FRW_Support_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        /// The numbered Troubleshooting keys are fetched individually; the step and text numbers in
        /// their names are part of each key, not an index the class iterates over.
        /// </summary>
        internal static string FRW_Troubleshooting1_Step1_Text1 {
            get {
                return ResourceManager.GetString("FRW_Troubleshooting1_Step1_Text1", resourceCulture);
            }
        }
        
        internal static string FRW_Troubleshooting1_Step1_Text2 {
            get {
                return ResourceManager.GetString("FRW_Troubleshooting1_Step1_Text2", resourceCulture);
            }
        }
        
        internal static string FRW_Troubleshooting1_Step2_Text1 {
            get {
                return ResourceManager.GetString("FRW_Troubleshooting1_Step2_Text1", resourceCulture);
            }
        }
        
        internal static string FRW_Troubleshooting2_Step1_Text1 {
            get {
                return ResourceManager.GetString("FRW_Troubleshooting2_Step1_Text1", resourceCulture);
            }
        }
        
        internal static string FRW_Troubleshooting2_Step1_Text2 {
            get {
                return ResourceManager.GetString("FRW_Troubleshooting2_Step1_Text2", resourceCulture);
            }
        }
        
        internal static string FRW_Troubleshooting2_Step2_Text1 {
            get {
                return ResourceManager.GetString("FRW_Troubleshooting2_Step2_Text1", resourceCulture);
            }
        }
        
        internal static string FRW_Troubleshooting2_Step2_Text2 {
            get {
                return ResourceManager.GetString("FRW_Troubleshooting2_Step2_Text2", resourceCulture);
            }
        }
        
        internal static string FRW_Troubleshooting2_Step3_Text1 {
            get {
                return ResourceManager.GetString("FRW_Troubleshooting2_Step3_Text1", resourceCulture);
            }
        }
        
        internal static string FRW_Troubleshooting2_Step4_Text1 {
            get {
                return ResourceManager.GetString("FRW_Troubleshooting2_Step4_Text1", resourceCulture);
            }
        }
        
        /// <summary>
        /// FRW_UnableToContactServer_Title is shared by two messages, one for an existing account
        /// and one for a new account; choosing the right message is left to the caller.
        /// </summary>
        internal static string FRW_UnableToContactServer_ExistingAccount_Msg {
            get {
                return ResourceManager.GetString("FRW_UnableToContactServer_ExistingAccount_Msg", resourceCulture);
            }
        }
        
        internal static string FRW_UnableToContactServer_NewAccount_Msg {
            get {
                return ResourceManager.GetString("FRW_UnableToContactServer_NewAccount_Msg", resourceCulture);
            }
        }
        
        internal static string FRW_UnableToContactServer_Title {
            get {
                return ResourceManager.GetString("FRW_UnableToContactServer_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// The FRW_UpdateCameraIcon_* strings are read anew each time, so a caller that refreshes
        /// icon text repeatedly pays one lookup per read; ResourceManager keeps the loaded resource
        /// set, not the individual result.
        /// </summary>
        internal static string FRW_UpdateCameraIcon_CameraExpected {
            get {
                return ResourceManager.GetString("FRW_UpdateCameraIcon_CameraExpected", resourceCulture);
            }
        }
        
        internal static string FRW_UpdateCameraIcon_CameraNotExpected {
            get {
                return ResourceManager.GetString("FRW_UpdateCameraIcon_CameraNotExpected", resourceCulture);
            }
        }
        
        internal static string FRW_UpdateCameraIcon_CameraPrevDiscovered {
            get {
                return ResourceManager.GetString("FRW_UpdateCameraIcon_CameraPrevDiscovered", resourceCulture);
            }
        }
        
        internal static string FRW_UpdateCameraIcon_Discovered {
            get {
                return ResourceManager.GetString("FRW_UpdateCameraIcon_Discovered", resourceCulture);
            }
        }
        
        /// <summary>
        /// Titles such as FRW_USBFailure_ErrorEnableUSB_Title and FRW_USBFailure_NoAdminRight_Title
        /// share the FRW_USBFailure_Msg and FRW_USBFailure_Msg1 entries only if the caller combines
        /// them; the class does not.
        /// </summary>
        internal static string FRW_USBFailure_ErrorEnableUSB_Title {
            get {
                return ResourceManager.GetString("FRW_USBFailure_ErrorEnableUSB_Title", resourceCulture);
            }
        }
        
        internal static string FRW_USBFailure_Msg {
            get {
                return ResourceManager.GetString("FRW_USBFailure_Msg", resourceCulture);
            }
        }
        
        internal static string FRW_USBFailure_Msg1 {
            get {
                return ResourceManager.GetString("FRW_USBFailure_Msg1", resourceCulture);
            }
        }
        
        internal static string FRW_USBFailure_NoAdminRight_Title {
            get {
                return ResourceManager.GetString("FRW_USBFailure_NoAdminRight_Title", resourceCulture);
            }
        }
        
        internal static string FRW_USBNotDetected_Msg {
            get {
                return ResourceManager.GetString("FRW_USBNotDetected_Msg", resourceCulture);
            }
        }
        
        internal static string FRW_USBNotDetected_Title {
            get {
                return ResourceManager.GetString("FRW_USBNotDetected_Title", resourceCulture);
            }
        }
        
        internal static string FRW_USBNotReady_Msg {
            get {
                return ResourceManager.GetString("FRW_USBNotReady_Msg", resourceCulture);
            }
        }
        
        internal static string FRW_USBNotReady_Title {
            get {
                return ResourceManager.GetString("FRW_USBNotReady_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// FRW_USBReady is a single entry with no title or message pair, unlike the USB failure and
        /// not-ready texts.
        /// </summary>
        internal static string FRW_USBReady {
            get {
                return ResourceManager.GetString("FRW_USBReady", resourceCulture);
            }
        }
        
        internal static string FRW_ValidPathWarning {
            get {
                return ResourceManager.GetString("FRW_ValidPathWarning", resourceCulture);
            }
        }
        
        internal static string FRW_VideoSetupWarning_Text {
            get {
                return ResourceManager.GetString("FRW_VideoSetupWarning_Text", resourceCulture);
            }
        }
        
        internal static string FRW_WaitUSBInit {
            get {
                return ResourceManager.GetString("FRW_WaitUSBInit", resourceCulture);
            }
        }
        
        /// <summary>
        /// FRW_WizardForm_FirewallBlockingDHCP and its 67 and 68 variants are three independent
        /// entries; none is built from the others.
        /// </summary>
        internal static string FRW_WizardForm_FirewallBlockingDHCP {
            get {
                return ResourceManager.GetString("FRW_WizardForm_FirewallBlockingDHCP", resourceCulture);
            }
        }
        
        internal static string FRW_WizardForm_FirewallBlockingDHCP67 {
            get {
                return ResourceManager.GetString("FRW_WizardForm_FirewallBlockingDHCP67", resourceCulture);
            }
        }
        
        internal static string FRW_WizardForm_FirewallBlockingDHCP68 {
            get {
                return ResourceManager.GetString("FRW_WizardForm_FirewallBlockingDHCP68", resourceCulture);
            }
        }
        
        internal static string FRW_WizardForm_FirewallBlockingTCP {
            get {
                return ResourceManager.GetString("FRW_WizardForm_FirewallBlockingTCP", resourceCulture);
            }
        }
        
        internal static string FRW_WizardForm_FirewallBlockingUDP2P {
            get {
                return ResourceManager.GetString("FRW_WizardForm_FirewallBlockingUDP2P", resourceCulture);
            }
        }
        
        internal static string FRW_WizardForm_FirewallBlockingUDPBroadcast {
            get {
                return ResourceManager.GetString("FRW_WizardForm_FirewallBlockingUDPBroadcast", resourceCulture);
            }
        }
        
        internal static string FRW_WizardForm_FirewallBlockingUPnP {
            get {
                return ResourceManager.GetString("FRW_WizardForm_FirewallBlockingUPnP", resourceCulture);
            }
        }
        
        internal static string FRW_WizardForm_FirewallBlockingXMPP {
            get {
                return ResourceManager.GetString("FRW_WizardForm_FirewallBlockingXMPP", resourceCulture);
            }
        }
        
        internal static string FRW_WizardForm_FirewallContentFilter {
            get {
                return ResourceManager.GetString("FRW_WizardForm_FirewallContentFilter", resourceCulture);
            }
        }
        
        /// <summary>
        /// FRW_WizardForm_FirewallFailures is looked up like the blocking messages; any list of
        /// failures displayed with it is composed in the caller.
        /// </summary>
        internal static string FRW_WizardForm_FirewallFailures {
            get {
                return ResourceManager.GetString("FRW_WizardForm_FirewallFailures", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys starting with m_LinkLabel_ follow the same rule as the FRW_ keys: the literal
        /// equals the property name and must match the resource entry exactly, case included.
        /// </summary>
        internal static string m_LinkLabel_AgreeToPrivacyPolicy_Text_PhraseForLink {
            get {
                return ResourceManager.GetString("m_LinkLabel_AgreeToPrivacyPolicy_Text_PhraseForLink", resourceCulture);
            }
        }
        
        /// <summary>
        /// The two FindMyCameras support-option phrases differ only by their numeric suffix; each
        /// needs its own translation, and a missing one falls back separately.
        /// </summary>
        internal static string m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_1_Text_PhraseForLink {
            get {
                return ResourceManager.GetString("m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_1_Text_PhraseForLink", resourceCulture);
            }
        }
        
        internal static string m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_2_Text_PhraseForLink {
            get {
                return ResourceManager.GetString("m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_2_Text_PhraseForLink", resourceCulture);
            }
        }
        
        /// <summary>
        /// A missing entry here returns null, as for every property in this class, so callers that
        /// search for or display this phrase receive null and not an empty string.
        /// </summary>
        internal static string m_LinkLabel_FirewallFailure_Instructions_Text_PhraseForLink {
            get {
                return ResourceManager.GetString("m_LinkLabel_FirewallFailure_Instructions_Text_PhraseForLink", resourceCulture);
            }
        }
    }
}
