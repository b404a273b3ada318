/*
 * Limits for the ICamera settings: name length, min and max pairs with unit labels for the numeric
 * values, and allowed resolutions, frame rates and alert actions as name/value pairs.
 */
using System.Collections.Generic;
using Syriren.Core.Types;

namespace Syriren.Core.Interfaces
{
    public interface ICameraConstraints
    {
        int MaxNameLength { get; set; }
        int MotionSensitivityMin { get; set; }
        int MotionSensitivityMax { get; set; }
        int MinAlertMotionMin { get; set; }
        int MinAlertMotionMax { get; set; }
        string MinAlertMotionUnits { get; set; }
        int MaxAlertFrequencyMin { get; set; }
        int MaxAlertFrequencyMax { get; set; }
        string MaxAlertFrequencyUnits { get; set; }
        /// <summary>
        /// The three collections have getters only, so callers fill them in place rather than
        /// replace them.
        /// </summary>
        AllowedResolutionCollection AllowedResolutions { get; }
        List<KeyValuePair<string, string>> AllowedFrameRates { get; }
        List<KeyValuePair<string, string>> AlertActions { get; }
    }
}
