/*
 * Camera settings on top of the registration data of IRegisterCamera: orientation, stream format,
 * LEDs, motion detection and alerts. The bool? settings can also be null, unlike the plain bool
 * ones.
 */
namespace Syriren.Core.Interfaces
{
    public interface ICamera : IRegisterCamera
    {
        bool Mirror { get; set; }
        bool Invert { get; set; }
        string Resolution { get; set; }
        int FrameRate { get; set; }
        int BitRate { get; set; }
        bool? EnableStatusLed { get; set; }
        bool? EnableMotionLed { get; set; }
        bool? EnableBacklight { get; set; }
        bool EnableMotionDetection { get; set; }
        /// <summary>
        /// MotionSensitivity, MinAlertMotion and MaxAlertFrequency have matching Min and Max bounds
        /// in ICameraConstraints.
        /// </summary>
        int MotionSensitivity { get; set; }
        bool? AlertsEnabled { get; set; }
        int MinAlertMotion { get; set; }
        int MaxAlertFrequency { get; set; }
        string AlertAction { get; set; }
    }
}
