/*
 * Keeps one camera's alert settings (alert action, minimum motion time, maximum frequency,
 * checkbox state) with the schedule event that owns them, and records whether any of those values
 * was edited. Every constructor starts with the change flag false. Afterwards, only the four value
 * setters can raise it, and no member clears it. HasSameValues compares just those four values.
 */
using System;

namespace SyriRen.Evrotec.Scheduler
{
    public class PerCameraAlertSettings
    {
        public PerCameraAlertSettings(CCamera camera)
        {
            m_Camera = camera;

            // Defaults are: send a video frame, 1 second of minimum motion, a 3 minute maximum
            // frequency, and the box unchecked; the owning event stays null.
            m_AlertAction = CCamera.AlertActions.SendVideoFrame;
            m_MinMotion = new TimeSpan(0, 0, 1);
            m_MaxFreq = new TimeSpan(0, 3, 0);
            m_bCheckboxChecked = false;
            m_bChanged = false;
        }

        public PerCameraAlertSettings(CCamera camera, CScheduleEvent owningEvent, CCamera.AlertActions action, TimeSpan MinMot, TimeSpan MaxFreq, bool bCheckboxChecked)
        {
            m_Camera = camera;
            m_OwningEvent = owningEvent;

            m_AlertAction = action;
            m_MinMotion = MinMot;
            m_MaxFreq = MaxFreq;
            m_bCheckboxChecked = bCheckboxChecked;
            m_bChanged = false;
        }

        /// <summary>
        /// A copy always starts unchanged, even when pcas has bChanged set.
        /// </summary>
        public PerCameraAlertSettings(PerCameraAlertSettings pcas)
        {
            m_Camera = pcas.Camera;
            m_OwningEvent = pcas.OwningEvent;

            m_AlertAction = pcas.AlertAction;
            m_MinMotion = pcas.MinMotion;
            m_MaxFreq = pcas.MaxFreq;
            m_bCheckboxChecked = pcas.m_bCheckboxChecked;
            m_bChanged = false;
        }

        /// <summary>
        /// The result comes only from ExistingItem, never from this instance, and like the copy
        /// constructor it starts with bChanged false.
        /// </summary>
        public PerCameraAlertSettings Clone(PerCameraAlertSettings ExistingItem)
        {
            PerCameraAlertSettings pcas = new PerCameraAlertSettings(ExistingItem.Camera, ExistingItem.m_OwningEvent, ExistingItem.m_AlertAction, ExistingItem.MinMotion, ExistingItem.MaxFreq, ExistingItem.bCheckboxChecked);
            return pcas;
        }

        /// <summary>
        /// Camera and owning event are not compared, so settings for two different cameras can
        /// match; a null otherPcas throws.
        /// </summary>
        public bool HasSameValues(PerCameraAlertSettings otherPcas)
        {
            if (this.m_AlertAction != otherPcas.m_AlertAction)
                return false;
            if (this.m_MinMotion != otherPcas.m_MinMotion)
                return false;
            if (this.m_MaxFreq != otherPcas.m_MaxFreq)
                return false;
            if (this.bCheckboxChecked != otherPcas.bCheckboxChecked)
                return false;
            return true;
        }

        private CCamera m_Camera;
        public CCamera Camera
        {
            get { return m_Camera; }
        }

        /// <summary>
        /// Reassigning the owning event does not mark the settings as changed.
        /// </summary>
        private CScheduleEvent m_OwningEvent;
        public CScheduleEvent OwningEvent
        {
            get { return m_OwningEvent; }
            set { m_OwningEvent = value; }
        }

        /// <summary>
        /// Once a setter raises this flag it stays true: MinMotion going from 1 s to 2 s sets it,
        /// and going back to 1 s leaves it true.
        /// </summary>
        private bool m_bChanged;
        public bool bChanged
        {
            get { return m_bChanged; }
        }

        private CCamera.AlertActions m_AlertAction;
        public CCamera.AlertActions AlertAction
        {
            get { return m_AlertAction; }
            set
            {
                // Assigning the value already held leaves bChanged untouched; the same holds for
                // the three setters below.
                if (m_AlertAction != value)
                {
                    m_bChanged = true;
                    m_AlertAction = value;
                }
            }
        }

        private TimeSpan m_MinMotion;
        public TimeSpan MinMotion
        {
            get { return m_MinMotion; }
            set
            {
                if (m_MinMotion != value)
                {
                    m_bChanged = true;
                    m_MinMotion = value;
                }
            }
        }
        private TimeSpan m_MaxFreq;
        public TimeSpan MaxFreq
        {
            get { return m_MaxFreq; }
            set
            {
                if (m_MaxFreq != value)
                {
                    m_bChanged = true;
                    m_MaxFreq = value;
                }
            }
        }
        private bool m_bCheckboxChecked;
        public bool bCheckboxChecked
        {
            get { return m_bCheckboxChecked; }
            set
            {
                if (m_bCheckboxChecked != value)
                {
                    m_bChanged = true;
                    m_bCheckboxChecked = value;
                }
            }
        }
    }
}
