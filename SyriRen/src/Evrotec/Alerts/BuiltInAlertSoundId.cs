/*
 * Lists the alert sounds built into the program. Each member carries two attributes: a
 * ResourceStreamName giving the full name of an embedded .wav resource, and a Description with a
 * key and a default text for showing the sound by name. The two attributes appear in either order
 * from member to member, and C# gives their order no meaning.
 */
using Syriren.Core.Attributes;

namespace SyriRen.Evrotec.Alerts
{
    /// <summary>
    /// Members take implicit values from 0 in declaration order, so MotionDetected is 0 and
    /// HorseWhinny is 17, and reordering changes these numbers.
    /// </summary>
    public enum BuiltInAlertSoundId
    {
        /// <summary>
        /// Each stream name must match the embedded resource's manifest name exactly. .NET builds
        /// that name from the default namespace, the folder path and the file name, so renaming or
        /// moving a .wav means editing this string.
        /// </summary>
        [ResourceStreamName("SyriRen.Evrotec.Sounds.cameraclick01.wav")]
        [Description("BuiltInAlertSoundId_MotionDetected_Description", "Camera Click")]
        MotionDetected,

        [Description("BuiltInAlertSoundId_MotionDetected2_Description", "Polaroid Click")]
        [ResourceStreamName("SyriRen.Evrotec.Sounds.polaroid_camera_click01.wav")]
        MotionDetected2,

        [Description("BuiltInAlertSoundId_CameraFound_Description", "Camera Found")]
        [ResourceStreamName("SyriRen.Evrotec.Sounds.happyalert.wav")]
        CameraFound,

        [ResourceStreamName("SyriRen.Evrotec.Sounds.plingplong01.wav")]
        [Description("BuiltInAlertSoundId_CameraNotDetected_Description", "Camera Not Detected")]
        CameraNotDetected,

        [ResourceStreamName("SyriRen.Evrotec.Sounds.nicechime.wav")]
        [Description("BuiltInAlertSoundId_Reconnect_Description", "Reconnect")]
        Reconnect,

        [Description("BuiltInAlertSoundId_Alert_Description", "Alert")]
        [ResourceStreamName("SyriRen.Evrotec.Sounds.alert10.wav")]
        Alert,

        [ResourceStreamName("SyriRen.Evrotec.Sounds.car_alarm02.wav")]
        [Description("BuiltInAlertSoundId_ArmCarAlarm_Description", "Arm Car Alarm")]
        ArmCarAlarm,

        [Description("BuiltInAlertSoundId_HomeAlarm_Description", "Home Alarm")]
        [ResourceStreamName("SyriRen.Evrotec.Sounds.home_alarm.wav")]
        HomeAlarm,

        [ResourceStreamName("SyriRen.Evrotec.Sounds.scifialarm.wav")]
        [Description("BuiltInAlertSoundId_SciFiAlarm_Description", "Sci-fi Alarm")]
        SciFiAlarm,

        [Description("BuiltInAlertSoundId_RemoteConnection_Description", "Remote Connection")]
        [ResourceStreamName("SyriRen.Evrotec.Sounds.nice_nav_09.wav")]
        RemoteConnection,

        [ResourceStreamName("SyriRen.Evrotec.Sounds.nice_nav_10.wav")]
        [Description("BuiltInAlertSoundId_RemoteDisconnection_Description", "Remote Disconnection")]
        RemoteDisconnection,

        [Description("BuiltInAlertSoundId_Problem_Description", "Problem")]
        [ResourceStreamName("SyriRen.Evrotec.Sounds.yourturn02.wav")]
        Problem,

        [Description("BuiltInAlertSoundId_CashRegister_Description", "Cash Register")]
        [ResourceStreamName("SyriRen.Evrotec.Sounds.cash_register_open_02.wav")]
        CashRegister,

        /// <summary>
        /// SchedulerEventBegin and SchedulerEventEnd share their names with AlertType members, but
        /// they have different numbers: 13 and 14 here against 11 and 12 in AlertType. An integer
        /// cast between the two enums therefore gives the wrong member.
        /// </summary>
        [ResourceStreamName("SyriRen.Evrotec.Sounds.scifielectronic41.wav")]
        [Description("BuiltInAlertSoundId_SchedulerEventBegin_Description", "Schedule Event Begin")]
        SchedulerEventBegin,

        [Description("BuiltInAlertSoundId_SchedulerEventEnd_Description", "Schedule Event End")]
        [ResourceStreamName("SyriRen.Evrotec.Sounds.scifielectronic43.wav")]
        SchedulerEventEnd,

        [Description("BuiltInAlertSoundId_LargeGuardDog_Description", "Large Guard Dog")]
        [ResourceStreamName("SyriRen.Evrotec.Sounds.bigdouble.wav")]
        LargeGuardDog,

        [Description("BuiltInAlertSoundId_SmallGuardDog_Description", "Small Guard Dog")]
        [ResourceStreamName("SyriRen.Evrotec.Sounds.mini_guard_dog02.wav")]
        SmallGuardDog,

        [ResourceStreamName("SyriRen.Evrotec.Sounds.horse_whinny01.wav")]
        [Description("BuiltInAlertSoundId_HorseWhinny_Description", "Horse Whinny")]
        HorseWhinny,
    }
}
