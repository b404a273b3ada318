/*
 * Builds one static table that maps each NotificationWindowBackgroundType to its background. The
 * static constructor creates the dictionary, then fills it once from embedded image resource
 * names. After that, every caller reads the same shared table through Backgrounds. If any step
 * throws during type initialization, the class cannot be used from then on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace SyriRen.Evrotec.Alerts
{
	public class NotificationWindowBackgrounds
	{
		#region member Methods

		#region static Methods

		/// <summary>
		/// Builds eleven backgrounds and adds each under its own Type. Only the three
		/// motion-detected backgrounds change the defaults, with a text offset of width 36 and
		/// height 0 and UsesThumbnailImage set to true. All the others keep an offset of (0, 0) and
		/// no thumbnail.
		/// </summary>
		static void InititalizeBackgrounds()
		{

            NotificationWindowBackground iMotionBackground = 
                new NotificationWindowBackground(NotificationWindowBackgroundType.IndoorMotionDetected, "SyriRen.Evrotec.Images.Notifications.IndoorMotionDetectedNotification.png");
            iMotionBackground.TextOffset = new Size(36, 0);
            iMotionBackground.UsesThumbnailImage = true;

			NotificationWindowBackground oMotionBackground = 
                new NotificationWindowBackground(NotificationWindowBackgroundType.OutdoorMotionDetected, "SyriRen.Evrotec.Images.Notifications.OutdoorMotionDetectedNotification.png");
            oMotionBackground.TextOffset = new Size(36, 0);
            oMotionBackground.UsesThumbnailImage = true;

            NotificationWindowBackground sMotionBackground = 
                new NotificationWindowBackground(NotificationWindowBackgroundType.SpyMotionDetected, "SyriRen.Evrotec.Images.Notifications.SpyMotionDetectedNotification.png");
            sMotionBackground.TextOffset = new Size(36, 0);
            sMotionBackground.UsesThumbnailImage = true;

			NotificationWindowBackground iBackground = 
                new NotificationWindowBackground(NotificationWindowBackgroundType.Indoor, "SyriRen.Evrotec.Images.Notifications.IndoorNotification.png");
			NotificationWindowBackground oBackground = 
                new NotificationWindowBackground(NotificationWindowBackgroundType.Outdoor, "SyriRen.Evrotec.Images.Notifications.OutdoorNotification.png");
			NotificationWindowBackground sBackground = 
                new NotificationWindowBackground(NotificationWindowBackgroundType.Spy, "SyriRen.Evrotec.Images.Notifications.SpyNotification.png");
            NotificationWindowBackground gBackground = 
                new NotificationWindowBackground(NotificationWindowBackgroundType.EvrotecGeneral, "SyriRen.Evrotec.Images.Notifications.EvrotecNotification.png");
            NotificationWindowBackground pBackground = 
                new NotificationWindowBackground(NotificationWindowBackgroundType.EvrotecProblem, "SyriRen.Evrotec.Images.Notifications.EvrotecProblemNotification.png");

            NotificationWindowBackground probBackground =
                new NotificationWindowBackground(NotificationWindowBackgroundType.Problem, "SyriRen.Evrotec.Images.Notifications.ProblemNotification.png");

            NotificationWindowBackground emailBackground =
                new NotificationWindowBackground(NotificationWindowBackgroundType.EmailNotification, "SyriRen.Evrotec.Images.Notifications.EmailNotification.png");

            NotificationWindowBackground scheduleBackground =
                new NotificationWindowBackground(NotificationWindowBackgroundType.ScheduleItemNotification, "SyriRen.Evrotec.Images.Notifications.ScheduleItemNotification.png");
            
            // Dictionary.Add throws ArgumentException on a duplicate key, so a second background
            // for the same type would stop the static constructor. Each type appears here only
            // once.
            m_backgrounds.Add(iMotionBackground.Type, iMotionBackground);
            m_backgrounds.Add(oMotionBackground.Type, oMotionBackground);
			m_backgrounds.Add(sMotionBackground.Type, sMotionBackground);
            m_backgrounds.Add(iBackground.Type, iBackground);
			m_backgrounds.Add(oBackground.Type, oBackground);
			m_backgrounds.Add(sBackground.Type, sBackground);
            m_backgrounds.Add(gBackground.Type, gBackground);
            m_backgrounds.Add(pBackground.Type, pBackground);
            m_backgrounds.Add(probBackground.Type, probBackground);
            m_backgrounds.Add(emailBackground.Type, emailBackground);
            m_backgrounds.Add(scheduleBackground.Type, scheduleBackground);
		}

		#endregion static Methods

		#endregion member Methods

		#region Member Fields

		/// <summary>
		/// Stays null until the static constructor runs, and then holds exactly one entry for each
		/// type added in InititalizeBackgrounds.
		/// </summary>
		static Dictionary<NotificationWindowBackgroundType, NotificationWindowBackground> m_backgrounds;

		#endregion Member Fields

		#region Construction and Finalization

		static NotificationWindowBackgrounds()
		{
            // The dictionary has to exist before InititalizeBackgrounds runs, because that method
            // adds to it straight away. Swapping these two lines would throw
            // NullReferenceException during type initialization.
            m_backgrounds = new Dictionary<NotificationWindowBackgroundType, NotificationWindowBackground>();
            InititalizeBackgrounds();
		}

		#endregion Construction and Finalization

		#region Properties

		/// <summary>
		/// Returns the live dictionary, so a caller that changes it changes it for everyone.
		/// Reading a type with no entry through the indexer throws KeyNotFoundException.
		/// </summary>
		public static Dictionary<NotificationWindowBackgroundType, NotificationWindowBackground> Backgrounds
		{
			get { return m_backgrounds; }
		}

		#endregion Properties
	}
}
