/*
 * Holds what is known about one router model: manufacturer and model are fixed at construction and
 * read-only, while the preferred library, support flags and help identifier are filled in
 * afterwards through setters.
 */
namespace SyriRen.Evrotec.RemoteServices.UPnP
{
    public class UPnPRouterInfo
    {
        //=============================================================
        #region Types

        public enum UPnPRouterLibrary
        {
            /// <summary>
            /// None is the zero value, so a new instance reports it as the preferred library until
            /// a caller assigns another.
            /// </summary>
            None,
            Intel,
            Microsoft
        }

        #endregion

        //=============================================================
        #region Fields

        private string                  m_manufacturer;
        private string                  m_model;                                  
        private UPnPRouterLibrary       m_preferredLibrary;
        /// <summary>
        /// Both flags start false and the help identifier starts null, because the constructor
        /// never sets them.
        /// </summary>
        private bool                    m_supported;
        private bool                    m_recommended;
        private string                  m_helpId;
        
        #endregion

        //=============================================================
        #region Constructors

        public UPnPRouterInfo(string manufacturer, string model)
        {
            // Arguments are stored as given, with no null or empty check, so Manufacturer and
            // Model can return null.
            m_manufacturer = manufacturer;
            m_model        = model;
        }

        #endregion

        //=============================================================
        #region Properties

        public string Manufacturer
        {
            get
            {
                return m_manufacturer; 
            }
        }

        public string Model
        {
            get
            {
                return m_model; 
            }
        }

        public UPnPRouterLibrary PreferredLibrary
        {
            get
            {
                return m_preferredLibrary; 
            }

            // The setter does no validation, so any value of the enum type is accepted, even one
            // cast from an integer outside the three members.
            set
            {
                m_preferredLibrary = value;
            }
        }

        public bool Supported
        {
            get
            {
                return m_supported; 
            }

            set
            {
                m_supported = value;
            }
        }

        public bool Recommended
        {
            get
            {
                return m_recommended; 
            }

            set
            {
                m_recommended = value;
            }
        }

        public string HelpId
        {
            get
            {
                return m_helpId; 
            }

            set
            {
                m_helpId = value;
            }
        }

        #endregion
    }
}
