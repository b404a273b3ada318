namespace SyriRen.Evrotec {
public class MyBitmaps {
    private static System.Resources.ResourceManager _resMgr;
    private static System.Globalization.CultureInfo _resCulture;
    internal MyBitmaps() {
    }
    /// <summary>
    /// Returns the cached ResourceManager instance used by this class.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public static System.Resources.ResourceManager ResourceManager {
        get {
            if ((_resMgr == null)) {
                System.Resources.ResourceManager temp = new System.Resources.ResourceManager("SyriRen.Evrotec.MyBitmaps", typeof(MyBitmaps).Assembly);
                _resMgr = temp;
            }
            return _resMgr;
        }
    }
    /// <summary>
    /// Overrides the current thread's CurrentUICulture property for all
    /// resource lookups using this strongly typed resource class.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public static System.Globalization.CultureInfo Culture {
        get {
            return _resCulture;
        }
        set {
            _resCulture = value;
        }
    }

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Ball_CamAdjSlider_Blue {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.SetupScreens.Ball_CamAdjSlider_Blue.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap MainSkin_Evrotec {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.MainSkin.MainSkin (Evrotec 1024x767).png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Ball_MotDetSlider_Gray {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.SetupScreens.Ball_MotDetSlider_Gray.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Ball_MotDetSlider_Green {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.SetupScreens.Ball_MotDetSlider_Green.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Button_Calendar_Active {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.Calendar.Button_Calendar_Active.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Button_Calendar_HiLite {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.Calendar.Button_Calendar_HiLite.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Button_Camera_Selected {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.SetupScreens.Button_Camera_Selected.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Button_Camera_NotSelected {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.SetupScreens.Button_Camera_NotSelected.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Button_Camera_NotAvailable {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.SetupScreens.Button_Camera_NotAvailable.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Button_Close_Down {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.SmallButtons.Button_Close_Down.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Button_Close_Normal {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.SmallButtons.Button_Close_Normal.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Button_Collapse_Down {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.SmallButtons.Button_Collapse_Down.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Button_Collapse_Normal {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.SmallButtons.Button_Collapse_Normal.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Button_FullScreen_Down {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.SmallButtons.Button_FullScreen_Down.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Button_FullScreen_Normal {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.SmallButtons.Button_FullScreen_Normal.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Button_Info_Down {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.SmallButtons.Button_Info_Down.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Button_Info_Normal {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.SmallButtons.Button_Info_Normal.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Button_LayoutSelect_1_Active {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.LayoutSelect.Button_LayoutSelect_1_Active.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Button_LayoutSelect_1_Inactive {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.LayoutSelect.Button_LayoutSelect_1_Inactive.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Button_LayoutSelect_4_Active {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.LayoutSelect.Button_LayoutSelect_4_Active.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Button_LayoutSelect_4_Inactive {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.LayoutSelect.Button_LayoutSelect_4_Inactive.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Button_LayoutSelect_6_Active {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.LayoutSelect.Button_LayoutSelect_6_Active.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Button_LayoutSelect_6_Down {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.LayoutSelect.Button_LayoutSelect_6_Down.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Button_LayoutSelect_6_Inactive {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.LayoutSelect.Button_LayoutSelect_6_Inactive.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap CamDetected_EmailEnabled_1 {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.CamButtons_Live.CamDetected_EmailEnabled_1.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap CamDetected_EmailEnabled_2 {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.CamButtons_Live.CamDetected_EmailEnabled_2.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap CamDetected_EmailEnabled_3 {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.CamButtons_Live.CamDetected_EmailEnabled_3.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap CamDetected_EmailEnabled_4 {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.CamButtons_Live.CamDetected_EmailEnabled_4.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap CamDetected_EmailEnabled_5 {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.CamButtons_Live.CamDetected_EmailEnabled_5.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap CamDetected_EmailEnabled_6 {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.CamButtons_Live.CamDetected_EmailEnabled_6.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap CamDetected_EmailDisabled_1 {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.CamButtons_Live.CamDetected_EmailDisabled_1.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap CamDetected_EmailDisabled_2 {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.CamButtons_Live.CamDetected_EmailDisabled_2.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap CamDetected_EmailDisabled_3 {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.CamButtons_Live.CamDetected_EmailDisabled_3.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap CamDetected_EmailDisabled_4 {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.CamButtons_Live.CamDetected_EmailDisabled_4.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap CamDetected_EmailDisabled_5 {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.CamButtons_Live.CamDetected_EmailDisabled_5.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap CamDetected_EmailDisabled_6 {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.CamButtons_Live.CamDetected_EmailDisabled_6.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap CamEnabled_On_Active {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.CamButtons_Live.CamEnabled_On_Active.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap CamEnabled_On_Inactive {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.CamButtons_Live.CamEnabled_On_Inactive.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap CamEnabled_Off {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.CamButtons_Live.CamEnabled_Off.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap CamEnabled_None {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.CamButtons_Live.CamEnabled_None.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap CamNotDetected_1 {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.CamButtons_Live.CamNotDetected_1.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap CamNotDetected_2 {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.CamButtons_Live.CamNotDetected_2.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap CamNotDetected_3 {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.CamButtons_Live.CamNotDetected_3.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap CamNotDetected_4 {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.CamButtons_Live.CamNotDetected_4.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap CamNotDetected_5 {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.CamButtons_Live.CamNotDetected_5.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap CamNotDetected_6 {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.CamButtons_Live.CamNotDetected_6.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap ClockFace {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.AnalogClock.ClockFace.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap GreenLedOff {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.SearchControl.GreenLedOff.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap GreenLedOn {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.SearchControl.GreenLedOn.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Jog_Background {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.Jog.Jog_Background.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Jog_FrameLeft {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.Jog.Jog_FrameLeft.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Jog_FrameLeft_Down {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.Jog.Jog_FrameLeft_Down.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Jog_FrameRight {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.Jog.Jog_FrameRight.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Jog_FrameRight_Down {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.Jog.Jog_FrameRight_Down.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Jog_NextSeg {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.Jog.Jog_NextSeg.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Jog_NextSeg_Down {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.Jog.Jog_NextSeg_Down.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Jog_Pause {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.Jog.Jog_Pause.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Jog_Pause_Down {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.Jog.Jog_Pause_Down.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Jog_Play {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.Jog.Jog_Play.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Jog_Play_Down {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.Jog.Jog_Play_Down.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Jog_Play_Fwd {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.Jog.Jog_Play_Fwd.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Jog_Play_Fwd_Down {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.Jog.Jog_Play_Fwd_Down.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Jog_Play_Rev {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.Jog.Jog_Play_Rev.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Jog_Play_Rev_Down {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.Jog.Jog_Play_Rev_Down.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Jog_PrevSeg {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.Jog.Jog_PrevSeg.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Jog_PrevSeg_Down {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.Jog.Jog_PrevSeg_Down.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Jog_Right_Pause {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.Jog.Jog_Right_Pause.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Jog_Right_Pause_Down {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.Jog.Jog_Right_Pause_Down.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Jog_Right_Play {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.Jog.Jog_Right_Play.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Jog_Right_Play_Down {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.Jog.Jog_Right_Play_Down.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Jog_ShuttleWheel {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.Jog.Jog_ShuttleWheel_Arrows.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap LED_Green_Off {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.CamButtons_Live.LED_Green_Off.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap LED_Green_On {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.CamButtons_Live.LED_Green_On.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap LED_Red_Off {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.CamButtons_Live.LED_Red_Off.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap LED_Red_On {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.CamButtons_Live.LED_Red_On.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Left_Setup_On {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins._3Buttons_1_5.Left_Setup_On.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Left_Setup_MouseOver {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins._3Buttons_1_5.Left_Setup_MouseOver.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Left_Setup_MouseDown {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins._3Buttons_1_5.Left_Setup_MouseDown.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Middle_GotoLiveView_MouseOver {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins._3Buttons_1_5.Middle_GotoLiveView_MouseOver.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Middle_GotoLiveView_MouseDown {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins._3Buttons_1_5.Middle_GotoLiveView_MouseDown.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Middle_GotoLiveView_On {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins._3Buttons_1_5.Middle_GotoLiveView_On.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Middle_GotoPlayback_MouseOver {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins._3Buttons_1_5.Middle_GotoPlayback_MouseOver.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Middle_GotoPlayback_MouseDown {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins._3Buttons_1_5.Middle_GotoPlayback_MouseDown.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Middle_GotoPlayback_On {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins._3Buttons_1_5.Middle_GotoPlayback_On.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Right_SyriRen_On {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins._3Buttons_1_5.Right_SyriRen_On.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Right_SyriRen_MouseOver {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins._3Buttons_1_5.Right_SyriRen_MouseOver.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Right_SyriRen_MouseDown {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins._3Buttons_1_5.Right_SyriRen_MouseDown.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap SysTrayIcons {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Icons.SysTrayIcons.SysTrayIcons_Strip_16.bmp");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Icon CommandCenterIcon {
		get {
			return ResourceLoader.Current.TryLoadLocalizedIconResource("SyriRen.Evrotec.Icons.CommandCenterIcon.ico");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap AlertsMode_Armed_16 {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.AlertsMode_Armed_16.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap AlertsMode_Armed_32 {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.AlertsMode_Armed_32.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap AlertsMode_Disarmed_16 {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.AlertsMode_Disarmed_16.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap AlertsMode_Disarmed_32 {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.AlertsMode_Disarmed_32.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Alerts_UseSchedule_16 {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.AlertsMode_UseSchedule_16.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Alerts_UseSchedule_32 {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.AlertsMode_UseSchedule_32.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Bkgd_TabPage_Main {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.SetupScreens.Bkgd_TabPage_Main.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Bkgd_TabPage_Plain {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.SetupScreens.Bkgd_TabPage_Plain.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Bkgd_TabPage_Plain_Wide {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.SetupScreens.Bkgd_TabPage_Plain_Wide.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Panel_DigitalClock_Tall {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.ClockPanel.Panel_DigitalClock_Tall.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Panel_DigitalClock_Tall_Clock {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.ClockPanel.Panel_DigitalClock_Tall_Clock.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Panel_DigitalClock_Tall_Clock_Daylight {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.ClockPanel.Panel_DigitalClock_Tall_Clock_Daylight.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Panel_Info {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.ClockPanel.Panel_Info.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap SearchScaleIndicator {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.SearchControl.SearchScaleIndicator.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap TimeLineDataPanel {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.TimeLine.TimeLineDataPanel.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Tab_Selected {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.SetupScreens.Tab_Selected.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap Tab_NotSelected {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.SetupScreens.Tab_NotSelected.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap VideoPanel_1 {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.VideoPanels.VideoPanel_1.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap VideoPanel_4 {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.VideoPanels.VideoPanel_4.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap VideoPanel_6_Large {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.VideoPanels.VideoPanel_6_Large.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap VideoPanel_6_Small {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.VideoPanels.VideoPanel_6_Small.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap ProdTestBottomCoverup {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.MainSkin.ProdTestBottomCoverup.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap TipOfTheDayLeftGraphic {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Skins.TipOfTheDay.LightBulbPanel.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap CameraIcon_Disabled {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Icons.CameraIcon_Disabled_32.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap CameraIcon_NotDiscovered {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Icons.CameraIcon_NotDiscovered_32.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource
	/// </summary>
	public static System.Drawing.Bitmap CameraIcon_Discovered {
		get {
			return ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Icons.CameraIcon_Discovered_32.png");
		}
	}

	/// <summary>
	/// Looks up a localized resource of type System.Drawing.Image.
	/// </summary>
	public static System.Drawing.Image PlatinumImage {
		get {
			return ResourceLoader.Current.TryLoadLocalizedImageResource("SyriRen.Evrotec.Images.Platinum.png");
		}
	}
}
}
