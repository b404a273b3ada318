/*
 * Hosts a set of windowless sub-controls on a single WinForms control: a PTZ edit-and-preview area
 * framed by four reposition strips, six camera buttons, a SET button with five preset buttons, and
 * a zoom row. The control lays out, paints and hit-tests these sub-controls itself, emulating
 * mouse enter, leave, move, click, wheel and key input. The availability flag, taken from the
 * registered product count, gates selection, presets, wheel and key input; while it is false,
 * clicks over the sub-controls are forwarded to the platinum icon. Camera-manager events refresh
 * the camera buttons, and the preview's own events keep the presets, zoom range and reposition
 * buttons in step. The owner calls RegisterForExternalEvents after construction and
 * UnregisterForExternalEvents before disposal, and a one-shot timer repeats reposition and zoom
 * steps, getting faster the longer a button is held.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyriRen.Evrotec.PanTiltZoom;
using SyriRen.Evrotec.Properties;

namespace SyriRen.Evrotec.PanTiltZoom
{
 public class PtzControls : Control
 {
  #region Member Variables, Constants, and Enums
  /// <summary>
  /// Auto-repeat intervals in milliseconds, as System.Timers.Timer.Interval expects. The elapsed
  /// handler uses Normal for the first 1.5 s of a hold, Faster until 3 s and Fastest after that, so
  /// the step rate goes from 10 to 20 to 50 steps a second.
  /// </summary>
  const double                                 _ptzButonAutoRepeat_Fastest = 20.0;
  const double                                 _ptzButonAutoRepeat_Faster = 50.0;
  const double                                 _ptzButonAutoRepeat_Normal = 100.0;
  /// <summary>
  /// Thickness in pixels of each reposition strip drawn around the preview; the up and down strips
  /// also extend by this amount past each side so they meet the left and right strips.
  /// </summary>
  const int                                    _repositionButtonBreadth = 22;

  /// <summary>
  /// Reference time for the auto-repeat speed-up. DisableButtonAutoRepeat sets it to now, and
  /// EnableButtonAutoRepeat calls that first, so the hold time is measured from the most recent
  /// press, initial delay included.
  /// </summary>
  DateTime                                     m_dateTimeStartPtzAutoRepeat = DateTime.MinValue;
  PtzWindowlessPlatinumImageLink               m_platinumIcon;
  PtzWindowlessPtzEditAndPreview               m_ptzEditAndPreview;
  PtzWindowlessRepositionButton                m_repositionLeftButton;
  PtzWindowlessRepositionButton                m_repositionUpButton;
  PtzWindowlessRepositionButton                m_repositionRightButton;
  PtzWindowlessRepositionButton                m_repositionDownButton;
  PtzWindowlessCameraButton                    m_cameraButton1, m_cameraButton2, m_cameraButton3, m_cameraButton4, m_cameraButton5, m_cameraButton6;
  PtzWindowlessSetPresetButton                 m_presetButtonSet;
  PtzWindowlessPresetButton                    m_presetButtonA, m_presetButtonB, m_presetButtonC, m_presetButtonD, m_presetButtonE;
  PtzWindowlessZoomButton                      m_zoomOutButton, m_zoomInButton;
  PtzWindowlessZoomRangeControl                m_zoomRange;
  PtzWindowlessButton                          m_zoomOutImageLabel, m_zoomInImageLabel;
  /// <summary>
  /// Order matters here: mouse down and mouse move take the first visible match in this array, so
  /// where bounds overlap the earlier entry wins, and painting follows the same order, so later
  /// entries draw over earlier ones.
  /// </summary>
  PtzWindowlessControl[]                       m_controls;
  /// <summary>
  /// Sub-control the pointer was last over. It is used to synthesize enter and leave, and is
  /// cleared on leave and whenever capture ends.
  /// </summary>
  PtzWindowlessControl                         m_controlLastMouseMove;
  /// <summary>
  /// Sub-control that received the last mouse down; OnMouseUp clicks it only if the release lands
  /// inside it, and then clears this field.
  /// </summary>
  PtzWindowlessControl                         m_controlMouseDown;
  /// <summary>
  /// Set through SetCapture. While it is non-null, mouse move, up, wheel, leave and unhandled keys
  /// go to this sub-control wherever the pointer is.
  /// </summary>
  PtzWindowlessControl                         m_controlWithCapture;
  /// <summary>
  /// Sub-control whose tooltip UpdateToolTip last showed or tried to show; null after the tooltip
  /// is cleared.
  /// </summary>
  PtzWindowlessControl                         m_currentlyActiveTooltipItem;
  Font                                         m_buttonFont;
  /// <summary>
  /// Created on first use by the MouseHoverTimer property and disposed in Dispose; it stays null if
  /// nothing ever reads the property.
  /// </summary>
  PtzWindowlessMouseHoverTimer                 m_mouseHoverTimer;
  /// <summary>
  /// Runs one shot at a time (AutoReset false); the Elapsed handler re-arms it after each step for
  /// as long as the repeat continues.
  /// </summary>
  System.Timers.Timer                          m_ptzButtonAutoRepeatTimer;
  /// <summary>
  /// Button whose press the auto-repeat timer repeats; only the four reposition buttons and the two
  /// zoom buttons cause a step.
  /// </summary>
  PtzWindowlessButton                          m_currentPtzAutoRepeatButton;
  /// <summary>
  /// Preset button currently checked, or null. SelectPtzPresetButton and UpdateCameraPtzPresetInfo
  /// both change it.
  /// </summary>
  PtzWindowlessPresetButton                    m_selectedPtzPresetButton;
  /// <summary>
  /// True while the registered product count is above zero. Only SetPtzControlAvailable writes it,
  /// so enabling and disabling the sub-controls always happen together with the change.
  /// </summary>
  bool                                         m_isPtzControlAvailable;
  #endregion Member Variables, Constants, and Enums
  
  #region Constructors, Destructor, and Initialization
  public PtzControls()
  {
   // UserPaint because every pixel is drawn by this control and its sub-controls; Selectable so
   // that Focus in OnMouseDown works and key input arrives; the other two styles double-buffer
   // drawing so repainting the many sub-controls does not flicker.
   SetStyle(ControlStyles.UserPaint |
            ControlStyles.Selectable |
            ControlStyles.AllPaintingInWmPaint |
            ControlStyles.OptimizedDoubleBuffer,
            true);
   BackgroundImageLayout = ImageLayout.None;
   // Both fonts are sized in pixels, so 12 means 12 device pixels rather than points.
   Font = new Font("Tahoma", 12.0f, FontStyle.Regular, GraphicsUnit.Pixel);
   m_buttonFont = new Font("Arial", 12.0f, FontStyle.Bold, GraphicsUnit.Pixel);

   //
   // This call is required by the Windows.Forms Designer.
   //
   InitializeComponent();

   // Initialize all the windowless controls.  These need the components container created by InitializeComponent()...
   InitializeWindowlessControls();

   // Must come after InitializeWindowlessControls, because it subscribes to events on
   // m_ptzEditAndPreview, which is created there.
   RegisterForInternalEvents();
  }
  #endregion Constructors, Destructor, and Initialization
 
  #region Public Properties
  /// <summary>
  /// The setter only swaps the reference; it does not trigger a layout or repaint, and the old font
  /// is not disposed here.
  /// </summary>
  public Font ButtonFont
  {
   get { return m_buttonFont; }
   set { m_buttonFont = value; }
  }
  #endregion Public Properties
  
  #region Protected and Internal Properties
  /// <summary>
  /// Null when no preset is selected, for example after any camera selection change handled in this
  /// class.
  /// </summary>
  public PtzWindowlessPresetButton SelectedPtzPresetButton
  {
   get
   {
    return m_selectedPtzPresetButton;
   }
  }
  /// <summary>
  /// The private setter acts only on a real change, so raising the same product count again keeps
  /// the current camera and preset selection. For example, if the count goes from 2 to 3, true
  /// stays true and nothing is reset.
  /// </summary>
  public bool IsPtzControlAvailable
  {
   private set
   {
    if (m_isPtzControlAvailable != value)
    {
     SetPtzControlAvailable(value);
    }
   }
   get
   {
    return m_isPtzControlAvailable;
   }
  }
  
  /// <summary>
  /// Lazily creates the hover timer; callers skip it in DesignMode, so in the designer it is never
  /// created.
  /// </summary>
  protected PtzWindowlessMouseHoverTimer MouseHoverTimer
  {
   get
   {
    if (m_mouseHoverTimer == null)
    {
     m_mouseHoverTimer = new PtzWindowlessMouseHoverTimer();
    }
    return m_mouseHoverTimer;
   }
  }
  #endregion Protected and Internal Properties
  
  #region Public Methods
  /// <summary>
  /// Subscribes this control to the camera-manager, remote-viewing and password events, passes the
  /// call on to the preview, and then sets the initial availability. It is paired with
  /// UnregisterForExternalEvents, which removes the same handlers.
  /// </summary>
  public void RegisterForExternalEvents()
  {
   G.CameraMgr.OnAnyCameraDiscoveryStatusChanged       += new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_OnAnyCameraDiscoveryStatusChanged);
   G.CameraMgr.OnAnyCameraNumberChanged                += new CCameraMgr.AnyCameraNumberChangedEvent(CameraMgr_OnAnyCameraNumberChanged);
   G.CameraMgr.OnAnyCameraNameChanged                  += new CCameraMgr.AnyCameraNameChangedEvent(CameraMgr_OnAnyCameraNameChanged);
   G.CameraMgr.OnCameraObjectDestroyed                 += new CCameraMgr.CameraObjectDestroyedEvent(CameraMgr_OnCameraObjectDestroyed);
   G.CameraMgr.OnAnyCameraRemoved                      += new CCameraMgr.CameraRemovedEvent(CameraMgr_OnAnyCameraRemoved);
   G.RemoteViewing.OnRVRegisteredProductsChanged       += new EventHandler(RemoteViewing_OnRVRegisteredProductsChanged);
   G.Password.PasswordAuthorizationExpired             += new EventHandler(PasswordAuthorizationExpired);
   
   m_ptzEditAndPreview.RegisterForExternalEvents();
   
   // Only productSlotsUsed is read afterwards; the other out values are required by the call's
   // signature.
   int    productSlotsUsed = 0;
   int    remoteViewingVersion = 0;
   long   firstExpireTimeForAllRegisteredProducts = 0;
   long   lastExpireTimeForAllRegisteredProducts = 0;
   G.RemoteViewing.ExtractRegisteredProductInfo(out productSlotsUsed, out firstExpireTimeForAllRegisteredProducts, out remoteViewingVersion, out lastExpireTimeForAllRegisteredProducts);
   // For example, productSlotsUsed 0 leaves the flag false, which is its starting value, so
   // nothing changes; 2 makes it true, which runs SetPtzControlAvailable(true) to enable the
   // preview and refresh every camera button.
   IsPtzControlAvailable = productSlotsUsed > 0;
  }
  public void UnregisterForExternalEvents()
  {
   // Removing a newly created delegate works because delegates compare equal when they have the
   // same target and method.
   G.CameraMgr.OnAnyCameraDiscoveryStatusChanged       -= new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_OnAnyCameraDiscoveryStatusChanged);
   G.CameraMgr.OnAnyCameraNumberChanged                -= new CCameraMgr.AnyCameraNumberChangedEvent(CameraMgr_OnAnyCameraNumberChanged);
   G.CameraMgr.OnAnyCameraNameChanged                  -= new CCameraMgr.AnyCameraNameChangedEvent(CameraMgr_OnAnyCameraNameChanged);
   G.CameraMgr.OnCameraObjectDestroyed                 -= new CCameraMgr.CameraObjectDestroyedEvent(CameraMgr_OnCameraObjectDestroyed);
   G.CameraMgr.OnAnyCameraRemoved                      -= new CCameraMgr.CameraRemovedEvent(CameraMgr_OnAnyCameraRemoved);
   G.RemoteViewing.OnRVRegisteredProductsChanged       -= new EventHandler(RemoteViewing_OnRVRegisteredProductsChanged);
   G.Password.PasswordAuthorizationExpired             -= new EventHandler(PasswordAuthorizationExpired);
   
   m_ptzEditAndPreview.UnregisterForExternalEvents();
  }
  /// <summary>
  /// Called from the constructor and undone in Dispose; these are events on this control and on the
  /// preview, which it owns.
  /// </summary>
  protected void RegisterForInternalEvents()
  {
   VisibleChanged                                      += new EventHandler(PtzControls_VisibleChanged);
   m_ptzEditAndPreview.SelectedCameraForPtzControlChanged += new EventHandler<PtzWindowlessPtzEditAndPreview.SelectedCameraForPtzControlChangedEventArgs>(m_ptzEditAndPreview_SelectedCameraForPtzControlChanged);
   m_ptzEditAndPreview.PtzPositionForPreviewChanged    += new EventHandler<PtzWindowlessPtzEditAndPreview.PtzPositionForPreviewChangedEventArgs>(m_ptzEditAndPreview_PtzForPreviewChanged);
  }
  protected void UnregisterForInternalEvents()
  {
   VisibleChanged                                      -= new EventHandler(PtzControls_VisibleChanged);
   m_ptzEditAndPreview.SelectedCameraForPtzControlChanged -= new EventHandler<PtzWindowlessPtzEditAndPreview.SelectedCameraForPtzControlChangedEventArgs>(m_ptzEditAndPreview_SelectedCameraForPtzControlChanged);
   m_ptzEditAndPreview.PtzPositionForPreviewChanged    -= new EventHandler<PtzWindowlessPtzEditAndPreview.PtzPositionForPreviewChangedEventArgs>(m_ptzEditAndPreview_PtzForPreviewChanged);
  }
  public PtzWindowlessPtzEditAndPreview PtzEditAndPreviewControl
  {
   get
   {
    return m_ptzEditAndPreview;
   }
  }
  /// <summary>
  /// Creates every windowless sub-control, registers each one for disposal, loads tooltips and
  /// images, and leaves the whole panel disabled until availability is set.
  /// </summary>
  private void InitializeWindowlessControls()
  {
   // Build an array of all the windowless controls that this control should be responsible for
   // tracking mouse input for, invoking paint methods, and invoking OnMouseEnter, OnMouseLeave, and
   // OnMouseMove().
   m_controls    = new PtzWindowlessControl[]
     {
      m_platinumIcon            = new PtzWindowlessPlatinumImageLink(this),
      m_ptzEditAndPreview       = new PtzWindowlessPtzEditAndPreview(this),
      m_repositionLeftButton    = new PtzWindowlessRepositionButton(this, ArrowDirection.Left),
      m_repositionUpButton      = new PtzWindowlessRepositionButton(this, ArrowDirection.Up),
      m_repositionRightButton   = new PtzWindowlessRepositionButton(this, ArrowDirection.Right),
      m_repositionDownButton    = new PtzWindowlessRepositionButton(this, ArrowDirection.Down),
      m_cameraButton1           = new PtzWindowlessCameraButton(this, 1),
      m_cameraButton2           = new PtzWindowlessCameraButton(this, 2),
      m_cameraButton3           = new PtzWindowlessCameraButton(this, 3),
      m_cameraButton4           = new PtzWindowlessCameraButton(this, 4),
      m_cameraButton5           = new PtzWindowlessCameraButton(this, 5),
      m_cameraButton6           = new PtzWindowlessCameraButton(this, 6),
      m_presetButtonSet         = new PtzWindowlessSetPresetButton(this),
      m_presetButtonA           = new PtzWindowlessPresetButton(this),
      m_presetButtonB           = new PtzWindowlessPresetButton(this),
      m_presetButtonC           = new PtzWindowlessPresetButton(this),
      m_presetButtonD           = new PtzWindowlessPresetButton(this),
      m_presetButtonE           = new PtzWindowlessPresetButton(this),
      m_zoomOutButton           = new PtzWindowlessZoomButton(this, PtzWindowlessZoomButton.ZoomDirection.ZoomOut),
      m_zoomInButton            = new PtzWindowlessZoomButton(this, PtzWindowlessZoomButton.ZoomDirection.ZoomIn),
      m_zoomRange               = new PtzWindowlessZoomRangeControl(this),
      m_zoomOutImageLabel       = new PtzWindowlessButton(this),
      m_zoomInImageLabel        = new PtzWindowlessButton(this)
     };
   
   foreach (PtzWindowlessControl windowlessControl in m_controls)
   {
    // Adding the sub-controls to components means the components.Dispose call in Dispose also
    // disposes them.
    components.Add(windowlessControl);
   }

   // Initialize all the timers...
   InitializeTimers();

   // Initialize the tool tips
   InitializeToolTips();
   
   // Initialize the images on all the controls...
   InitializePlatinumIconImages();
   InitializeRepositionButtonImages();
   InitializeCameraButtonImages();
   InitializePresetButtonImages();
   InitializeZoomButtonImages();
   
   // Finally, make sure most of the controls start out disabled...
   m_ptzEditAndPreview.Enabled = false;
   // SetPtzControlAvailable(false) at the end disables these again and also disables the two zoom
   // image labels.
   m_repositionLeftButton.Enabled = false;
   m_repositionRightButton.Enabled = false;
   m_repositionUpButton.Enabled = false;
   m_repositionDownButton.Enabled = false;
   m_cameraButton1.Enabled = false;
   m_cameraButton2.Enabled = false;
   m_cameraButton3.Enabled = false;
   m_cameraButton4.Enabled = false;
   m_cameraButton5.Enabled = false;
   m_cameraButton6.Enabled = false;
   m_presetButtonSet.Enabled = false;
   m_presetButtonA.Enabled = false;
   m_presetButtonB.Enabled = false;
   m_presetButtonC.Enabled = false;
   m_presetButtonD.Enabled = false;
   m_presetButtonE.Enabled = false;
   m_zoomOutButton.Enabled = false;
   m_zoomInButton.Enabled = false;
   m_zoomRange.Enabled = false;
   
   // The zoom row stays hidden until the preview reports a selected camera button that has a
   // camera.
   m_zoomOutButton.Visible = false;
   m_zoomInButton.Visible = false;
   m_zoomRange.Visible = false;
   m_zoomOutImageLabel.Visible = false;
   m_zoomInImageLabel.Visible = false;
   
   m_selectedPtzPresetButton = null;
   
   // A direct call rather than the IsPtzControlAvailable setter, because the field already starts
   // false and the setter would skip the work.
   SetPtzControlAvailable(false);
  }
  /// <summary>
  /// When the access settings protect pan-tilt-zoom, clears the preset selection and then the
  /// camera selection. Clearing the preset first means SelectPtzPresetButton never acts against a
  /// camera that is being deselected.
  /// </summary>
  void PasswordAuthorizationExpired(object sender, EventArgs e)
  {
   if (G.Password.AccessControlObject.ProtectPanTiltZoom)
   {
    SelectPtzPresetButton(null);
    m_ptzEditAndPreview.SelectCameraForPtzControl((PtzWindowlessCameraButton)null);
   }
  }
  void InitializeTimers()
  {
   // Initialize our m_ptzButtonAutoRepeatTimer...
   m_ptzButtonAutoRepeatTimer = new System.Timers.Timer();
   // SynchronizingObject makes Elapsed run through this control's ISynchronizeInvoke on the UI
   // thread, so the handler can update sub-controls directly.
   m_ptzButtonAutoRepeatTimer.SynchronizingObject = this;
   m_ptzButtonAutoRepeatTimer.Elapsed += new System.Timers.ElapsedEventHandler(m_ptzButtonAutoRepeatTimer_Elapsed);
  }
  /// <summary>
  /// Assigns tooltip texts from the resource class. Camera buttons start with none and get one when
  /// selected. The zoom range starts at a factor of 1.0, formatted in the current culture like the
  /// later updates.
  /// </summary>
  void InitializeToolTips()
  {
   m_platinumIcon.ToolTipText              = PtzControlResources.PtzToolTip_PlatinumIcon;
   m_ptzEditAndPreview.ToolTipText         = PtzControlResources.PtzToolTip_EditAndPreview_NotActive;
   m_repositionLeftButton.ToolTipText      = PtzControlResources.PtzToolTip_RepositionLeftButton;
   m_repositionUpButton.ToolTipText        = PtzControlResources.PtzToolTip_RepositionUpButton;
   m_repositionRightButton.ToolTipText     = PtzControlResources.PtzToolTip_RepositionRightButton;
   m_repositionDownButton.ToolTipText      = PtzControlResources.PtzToolTip_RepositionDownButton;
   m_cameraButton1.ToolTipText             = null;
   m_cameraButton2.ToolTipText             = null;
   m_cameraButton3.ToolTipText             = null;
   m_cameraButton4.ToolTipText             = null;
   m_cameraButton5.ToolTipText             = null;
   m_cameraButton6.ToolTipText             = null;
   m_presetButtonSet.ToolTipText           = PtzControlResources.PtzToolTip_PresetButton_NotSet;
   m_presetButtonA.ToolTipText             = PtzControlResources.PtzToolTip_PresetButton_NotSet;
   m_presetButtonB.ToolTipText             = PtzControlResources.PtzToolTip_PresetButton_NotSet;
   m_presetButtonC.ToolTipText             = PtzControlResources.PtzToolTip_PresetButton_NotSet;
   m_presetButtonD.ToolTipText             = PtzControlResources.PtzToolTip_PresetButton_NotSet;
   m_presetButtonE.ToolTipText             = PtzControlResources.PtzToolTip_PresetButton_NotSet;
   m_zoomOutButton.ToolTipText             = PtzControlResources.PtzToolTip_ZoomOutButton;
   m_zoomInButton.ToolTipText              = PtzControlResources.PtzToolTip_ZoomInButton;
   m_zoomRange.ToolTipText                 = string.Format(System.Globalization.CultureInfo.CurrentCulture, PtzControlResources.PtzToolTip_ZoomRangeButtonFormat, 1.0f);
   m_zoomOutImageLabel.ToolTipText         = PtzControlResources.PtzToolTip_ZoomOutButton;
   m_zoomInImageLabel.ToolTipText          = PtzControlResources.PtzToolTip_ZoomInButton;
  }
  void InitializePlatinumIconImages()
  {  
   // Icons are requested at 16x16, which matches the bounds UpdateLayoutPlatinumIcon gives the
   // platinum icon.
   Icon   normalIcon = new Icon(Resources.PlatinumIcon_Normal, 16, 16);
   Icon   hotIcon = new Icon(Resources.PlatinumIcon_Hot, 16, 16);
   
   m_platinumIcon.ImageNormal = normalIcon.ToBitmap();
   m_platinumIcon.ImageHot = hotIcon.ToBitmap();
  }
  /// <summary>
  /// Each reposition strip gets its own disabled, hot, normal and pressed bitmap, one per arrow
  /// direction.
  /// </summary>
  void InitializeRepositionButtonImages()
  {   
   m_repositionLeftButton.ImageDisabled  = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.PtzRepositionLeftButton_Disabled.png",false);
   m_repositionLeftButton.ImageHot       = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.PtzRepositionLeftButton_Hot.png",false);
   m_repositionLeftButton.ImageNormal    = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.PtzRepositionLeftButton_Normal.png",false);
   m_repositionLeftButton.ImagePressed   = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.PtzRepositionLeftButton_Pressed.png",false);
   
   m_repositionUpButton.ImageDisabled    = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.PtzRepositionUpButton_Disabled.png",false);
   m_repositionUpButton.ImageHot         = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.PtzRepositionUpButton_Hot.png",false);
   m_repositionUpButton.ImageNormal      = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.PtzRepositionUpButton_Normal.png",false);
   m_repositionUpButton.ImagePressed     = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.PtzRepositionUpButton_Pressed.png",false);
   
   m_repositionRightButton.ImageDisabled = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.PtzRepositionRightButton_Disabled.png",false);
   m_repositionRightButton.ImageHot      = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.PtzRepositionRightButton_Hot.png",false);
   m_repositionRightButton.ImageNormal   = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.PtzRepositionRightButton_Normal.png",false);
   m_repositionRightButton.ImagePressed  = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.PtzRepositionRightButton_Pressed.png",false);
   
   m_repositionDownButton.ImageDisabled  = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.PtzRepositionDownButton_Disabled.png",false);
   m_repositionDownButton.ImageHot       = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.PtzRepositionDownButton_Hot.png",false);
   m_repositionDownButton.ImageNormal    = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.PtzRepositionDownButton_Normal.png",false);
   m_repositionDownButton.ImagePressed   = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.PtzRepositionDownButton_Pressed.png",false);
  }
  /// <summary>
  /// The six camera buttons share the same bitmap instances. The hot image also serves as the
  /// checked image, and checked-hot and pressed are left null; the red image is used for the
  /// firmware-too-old state.
  /// </summary>
  void InitializeCameraButtonImages()
  {
   System.Drawing.Bitmap  imageDisabled = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.ButtonLight_Disabled.png",false);
   System.Drawing.Bitmap  imageHot = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.ButtonLight_Hot.png",false);
   System.Drawing.Bitmap  imageNormal = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.ButtonLight_Normal.png",false);
   System.Drawing.Bitmap  imageRed = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.ButtonLight_Red.png",false);
   ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.ButtonLight_Selected.png",false);
   PtzWindowlessCameraButton[] cameraButtons = new PtzWindowlessCameraButton[]{ m_cameraButton1, m_cameraButton2, m_cameraButton3,
                                                                                m_cameraButton4, m_cameraButton5, m_cameraButton6 };

   foreach (PtzWindowlessCameraButton cameraButton in cameraButtons)
   {
    cameraButton.ImageChecked   = imageHot;
    cameraButton.ImageCheckedHot= null;
    cameraButton.ImageDisabled  = imageDisabled;
    cameraButton.ImageHot       = imageHot;
    cameraButton.ImageNormal    = imageNormal;
    cameraButton.ImagePressed   = null;
    cameraButton.ImageFirmwareTooOld = imageRed;
   }
  }
  /// <summary>
  /// Same shared-bitmap scheme as the camera buttons, without a firmware state; the SET button
  /// keeps no image.
  /// </summary>
  void InitializePresetButtonImages()
  {
   System.Drawing.Bitmap  imageDisabled = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.ButtonLight_Disabled.png",false);
   System.Drawing.Bitmap  imageHot = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.ButtonLight_Hot.png",false);
   System.Drawing.Bitmap  imageNormal = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.ButtonLight_Normal.png",false);
   ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.ButtonLight_Red.png",false);
   ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.ButtonLight_Selected.png",false);
   // The SET button doesn't have an image...
   PtzWindowlessPresetButton[] presetButtons = new PtzWindowlessPresetButton[]{ m_presetButtonA, m_presetButtonB, m_presetButtonC,
                                                                                m_presetButtonD, m_presetButtonE }; 

   foreach (PtzWindowlessPresetButton presetButton in presetButtons)
   {
    presetButton.ImageChecked   = imageHot;
    presetButton.ImageCheckedHot= null;
    presetButton.ImageDisabled  = imageDisabled;
    presetButton.ImageHot       = imageHot;
    presetButton.ImageNormal    = imageNormal;
    presetButton.ImagePressed   = null;
   }
  }
  void InitializeZoomButtonImages()
  {
   // Hot uses the same normal bitmap as the normal state, so the zoom buttons do not change on
   // hover; only pressed and disabled differ.
   m_zoomOutButton.ImageDisabled      = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.ZoomOut_Disabled.png",false);
   m_zoomOutButton.ImageHot           = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.ZoomOut_Normal.png",false);
   m_zoomOutButton.ImageNormal        = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.ZoomOut_Normal.png",false);
   m_zoomOutButton.ImagePressed       = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.ZoomOut_Pressed.png",false);
   m_zoomInButton.ImageDisabled       = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.ZoomIn_Disabled.png",false);
   m_zoomInButton.ImageHot            = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.ZoomIn_Normal.png",false);
   m_zoomInButton.ImageNormal         = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.ZoomIn_Normal.png",false);
   m_zoomInButton.ImagePressed        = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.ZoomIn_Pressed.png",false);
   
   // The zoom range knob uses the normal image when pressed, so only hover changes its look.
   m_zoomRange.KnobImageHot           = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.ZoomRangeKnob_Hot.png",false);
   m_zoomRange.KnobImageNormal        = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.ZoomRangeKnob_Normal.png",false);
   m_zoomRange.KnobImagePressed       = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.ZoomRangeKnob_Normal.png",false);
   
   // UpdateLayoutZoomControls reads these images' widths and heights to place and center the
   // labels, so layout depends on them having loaded.
   m_zoomOutImageLabel.ImageNormal    = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.ZoomOutIcon_Normal.png",false);
   m_zoomInImageLabel.ImageNormal     = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.PanTiltZoom.ZoomInIcon_Normal.png",false);
  }
  #endregion Public Methods

  #region Protected and Internal Methods
  /// <summary>
  /// Starts repeating a button's action. Stopping first resets the start time, then a one-shot wait
  /// of the system double-click time (for example 500 ms) runs before the first repeated step;
  /// after that, the Elapsed handler takes over the timing.
  /// </summary>
  public void EnableButtonAutoRepeat(PtzWindowlessButton button)
  {
   DisableButtonAutoRepeat();
   m_currentPtzAutoRepeatButton = button;
   // Multiplying by 1.0 turns the millisecond int into the double that Interval expects.
   m_ptzButtonAutoRepeatTimer.Interval = SystemInformation.DoubleClickTime * 1.0;
   m_ptzButtonAutoRepeatTimer.AutoReset = false;
   m_ptzButtonAutoRepeatTimer.Start();
  }
  /// <summary>
  /// Stops any repeat. The button is cleared and the start time is reset to now, so the next press
  /// starts again at the normal speed.
  /// </summary>
  public void DisableButtonAutoRepeat()
  {
   m_currentPtzAutoRepeatButton = null;
   m_dateTimeStartPtzAutoRepeat = DateTime.Now;
   m_ptzButtonAutoRepeatTimer.Stop();
  }
  /// <summary>
  /// Maps camera numbers 1 to 6 onto the matching button. A null camera or any other number passes
  /// null, which deselects the camera in the preview.
  /// </summary>
  public void SelectCameraForPtzControl(CCamera camera)
  {
   PtzWindowlessCameraButton cameraButton = null;
   if (camera != null)
   {
    switch (camera.s8CameraNumber)
    {
    case 1:           cameraButton = m_cameraButton1;           break;
    case 2:           cameraButton = m_cameraButton2;           break;
    case 3:           cameraButton = m_cameraButton3;           break;
    case 4:           cameraButton = m_cameraButton4;           break;
    case 5:           cameraButton = m_cameraButton5;           break;
    case 6:           cameraButton = m_cameraButton6;           break;
    default:          break; // do nothing...
    }
   }
   m_ptzEditAndPreview.SelectCameraForPtzControl(cameraButton);
  }
  /// <summary>
  /// Switches the checked preset. Passing the button that is already selected does nothing, and
  /// passing null just unchecks the current one. With the control available and a camera selected,
  /// the new button is checked and then either saves or recalls its preset.
  /// </summary>
  public void SelectPtzPresetButton(PtzWindowlessPresetButton presetButton)
  {
   if (m_selectedPtzPresetButton != presetButton)
   {
    if (m_selectedPtzPresetButton != null)
    {
     m_selectedPtzPresetButton.Checked = false;
     m_selectedPtzPresetButton = null;
    }
    
    // When PTZ control is unavailable the previous preset is still unchecked, but nothing new is
    // selected.
    if (m_isPtzControlAvailable)
    {
     m_selectedPtzPresetButton = presetButton;
     PtzWindowlessCameraButton   selectedCameraPtzButton = m_ptzEditAndPreview.SelectedPtzCameraButton;
     if ((m_selectedPtzPresetButton != null) && (selectedCameraPtzButton != null))
     {
      m_selectedPtzPresetButton.Checked = true;
      // If SET is checked, this click stores the preview's current position into the preset and
      // clears SET, so each SET arms exactly one save; otherwise the preview jumps to the stored
      // position.
      PtzPreset  ptzPreset = m_selectedPtzPresetButton.Preset;

      // Do we need to save this preset off?
      if (m_presetButtonSet.Checked)
      {
       m_presetButtonSet.Checked = false;
       // A button with no preset object unchecks SET but stores nothing, and its tooltip stays the
       // same.
       if (ptzPreset != null)
       {
        ptzPreset.PtzPosition = m_ptzEditAndPreview.CurrentPtzPosition;
        presetButton.ToolTipText = PtzControlResources.PtzToolTip_PresetButton_Set;
       }
      }
      else
      {
       // Move to this preset...
       m_ptzEditAndPreview.JumpToPtzPresetPosition(ptzPreset);
      }
     }
    }
   }
  }
  /// <summary>
  /// Refreshes every camera number from 1 to C.s8MaxSyriRenCams. Empty numbers pass a null camera
  /// to their button, and numbers above 6 find no button in UpdateCameraPtzInfo.
  /// </summary>
  public void UpdateAllCameraPtzInfo()
  {
   if (m_isPtzControlAvailable)
   {
    for (sbyte cameraNumber = 1; cameraNumber <= C.s8MaxSyriRenCams; cameraNumber++)
    {
     CCamera  camera = G.CameraMgr.CameraNumber2Camera(cameraNumber);
     UpdateCameraPtzInfo(camera, cameraNumber);
    }
   }
  }
  /// <summary>
  /// Puts the camera into the button for its number. If that button is the selected one, the
  /// preview and the enable states follow the camera's position, and the preset row is refreshed.
  /// </summary>
  public void UpdateCameraPtzInfo(CCamera camera, sbyte cameraNumber)
  {
   // Find the camera button to update for this camera by looking at the camera number...
   if (m_isPtzControlAvailable)
   {
    PtzWindowlessCameraButton  cameraPtzButton = null;
    switch (cameraNumber)
    {
    case 1:           cameraPtzButton = m_cameraButton1;           break;
    case 2:           cameraPtzButton = m_cameraButton2;           break;
    case 3:           cameraPtzButton = m_cameraButton3;           break;
    case 4:           cameraPtzButton = m_cameraButton4;           break;
    case 5:           cameraPtzButton = m_cameraButton5;           break;
    case 6:           cameraPtzButton = m_cameraButton6;           break;
    }
    if (cameraPtzButton != null)
    {
     // Update the camera on the button...
     cameraPtzButton.SetCameraAndUpdateState(camera, cameraNumber);
     
     // If this button is the active one, update the PTZ preview as well...
     PtzWindowlessCameraButton  selectedCameraPtzButton = m_ptzEditAndPreview.SelectedPtzCameraButton;
     // Only the selected button drives the preview; a refresh of any other camera leaves the
     // preview alone. A null camera here leaves the preview position unchanged.
     if ((selectedCameraPtzButton != null) && (selectedCameraPtzButton == cameraPtzButton))
     {
      if (camera != null)
      {
       m_ptzEditAndPreview.SetPtzPositionForPreview(camera.PtzPosition);
       UpdateRepositionAndZoomControlsEnabled();
      }
     }
    }

    // Update the PTZ Preset buttons for this camera...
    UpdateCameraPtzPresetInfo(cameraPtzButton);
   }
  }
  /// <summary>
  /// Rebuilds the five preset buttons for the selected camera button; it does nothing for any other
  /// button. The buttons are enabled only when the camera exists, is detected over UPnP and accepts
  /// PTZ control. SET is unchecked on every call, so a pending save is cancelled whenever the
  /// preview position changes.
  /// </summary>
  void UpdateCameraPtzPresetInfo(PtzWindowlessCameraButton cameraPtzButton)
  {
   if (m_isPtzControlAvailable)
   {
    PtzWindowlessCameraButton   selectedCameraPtzButton = m_ptzEditAndPreview.SelectedPtzCameraButton;
    if ((selectedCameraPtzButton != null) && (selectedCameraPtzButton == cameraPtzButton))
    {
     bool                        enableControls = false;
     CCamera                     camera = cameraPtzButton.Camera;
     if ((camera != null) && camera.bIsDetected_UPnP && camera.CanControlPtz)
     {
      enableControls = true;
     }
     
     PtzWindowlessPresetButton[] presetButtons = new PtzWindowlessPresetButton[]{ m_presetButtonA, m_presetButtonB, m_presetButtonC,
                                                                                  m_presetButtonD, m_presetButtonE };
     m_presetButtonSet.Enabled = enableControls;
     m_presetButtonSet.Checked = false;
     PtzPreset  selectedPtzPreset = null;
     if (m_selectedPtzPresetButton != null)
     {
      selectedPtzPreset = m_selectedPtzPresetButton.Preset;
     }
     // Starts true when the already-selected preset still matches the camera's position, which
     // keeps that preset checked and stops the loop from checking another.
     bool       presetHasBeenChecked = false;
     if (camera != null)
     {
      int  ptzPresetCount = camera.PtzPresetCount;
      if (selectedPtzPreset != null)
      {
       presetHasBeenChecked = ((selectedPtzPreset != null) && (selectedPtzPreset.PtzPosition == camera.PtzPosition));
      }
     }
     // Index i is slot 0 to 4 for buttons A to E. For example, with the camera at P, A unset, B at
     // P, C at P and nothing selected: A is unchecked, B matches first and becomes checked and
     // selected, and C is unchecked because it does not match the selected preset, so only the
     // first match is checked.
     for (int i = 0; i < presetButtons.Length; i++)
     {
      PtzWindowlessPresetButton  presetButton = presetButtons[i];
      presetButton.Enabled = enableControls;
      if (camera != null)
      {
       PtzPreset  ptzPreset = camera.GetPtzPreset(i, true);
       if (enableControls)
       {
        presetButton.Preset = ptzPreset;

        // See if the ptz corresponds with any of the current presets...
        if (!presetHasBeenChecked && (ptzPreset != null) && (ptzPreset.PtzPosition == camera.PtzPosition))
        {
         presetHasBeenChecked = true;
         presetButton.Checked = true;
         if (presetButton.Checked)
         {
          m_selectedPtzPresetButton = presetButton;
          selectedPtzPreset = ptzPreset;
         }
        }
        else if (selectedPtzPreset != ptzPreset)
        {
         presetButton.Checked = false;
        }
        // A preset whose position has a width above zero counts as stored and gets the Set
        // tooltip; width zero or no preset shows the NotSet tooltip.
        if ((ptzPreset != null) && (ptzPreset.PtzPosition.Width > 0))
        {
         presetButton.ToolTipText = PtzControlResources.PtzToolTip_PresetButton_Set;
        }
        else
        {
         presetButton.ToolTipText = PtzControlResources.PtzToolTip_PresetButton_NotSet;
        }
       }
       else
       {
        // When the camera cannot be controlled the buttons are emptied and lose their tooltips, as
        // they also do when there is no camera.
        presetButton.Preset = null;
        presetButton.Checked = false;
        presetButton.ToolTipText = null;
       }
      }
      else
      {
       presetButton.Preset = null;
       presetButton.Checked = false;
       presetButton.ToolTipText = null;
      }
     }
    }
   }
  }
  /// <summary>
  /// Hides any current tooltip and then shows the text for the given sub-control, or nothing when
  /// the sub-control is null. While PTZ control is unavailable every sub-control shows the platinum
  /// icon's text. Exceptions from Hide and Show are swallowed so a tooltip failure never reaches
  /// mouse handling.
  /// </summary>
  public void UpdateToolTip(PtzWindowlessControl control)
  {
   try
   {
    PtzToolTip.Hide(this);
   }
   catch (Exception)
   {
   }
   PtzToolTip.Active = false;
   
   m_currentlyActiveTooltipItem = control;
   if (m_currentlyActiveTooltipItem != null)
   {
    string  toolTipText = null;
    if (!m_isPtzControlAvailable)
    {
     toolTipText = m_platinumIcon.ToolTipText;
    }
    else
    {
     toolTipText = m_currentlyActiveTooltipItem.ToolTipText;
    }
    // Null or empty text shows nothing and leaves the tooltip inactive.
    if (!string.IsNullOrEmpty(toolTipText))
    {
     if (Cursor.Current != null)
     {
      PtzToolTip.Active = true;
      Point cursorPosition= Cursor.Position;
      // Cursor.Position is the hotspot, so this moves the tooltip to the bottom of the cursor
      // image. For example, a 32-pixel cursor with its hotspot at y = 10 moves it down 22 pixels.
      cursorPosition.Y += (Cursor.Size.Height - Cursor.Current.HotSpot.Y);
      try
      {
       // The point is converted to client coordinates, as Show expects, and the tooltip stays up
       // for its AutoPopDelay.
       PtzToolTip.Show(toolTipText, this, PointToClient(cursorPosition), PtzToolTip.AutoPopDelay);
      }
      catch (Exception)
      {
      }
     }
    }
   }
  }
  /// <summary>
  /// Enables each reposition and zoom control from the preview's Can* flags, but only for a
  /// selected camera that is detected over UPnP and accepts PTZ control; otherwise all of them are
  /// disabled. The zoom range is enabled if zooming is possible in either direction.
  /// </summary>
  protected void UpdateRepositionAndZoomControlsEnabled()
  {
   CCamera selectedPtzCamera = null;
   PtzWindowlessCameraButton selectedPtzCameraButton = m_ptzEditAndPreview.SelectedPtzCameraButton;
   if (selectedPtzCameraButton != null)
   {
    selectedPtzCamera = selectedPtzCameraButton.Camera;
   }
   if ((selectedPtzCamera != null) && selectedPtzCamera.bIsDetected_UPnP && selectedPtzCamera.CanControlPtz)
   {
    m_repositionLeftButton.Enabled = m_ptzEditAndPreview.CanNudgeLeft;
    m_repositionRightButton.Enabled = m_ptzEditAndPreview.CanNudgeRight;
    m_repositionUpButton.Enabled = m_ptzEditAndPreview.CanNudgeUp;
    m_repositionDownButton.Enabled = m_ptzEditAndPreview.CanNudgeDown;
    m_zoomOutButton.Enabled = m_ptzEditAndPreview.CanZoomOut;
    m_zoomInButton.Enabled = m_ptzEditAndPreview.CanZoomIn;
    m_zoomRange.Enabled = (m_ptzEditAndPreview.CanZoomOut || m_ptzEditAndPreview.CanZoomIn);
   }
   else
   {
    m_repositionLeftButton.Enabled = false;
    m_repositionRightButton.Enabled = false;
    m_repositionUpButton.Enabled = false;
    m_repositionDownButton.Enabled = false;
    m_zoomOutButton.Enabled = false;
    m_zoomInButton.Enabled = false;
    m_zoomRange.Enabled = false;
   }
  }
  /// <summary>
  /// Capture = true makes Windows keep sending mouse input to this control even outside its bounds,
  /// and the field routes that input to the given sub-control.
  /// </summary>
  public void SetCapture(PtzWindowlessControl control)
  {
   m_controlWithCapture = control;
   Capture = true;
  }
  /// <summary>
  /// The tracking fields are cleared before Capture is released, so if releasing raises the
  /// capture-changed event, OnMouseCaptureChanged finds no captured sub-control to notify and the
  /// next move re-enters a sub-control from scratch.
  /// </summary>
  public void ReleaseCapture(PtzWindowlessControl control)
  {
   if (m_controlWithCapture != null)
   {
    m_controlLastMouseMove = null;
    m_controlMouseDown = null;
    m_controlWithCapture = null;
   }
   Capture = false;
  }
  protected override void OnHandleCreated(EventArgs e)
  {
   base.OnHandleCreated(e);
   // Mono never performs the layout left pending by InitializeComponent's ResumeLayout(false), which set the
   // size: the windowless controls are laid out here, at the size the control has when it is made
   PerformLayout();
  }
  //*--------The windowless controls are laid out in this method--------
  protected override void OnLayout(LayoutEventArgs levent)
  {
   base.OnLayout(levent);
   // A width of 0 skips layout. The order matters because each step reads bounds set by an earlier
   // one: the strips frame the preview, the camera buttons hang off the left strip, the presets
   // off the right strip, and the zoom row sits under the bottom strip.
   if (Width > 0)
   {
    UpdateLayoutPlatinumIcon();
    UpdateLayoutEditAndPreviewControl();
    UpdateLayoutRepositionButtons();
    UpdateLayoutCameraButtons();
    UpdateLayoutPresetControls();
    UpdateLayoutZoomControls();
   }
  }
  protected void UpdateLayoutPlatinumIcon()
  {
   // Fixed 16x16 in the top-left corner.
   m_platinumIcon.Bounds = new Rectangle(0, 0, 16, 16);
  }
  protected void UpdateLayoutEditAndPreviewControl()
  {
   // 128x96 inflated by one pixel on each side gives 130x98, centered horizontally at y = 23. For
   // example, a width of 300 gives x = (300 - 130) / 2 = 85.
   Rectangle  desiredBounds = new Rectangle(0, 0, 128, 96);
   Size   overallSize = Rectangle.Inflate(desiredBounds, 1, 1).Size;
   m_ptzEditAndPreview.Bounds = new Rectangle(new System.Drawing.Point((Width - overallSize.Width) / 2, 23), overallSize);
  }
  protected void UpdateLayoutRepositionButtons()
  {
   // With the preview at (85, 23, 130, 98) this gives left (63, 1, 22, 142), up (63, 1, 174, 22),
   // right (215, 1, 22, 142) and down (63, 121, 174, 22). The corners overlap; because of the
   // array order, the left strip wins both left corners, up wins top-right and right wins
   // bottom-right.
   Rectangle  previewBounds = m_ptzEditAndPreview.Bounds;
   m_repositionLeftButton.Bounds = new Rectangle(previewBounds.Left - _repositionButtonBreadth, previewBounds.Top - _repositionButtonBreadth,  _repositionButtonBreadth, previewBounds.Height + (_repositionButtonBreadth * 2));
   m_repositionUpButton.Bounds = new Rectangle(previewBounds.Left - _repositionButtonBreadth, previewBounds.Top - _repositionButtonBreadth, previewBounds.Width + (_repositionButtonBreadth * 2), _repositionButtonBreadth);
   m_repositionRightButton.Bounds = new Rectangle(previewBounds.Right,  previewBounds.Top - _repositionButtonBreadth, _repositionButtonBreadth, previewBounds.Height + (_repositionButtonBreadth * 2));
   m_repositionDownButton.Bounds = new Rectangle(previewBounds.Left - _repositionButtonBreadth,  previewBounds.Bottom, previewBounds.Width + (_repositionButtonBreadth * 2), _repositionButtonBreadth);
  }
  protected void UpdateLayoutCameraButtons()
  {
   // Starting from the preview's vertical middle (23 + 49 = 72 in the example), button 3 sits just
   // above it and 4 just below, at x = 63 - 41 = 22. Buttons 2 and 5 step 4 pixels right and
   // buttons 1 and 6 a further 6, reaching x = 32. The column leans toward the preview at both
   // ends, from y = 16 to y = 111.
   Rectangle  previewBounds = m_ptzEditAndPreview.Bounds;
   int   couplerButtonAreaTop = previewBounds.Top + (previewBounds.Height / 2);

   m_cameraButton3.Bounds = new Rectangle(m_repositionLeftButton.Left - 38 - 3, (couplerButtonAreaTop - 2) - 16, 38, 16);
   m_cameraButton2.Bounds = new Rectangle(m_cameraButton3.Left + 4, m_cameraButton3.Top - 3 - 16, 38, 16);
   m_cameraButton1.Bounds = new Rectangle(m_cameraButton2.Left + 6, m_cameraButton2.Top - 3 - 16, 38, 16);   
   m_cameraButton4.Bounds = new Rectangle(m_repositionLeftButton.Left - 38 - 3, m_cameraButton3.Bottom + 3, 38, 16);
   m_cameraButton5.Bounds = new Rectangle(m_cameraButton4.Left + 4, m_cameraButton4.Bottom + 3, 38, 16);
   m_cameraButton6.Bounds = new Rectangle(m_cameraButton5.Left + 6, m_cameraButton5.Bottom + 3, 38, 16);
  }
  /// <summary>
  /// Mirrors the camera column on the right of the right strip: C at x = 237 + 3 = 240, then B and
  /// E step 4 pixels left and A and SET a further 6. Each button's text, MinimumSize and
  /// MaximumSize are set before CalculateButtonWidthForString gives its width; SET is allowed up to
  /// 52 pixels wide instead of 44.
  /// </summary>
  protected void UpdateLayoutPresetControls()
  {
   Size    minimumSizeForOneLinePresetButtons = new Size(38, 16);
   Size    maximumSizeForOneLinePresetButtons = new Size(44, 16);
   Size    maximumSizeForSetButton = new Size(52, 16);
   int     desiredButtonWidth = 0;

   Rectangle  previewBounds = m_ptzEditAndPreview.Bounds;
   int couplerButtonAreaTop = previewBounds.Top + (previewBounds.Height / 2);
   
   ///////////////////////////////////////Preset C
   m_presetButtonC.Text      = PtzControlResources.PtzControls_PresetButtonCText;
   m_presetButtonC.MinimumSize = minimumSizeForOneLinePresetButtons;
   m_presetButtonC.MaximumSize= maximumSizeForOneLinePresetButtons;
   desiredButtonWidth          = m_presetButtonC.CalculateButtonWidthForString(16, m_presetButtonC.Text);
   m_presetButtonC.Bounds    = new Rectangle(m_repositionRightButton.Right + 3, (couplerButtonAreaTop - 2) - 16, desiredButtonWidth, 16);
   ///////////////////////////////////////Preset B
   m_presetButtonB.Text      = PtzControlResources.PtzControls_PresetButtonBText;
   m_presetButtonB.MinimumSize = minimumSizeForOneLinePresetButtons;
   m_presetButtonB.MaximumSize= maximumSizeForOneLinePresetButtons;
   desiredButtonWidth          = m_presetButtonB.CalculateButtonWidthForString(16, m_presetButtonB.Text);
   m_presetButtonB.Bounds    = new Rectangle(m_presetButtonC.Left - 4, m_presetButtonC.Top - 3 - 16, desiredButtonWidth, 16);
   ///////////////////////////////////////Preset A
   m_presetButtonA.Text      = PtzControlResources.PtzControls_PresetButtonAText;
   m_presetButtonA.MinimumSize = minimumSizeForOneLinePresetButtons;
   m_presetButtonA.MaximumSize= maximumSizeForOneLinePresetButtons;
   desiredButtonWidth          = m_presetButtonA.CalculateButtonWidthForString(16, m_presetButtonA.Text);
   m_presetButtonA.Bounds    = new Rectangle(m_presetButtonB.Left - 6, m_presetButtonB.Top - 3 - 16, desiredButtonWidth, 16);
   ///////////////////////////////////////Preset D
   m_presetButtonD.Text      = PtzControlResources.PtzControls_PresetButtonDText;
   m_presetButtonD.MinimumSize = minimumSizeForOneLinePresetButtons;
   m_presetButtonD.MaximumSize= maximumSizeForOneLinePresetButtons;
   desiredButtonWidth          = m_presetButtonD.CalculateButtonWidthForString(16, m_presetButtonD.Text);
   m_presetButtonD.Bounds    = new Rectangle(m_presetButtonC.Left, m_presetButtonC.Bottom + 3, desiredButtonWidth, 16);
   ///////////////////////////////////////Preset E
   m_presetButtonE.Text      = PtzControlResources.PtzControls_PresetButtonEText;
   m_presetButtonE.MinimumSize = minimumSizeForOneLinePresetButtons;
   m_presetButtonE.MaximumSize= maximumSizeForOneLinePresetButtons;
   desiredButtonWidth          = m_presetButtonE.CalculateButtonWidthForString(16, m_presetButtonE.Text);
   m_presetButtonE.Bounds    = new Rectangle(m_presetButtonD.Left - 4, m_presetButtonD.Bottom + 3, desiredButtonWidth, 16);
   ///////////////////////////////////////Preset Set
   m_presetButtonSet.Text    = PtzControlResources.PtzControls_PresetButtonSETText;
   m_presetButtonSet.MinimumSize = minimumSizeForOneLinePresetButtons;
   m_presetButtonSet.MaximumSize = maximumSizeForSetButton;
   desiredButtonWidth          = m_presetButtonSet.CalculateButtonWidthForString(16, m_presetButtonSet.Text);
   m_presetButtonSet.Bounds  = new Rectangle(m_presetButtonE.Left - 6, m_presetButtonE.Bottom + 3, desiredButtonWidth, 16);
  }
  protected void UpdateLayoutZoomControls()
  {
   // In the example the zoom row starts at y = 143 + 1 = 144. Zoom out sits at x = 63 and zoom in
   // at 237 - 18 = 219, and the range fills the gap between them less 2 pixels each side: x = 83,
   // width 219 - 81 - 4 = 134.
   int    zoomControlsTop = m_repositionDownButton.Bottom + 1;
   m_zoomOutButton.Bounds  = new Rectangle(m_repositionLeftButton.Left, zoomControlsTop, 18, 18);
   m_zoomInButton.Bounds   = new Rectangle(m_repositionRightButton.Right - 18, zoomControlsTop, 18, 18);
   m_zoomRange.Bounds      = new Rectangle(m_zoomOutButton.Right + 2, zoomControlsTop, m_zoomInButton.Left - m_zoomOutButton.Right - 4, 18);
   // Each label sits 2 pixels outside its button and is vertically centered on it by its image
   // height; for example, a 14-pixel image gets (18 - 14) / 2 = 2 pixels of top offset.
   m_zoomOutImageLabel.Bounds = new Rectangle(m_zoomOutButton.Left - m_zoomOutImageLabel.ImageNormal.Width - 2, m_zoomOutButton.Top + ((m_zoomOutButton.Height - m_zoomOutImageLabel.ImageNormal.Height) / 2), 18, 18);
   m_zoomInImageLabel.Bounds  = new Rectangle(m_zoomInButton.Right + 2, m_zoomInButton.Top + ((m_zoomInButton.Height - m_zoomInImageLabel.ImageNormal.Height) / 2), 18, 18);
  }
  //*--------The windowless controls are drawn in these methods--------
  protected override void OnPaintBackground(PaintEventArgs pe)
  {
   // Just let the standard background paint....
   base.OnPaintBackground(pe);
   
   foreach (PtzWindowlessControl windowlessControl in m_controls)
   {
    // Clip.IsVisible with a rectangle is true when any part of the bounds is in the clip, so
    // hidden sub-controls and those outside the invalidated area are skipped.
    if (windowlessControl.Visible && pe.Graphics.Clip.IsVisible(windowlessControl.Bounds))
    {
     windowlessControl.PaintBackground(pe.Graphics);
    }
   }
  }
  protected override void OnPaint(PaintEventArgs pe)
  {
   // First render our parent control...
   base.OnPaint(pe);

   Graphics  g = pe.Graphics;
   foreach (PtzWindowlessControl windowlessControl in m_controls)
   {
    if (windowlessControl.Visible && g.Clip.IsVisible(windowlessControl.Bounds))
    {
     // Painting follows array order, so a later sub-control draws over an earlier one where they
     // overlap.
     windowlessControl.Paint(g);
    }
   }
  }
  //*--------The windowless controls get mouse events emulated in these methods--------
  protected override void OnMouseEnter(EventArgs e)
  {
   // Sub-controls get their enter events from OnMouseMove, when the pointer first hits them;
   // nothing more is needed here.
   base.OnMouseEnter(e);
  }
  protected override void OnMouseLeave(EventArgs e)
  {
   base.OnMouseLeave(e);
   // While a sub-control has capture it alone is told of the leave; the last-moved-over tracking
   // is left for the capture release to clear.
   if (m_controlWithCapture != null)
   {
    if (!DesignMode)
    {
     MouseHoverTimer.Cancel(m_controlWithCapture);
    }
    m_controlWithCapture.OnMouseLeave(e);
   }
   else
   {
    HandleMouseLeave();
   }
  }
  /// <summary>
  /// Cancels hover and sends leave to the sub-control the pointer was last over. A disabled
  /// sub-control never got an enter, so it only has its tooltip cleared. The finally block clears
  /// the tracking even if the sub-control's handler throws.
  /// </summary>
  protected void HandleMouseLeave()
  {
   if (m_controlLastMouseMove != null)
   {
    if (!DesignMode)
    {
     MouseHoverTimer.Cancel(m_controlLastMouseMove);
    }
    try
    {
     if (m_controlLastMouseMove.Enabled)
     {
      m_controlLastMouseMove.OnMouseLeave(EventArgs.Empty);
     }
     else
     {
      UpdateToolTip(null);
     }
    }
    finally
    {
     m_controlLastMouseMove = null;
    }
   }
  }
  protected override void OnMouseDown(MouseEventArgs e)
  {
   base.OnMouseDown(e);

   // Focus is taken only while available, so the keyboard handlers see input only when they can
   // act on it.
   if (m_isPtzControlAvailable)
   {
    // Set focus when the mouse goes down...
    Focus();
   }

   // First see if any of the given bounds of the controls are hit.
   foreach (PtzWindowlessControl windowlessControl in m_controls)
   {
    // Any mouse button counts. The first visible, enabled sub-control under the pointer gets the
    // down event and the search stops there, so overlapping bounds resolve by array order.
    if (windowlessControl.Visible && windowlessControl.Enabled && windowlessControl.Contains(e.Location))
    {
     m_controlMouseDown = windowlessControl;
     m_controlMouseDown.OnMouseDown(e);
     break;
    }
   }
  }
  protected override void OnMouseUp(MouseEventArgs e)
  {
   base.OnMouseUp(e);

   PtzWindowlessControl  controlThatGotMouseClick = null;

   // A captured sub-control is clicked only if released inside its bounds, but it always gets the
   // mouse up, so a drag that ends outside still finishes.
   if (m_controlWithCapture != null)
   {
    if (m_controlWithCapture.Contains(e.Location))
    {
     m_controlWithCapture.OnClick(e);
     controlThatGotMouseClick = m_controlWithCapture;
    }
    m_controlWithCapture.OnMouseUp(e);
   }
   else if (m_controlMouseDown != null)
   {
    // The search always finds m_controlMouseDown, since it came from this array. It is clicked
    // only if it is still visible, enabled and under the pointer, so pressing, moving off and
    // releasing does not click.
    foreach (PtzWindowlessControl windowlessControl in m_controls)
    {
     if (windowlessControl == m_controlMouseDown)
     {
      if (windowlessControl.Visible && windowlessControl.Enabled && windowlessControl.Contains(e.Location))
      {
       windowlessControl.OnClick(e);
       controlThatGotMouseClick = windowlessControl;
      }
      break;
     }
    }
    m_controlMouseDown.OnMouseUp(e);
    m_controlMouseDown = null;
   }

   // While unavailable, releasing over any visible sub-control, enabled or not, clicks the
   // platinum icon, unless the icon itself just got the click. For example, clicking a disabled
   // camera button gives no mouse-down target, and then this loop forwards the click to the icon.
   if (!m_isPtzControlAvailable && (controlThatGotMouseClick != m_platinumIcon))
   {
    foreach (PtzWindowlessControl windowlessControl in m_controls)
    {
     if (windowlessControl.Visible && windowlessControl.Contains(e.Location))
     {
      m_platinumIcon.OnClick(e);
      break;
     }
    }    
   }
  }
  protected override void OnMouseMove(MouseEventArgs e)
  {
   base.OnMouseMove(e);

   bool                        hitASubControl = false;
   // With capture, every move goes to the captured sub-control and hover tracking is left
   // unchanged.
   if (m_controlWithCapture != null)
   {
    m_controlWithCapture.OnMouseMove(e);
   }
   else
   {
    foreach (PtzWindowlessControl windowlessControl in m_controls)
    {
     // Disabled sub-controls still count as hit, so they become the tracked sub-control and start
     // the hover timer, but they get no enter or move events.
     if (windowlessControl.Visible && windowlessControl.Contains(e.Location))
     {
      hitASubControl = true;
      if (m_controlLastMouseMove == windowlessControl)
      {
       if (m_controlLastMouseMove.Enabled)
       {
        m_controlLastMouseMove.OnMouseMove(e);
       }
      }
      else
      {
       // Leaving the old sub-control comes before entering the new one, so at most one sub-control
       // is in the hot state at a time.
       HandleMouseLeave();
       m_controlLastMouseMove = windowlessControl;
       if (m_controlLastMouseMove.Enabled)
       {
        m_controlLastMouseMove.OnMouseEnter(e);
        m_controlLastMouseMove.OnMouseMove(e);
       }
       if (!DesignMode)
       {
        MouseHoverTimer.Start(m_controlLastMouseMove);
       }
      }
      break;
     }
    }
    // A pointer over empty space leaves the last sub-control, as if the mouse had left the whole
    // control.
    if (!hitASubControl)
    {
     HandleMouseLeave();
    }
   }
  }
  protected override void OnMouseWheel(MouseEventArgs e)
  {
   base.OnMouseWheel(e);
   // Wheel input goes to the captured sub-control, or else always to the preview wherever the
   // pointer is, and is ignored while unavailable.
   if (m_isPtzControlAvailable)
   {
    if (m_controlWithCapture != null)
    {
     m_controlWithCapture.OnMouseWheel(e);
    }
    else
    {
     m_ptzEditAndPreview.OnMouseWheel(e);
    }
   }
  }
  protected override void OnMouseCaptureChanged(EventArgs e)
  {
   base.OnMouseCaptureChanged(e);

   // When capture is lost (for example, to another window), the captured sub-control is told and
   // all tracking is reset, so no stale pressed or hot state remains.
   if (m_controlWithCapture != null)
   {
    m_controlWithCapture.OnMouseCaptureChanged(e);
    m_controlLastMouseMove = null;
    m_controlMouseDown = null;
    m_controlWithCapture = null;
   }
  }
  //*--------The windowless controls get key events emulated in these methods--------
  protected override bool IsInputKey(Keys keyData)
  {
   // Claiming the arrow keys as input keys delivers them to OnKeyDown instead of letting the form
   // use them to move focus.
   switch (keyData)
   {
   case Keys.Left:
   case Keys.Right:
   case Keys.Up:
   case Keys.Down:
    return true;
   }
   return base.IsInputKey(keyData);
  }
  protected override void OnKeyDown(KeyEventArgs e)
  {
   base.OnKeyDown(e);
   
   if (m_isPtzControlAvailable)
   {
    bool                        actionTaken = false;
    // Arrow keys nudge one step as if the matching reposition strip were pressed; Home, End,
    // PageUp and PageDown move all the way in that direction. Each key acts only if the preview
    // can move that way.
    switch (e.KeyCode)
    {
    case Keys.Left:
     if (m_ptzEditAndPreview.CanNudgeLeft)
     {
      m_ptzEditAndPreview.PerformPtzRepositionButtonAction(m_repositionLeftButton);
      actionTaken = true;
     }
     break;
    case Keys.Right:
     if (m_ptzEditAndPreview.CanNudgeRight)
     {
      m_ptzEditAndPreview.PerformPtzRepositionButtonAction(m_repositionRightButton);
      actionTaken = true;
     }
     break;
    case Keys.Up:
     if (m_ptzEditAndPreview.CanNudgeUp)
     {
      m_ptzEditAndPreview.PerformPtzRepositionButtonAction(m_repositionUpButton);
      actionTaken = true;
     }
     break;
    case Keys.Down:
     if (m_ptzEditAndPreview.CanNudgeDown)
     {
      m_ptzEditAndPreview.PerformPtzRepositionButtonAction(m_repositionDownButton);
      actionTaken = true;
     }
     break;
    case Keys.Home:
     if (m_ptzEditAndPreview.CanNudgeLeft)
     {
      m_ptzEditAndPreview.PerformPtzRepositionMaxAction(ArrowDirection.Left);
      actionTaken = true;
     }
     break;
    case Keys.End:
     if (m_ptzEditAndPreview.CanNudgeRight)
     {
      m_ptzEditAndPreview.PerformPtzRepositionMaxAction(ArrowDirection.Right);
      actionTaken = true;
     }
     break;
    case Keys.PageUp:
     if (m_ptzEditAndPreview.CanNudgeUp)
     {
      m_ptzEditAndPreview.PerformPtzRepositionMaxAction(ArrowDirection.Up);
      actionTaken = true;
     }
     break;
    case Keys.PageDown:
     if (m_ptzEditAndPreview.CanNudgeDown)
     {
      m_ptzEditAndPreview.PerformPtzRepositionMaxAction(ArrowDirection.Down);
      actionTaken = true;
     }
     break;
    }
    // Any other key, or one whose direction is blocked, goes to the captured sub-control or to the
    // preview. For example, Left when CanNudgeLeft is false is passed on to the preview's
    // OnKeyDown.
    if (!actionTaken)
    {
     if (m_controlWithCapture != null)
     {
      m_controlWithCapture.OnKeyDown(e);
     }
     else
     {
      m_ptzEditAndPreview.OnKeyDown(e);
     }
    }
   }
  }
  #endregion Protected and Internal Methods
  
  #region Private Methods
  void CameraMgr_OnAnyCameraDiscoveryStatusChanged(object sender, CCamera.CameraEventArgs e)
  {
   // Only a CCamera sender is handled; the update uses that camera's own number to find the
   // button.
   CCamera        changedCamera = sender as CCamera;
   if (changedCamera != null)
   {
    UpdateCameraPtzInfo(changedCamera, changedCamera.s8CameraNumber);
   }
  }
  /// <summary>
  /// Renumbering can move cameras between buttons. The selected camera object is remembered, the
  /// selection is cleared, every button is rebuilt, and then the button now holding the same object
  /// is selected again. A camera that lands beyond button 6 stays unselected.
  /// </summary>
  void CameraMgr_OnAnyCameraNumberChanged(object sender, CCamera.CameraEventArgs e)
  {
   CCamera                     selectedCamera = null;
   if (m_ptzEditAndPreview.SelectedPtzCameraButton != null)
   {
    selectedCamera = m_ptzEditAndPreview.SelectedPtzCameraButton.Camera;
   }
   SelectPtzPresetButton(null);
   m_ptzEditAndPreview.SelectCameraForPtzControl((PtzWindowlessCameraButton)null);
   UpdateAllCameraPtzInfo();
   if (selectedCamera != null)
   {
    // Find the matching camera and select the button and PTZ control again...
    PtzWindowlessCameraButton[] cameraPtzButtons = new PtzWindowlessCameraButton[]
       {
        m_cameraButton1, m_cameraButton2, m_cameraButton3, m_cameraButton4, m_cameraButton5, m_cameraButton6
       };
    foreach (PtzWindowlessCameraButton cameraPtzButton in cameraPtzButtons)
    {
     if (cameraPtzButton.Camera == selectedCamera)
     {
      m_ptzEditAndPreview.SelectCameraForPtzControl(cameraPtzButton);
      break;
     }
    } 
   }
  }
  void CameraMgr_OnAnyCameraNameChanged(object sender, CCamera.CameraEventArgs e)
  {
   CCamera        changedCamera = sender as CCamera;
   if (changedCamera != null)
   {
    UpdateCameraPtzInfo(changedCamera, changedCamera.s8CameraNumber);
   }
  }
  /// <summary>
  /// Destruction and removal refresh every button, since the handlers are not given which number
  /// changed.
  /// </summary>
  void CameraMgr_OnCameraObjectDestroyed(object sender, CCameraMgr.CameraMgrEventArgs e)
  {
   UpdateAllCameraPtzInfo();
  }
  void CameraMgr_OnAnyCameraRemoved(object sender, CCameraMgr.CameraRemovedEventArgs e)
  {
   UpdateAllCameraPtzInfo();
  }
  /// <summary>
  /// Same availability rule as RegisterForExternalEvents: more than zero product slots used makes
  /// PTZ control available.
  /// </summary>
  void RemoteViewing_OnRVRegisteredProductsChanged(object sender, EventArgs e)
  {
   int    productSlotsUsed = 0;
   int    remoteViewingVersion = 0;
   long   firstExpireTimeForAllRegisteredProducts = 0L;
   long   lastExpireTimeForAllRegisteredProducts = 0L;
   G.RemoteViewing.ExtractRegisteredProductInfo(out productSlotsUsed, out firstExpireTimeForAllRegisteredProducts, out remoteViewingVersion, out lastExpireTimeForAllRegisteredProducts);
   IsPtzControlAvailable = productSlotsUsed > 0;
  }
  void PtzControls_VisibleChanged(object sender, EventArgs e)
  {
   // Selection is cleared on both show and hide, so the panel always reappears with no camera or
   // preset selected.
   SelectPtzPresetButton(null);
   m_ptzEditAndPreview.SelectCameraForPtzControl((PtzWindowlessCameraButton)null);
   if (Visible)
   {
    // Show the layout and enable the camera buttons
    m_ptzEditAndPreview.Visible = true;
    m_repositionLeftButton.Visible = true;
    m_repositionUpButton.Visible = true;
    m_repositionRightButton.Visible = true;
    m_repositionDownButton.Visible = true;
    m_cameraButton1.Visible = true;
    m_cameraButton2.Visible = true;
    m_cameraButton3.Visible = true;
    m_cameraButton4.Visible = true;
    m_cameraButton5.Visible = true;
    m_cameraButton6.Visible = true;
    m_presetButtonSet.Visible = true;
    m_presetButtonA.Visible = true;
    m_presetButtonB.Visible = true;
    m_presetButtonC.Visible = true;
    m_presetButtonD.Visible = true;
    m_presetButtonE.Visible = true;
   }
   else // finish the hide...
   {
    // Hide the layout and disable the controls
    m_ptzEditAndPreview.Visible = false;
    m_repositionLeftButton.Visible = false;
    m_repositionUpButton.Visible = false;
    m_repositionRightButton.Visible = false;
    m_repositionDownButton.Visible = false;
    m_cameraButton1.Visible = false;
    m_cameraButton2.Visible = false;
    m_cameraButton3.Visible = false;
    m_cameraButton4.Visible = false;
    m_cameraButton5.Visible = false;
    m_cameraButton6.Visible = false;
    m_presetButtonSet.Visible = false;
    m_presetButtonA.Visible = false;
    m_presetButtonB.Visible = false;
    m_presetButtonC.Visible = false;
    m_presetButtonD.Visible = false;
    m_presetButtonE.Visible = false;
    // Hiding also disables the zoom controls, so they stay inactive until
    // UpdateRepositionAndZoomControlsEnabled runs for a new selection.
    m_zoomOutButton.Visible = false;
    m_zoomInButton.Visible = false;
    m_zoomRange.Visible = false;
    m_zoomOutImageLabel.Visible = false;
    m_zoomInImageLabel.Visible = false;
    
    m_zoomOutButton.Enabled = false;
    m_zoomInButton.Enabled = false;
    m_zoomRange.Enabled = false;
   }
  }
  void SetPtzControlAvailable(bool value)
  {
   // The field is set first because SelectPtzPresetButton and UpdateAllCameraPtzInfo both check
   // it. When it becomes true, the selection is cleared, the preview is enabled and every camera
   // button is reloaded; the reposition, zoom and preset controls wait for a camera to be
   // selected.
   m_isPtzControlAvailable = value;
   if (value)
   {
    SelectPtzPresetButton(null);
    m_ptzEditAndPreview.SelectCameraForPtzControl((PtzWindowlessCameraButton)null);
    m_ptzEditAndPreview.Enabled = true;
    UpdateAllCameraPtzInfo();
   }
   else
   {
    SelectPtzPresetButton(null);
    m_ptzEditAndPreview.SelectCameraForPtzControl((PtzWindowlessCameraButton)null);
    m_ptzEditAndPreview.Enabled = false;
    m_repositionLeftButton.Enabled = false;
    m_repositionUpButton.Enabled = false;
    m_repositionRightButton.Enabled = false;
    m_repositionDownButton.Enabled = false;
    m_cameraButton1.Enabled = false;
    m_cameraButton2.Enabled = false;
    m_cameraButton3.Enabled = false;
    m_cameraButton4.Enabled = false;
    m_cameraButton5.Enabled = false;
    m_cameraButton6.Enabled = false;
    m_presetButtonSet.Enabled = false;
    m_presetButtonA.Enabled = false;
    m_presetButtonB.Enabled = false;
    m_presetButtonC.Enabled = false;
    m_presetButtonD.Enabled = false;
    m_presetButtonE.Enabled = false;
    m_zoomOutButton.Enabled = false;
    m_zoomInButton.Enabled = false;
    m_zoomRange.Enabled = false;
    m_zoomOutImageLabel.Enabled = false;
    m_zoomInImageLabel.Enabled = false;
   }
  }
  //*--------The windowless PTZ port "preview" will end up calling these events--------
  void m_ptzEditAndPreview_SelectedCameraForPtzControlChanged(object sender, PtzWindowlessPtzEditAndPreview.SelectedCameraForPtzControlChangedEventArgs e)
  {
   // A button with a camera shows the zoom row, rebuilds the presets for that camera and names the
   // camera in the button's tooltip. With no button, or an empty one, the presets are disabled and
   // the zoom row is hidden. Either way, the enable state of the reposition and zoom controls is
   // then recomputed.
   if ((e.PtzCameraButton != null) && (e.PtzCameraButton.Camera != null))
   {
    // Make the zoom row visible
    m_zoomOutButton.Visible = true;
    m_zoomInButton.Visible = true;
    m_zoomRange.Visible = true;
    m_zoomOutImageLabel.Visible = true;
    m_zoomInImageLabel.Visible = true;
    
    // Go and update the preset buttons for the newly selected camera...
    UpdateCameraPtzPresetInfo(e.PtzCameraButton);
    
    // Update the PTZ control's tool tip...
    e.PtzCameraButton.ToolTipText = string.Format(System.Globalization.CultureInfo.CurrentCulture, PtzControlResources.PtzToolTip_CameraButtonSelectedFormat, e.PtzCameraButton.Camera.strCamNameNotNullOrEmpty);
   }
   else
   {
    m_presetButtonSet.Enabled = false;
    m_presetButtonA.Enabled = false;
    m_presetButtonB.Enabled = false;
    m_presetButtonC.Enabled = false;
    m_presetButtonD.Enabled = false;
    m_presetButtonE.Enabled = false;
    m_zoomOutButton.Visible = false;
    m_zoomInButton.Visible = false;
    m_zoomRange.Visible = false;
    m_zoomOutImageLabel.Visible = false;
    m_zoomInImageLabel.Visible = false;
   }
   UpdateRepositionAndZoomControlsEnabled();
  }
  /// <summary>
  /// Keeps the presets, the zoom readout and the enable states in step with every preview move.
  /// Note that UpdateCameraPtzPresetInfo unchecks SET here, so moving the preview cancels a pending
  /// save.
  /// </summary>
  void m_ptzEditAndPreview_PtzForPreviewChanged(object sender, PtzWindowlessPtzEditAndPreview.PtzPositionForPreviewChangedEventArgs e)
  {
   // Make sure the preset buttons are always updated whenever the preview position moves...
   UpdateCameraPtzPresetInfo(m_ptzEditAndPreview.SelectedPtzCameraButton);
   
   // Update the percentage shown in the zoom range...
   m_zoomRange.ZoomRangePercent = ((m_ptzEditAndPreview.MaxZoomOutPtz.Width - m_ptzEditAndPreview.CurrentPtzPosition.Width) * 1.0f) / (Math.Max(m_ptzEditAndPreview.MaxZoomOutPtz.Width - m_ptzEditAndPreview.MaxZoomInPtzSize.Width, 1) * 1.0f);
   // The percentage is (max-out width - current width) / (max-out width - max-in width). With
   // widths 640, 160 and 320 that is 320 / 480 = 0.667, and Math.Max keeps the divisor at least 1.
   // The tooltip shows 640 / 320 = 2.0 as the zoom factor.
   m_zoomRange.ToolTipText = string.Format(System.Globalization.CultureInfo.CurrentCulture, PtzControlResources.PtzToolTip_ZoomRangeButtonFormat, (m_ptzEditAndPreview.MaxZoomOutPtz.Width * 1.0f) / (m_ptzEditAndPreview.CurrentPtzPosition.Width  * 1.0f));
   
   // If the new position does not match with our current position/preset, go and unselect that position...
   if ((m_selectedPtzPresetButton != null) && (m_selectedPtzPresetButton.Preset != null))
   {
    // Moving away from the selected preset deselects it, but only if the preset holds a stored
    // position (width above zero).
    if (e.NewPtzPosition != m_selectedPtzPresetButton.Preset.PtzPosition)
    {
     if (m_selectedPtzPresetButton.Preset.PtzPosition.Width > 0)
     {
      SelectPtzPresetButton(null);
     }
    }
   }
   
   // Make sure we record the repoistion and zoom controls as enabled/disabled...
   UpdateRepositionAndZoomControlsEnabled();
  }
  //*--------The windowless PTZ buttons end up calling these events--------
  void m_ptzButtonAutoRepeatTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
  {
   // Performs one step for the held button. A reposition strip steps in its direction, and the
   // zoom buttons zoom one step. Repeating continues only while the button is still enabled, so it
   // ends once UpdateRepositionAndZoomControlsEnabled turns the button off at a limit.
   bool      shouldAutoRepeatButtonPressAgain = true;
   if ((m_currentPtzAutoRepeatButton == m_repositionLeftButton) ||
       (m_currentPtzAutoRepeatButton == m_repositionUpButton) ||
       (m_currentPtzAutoRepeatButton == m_repositionRightButton) ||
       (m_currentPtzAutoRepeatButton == m_repositionDownButton))
   {
    PtzWindowlessRepositionButton  repositionButton = m_currentPtzAutoRepeatButton as PtzWindowlessRepositionButton;
    m_ptzEditAndPreview.PerformPtzRepositionButtonAction(repositionButton);
    shouldAutoRepeatButtonPressAgain = m_currentPtzAutoRepeatButton.Enabled;
   }
   else if (m_currentPtzAutoRepeatButton == m_zoomOutButton)
   {
    m_ptzEditAndPreview.PerformPtzZoomOutStep();
    shouldAutoRepeatButtonPressAgain = m_zoomOutButton.Enabled;
   }
   else if (m_currentPtzAutoRepeatButton == m_zoomInButton)
   {
    m_ptzEditAndPreview.PerformPtzZoomInStep();
    shouldAutoRepeatButtonPressAgain = m_zoomInButton.Enabled;
   }
  
   // Figure out if we should "speed" up the auto repeat operation...
   if (shouldAutoRepeatButtonPressAgain)
   {
    DateTime  currentTime = DateTime.Now;
    // The time is measured from the press, including the initial double-click delay. For example,
    // a hold starting at t = 0 steps at 100 ms intervals until 1.5 s, then at 50 ms, and after 3 s
    // at 20 ms.
    if ((currentTime - m_dateTimeStartPtzAutoRepeat) > new TimeSpan(0, 0, 0, 3, 0))
    {
     m_ptzButtonAutoRepeatTimer.Interval = _ptzButonAutoRepeat_Fastest;
    }
    else if ((DateTime.Now - m_dateTimeStartPtzAutoRepeat) > new TimeSpan(0, 0, 0, 1, 500))
    {
     m_ptzButtonAutoRepeatTimer.Interval = _ptzButonAutoRepeat_Faster;
    }
    else
    {
     m_ptzButtonAutoRepeatTimer.Interval = _ptzButonAutoRepeat_Normal;
    }
    // The timer is re-armed as a one-shot only after the step finishes, so steps never overlap,
    // even if one runs longer than the interval.
    m_ptzButtonAutoRepeatTimer.AutoReset = false;
    m_ptzButtonAutoRepeatTimer.Start();
   }
  }
  #endregion Private Methods

  #region Dispose
  /// <summary>
  /// Internal events are removed and the hover timer disposed on every call. The components
  /// container, which owns the tooltip and every windowless sub-control, is disposed only when
  /// disposing is true.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
   UnregisterForInternalEvents();
   if (m_mouseHoverTimer != null)
   {
    m_mouseHoverTimer.Dispose();
   }
   if (disposing)
   {
    if (components != null)
    {
     components.Dispose();
    }
   }
   base.Dispose(disposing);
  }
  #endregion

  #region Component Designer generated code  
  /// <summary>
  /// Created in InitializeComponent; it holds PtzToolTip and, after InitializeWindowlessControls,
  /// every windowless sub-control, and Dispose releases them together.
  /// </summary>
  private System.ComponentModel.IContainer components;
  //*--------Required designer variable.
  private System.Windows.Forms.ToolTip       PtzToolTip;
  
  //*--------Required method for Designer support - do not modify the contents of this method with the code editor.
  private void InitializeComponent() {
   this.components = new System.ComponentModel.Container();
   System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PtzControls));
   this.PtzToolTip = new System.Windows.Forms.ToolTip(this.components);
   this.SuspendLayout();
   // 
   // PtzToolTip
   // 
   this.PtzToolTip.StripAmpersands = true;
   // 
   // PtzControls
   // 
   resources.ApplyResources(this, "$this");
   this.ResumeLayout(false);

  }
  #endregion
 }
}
