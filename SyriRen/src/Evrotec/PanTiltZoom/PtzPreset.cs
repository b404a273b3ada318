using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SyriRen.Evrotec.PanTiltZoom
{
    /// <summary>
    /// A named, stored PTZ position.
    /// </summary>
    public class PtzPreset
    {
        private string m_name;
        private Rectangle m_ptzPosition;

        public PtzPreset(string name, Rectangle ptzPosition)
        {
            m_name       = name;
            m_ptzPosition = ptzPosition;
        }

        /// <summary>
        /// Gets or sets the preset name.
        /// </summary>
        public string Name
        {
            get { return (m_name); }
            set { m_name = value; }
        }

        /// <summary>
        /// Gets or sets the preset PTZ position.
        /// </summary>
        public Rectangle PtzPosition
        {
            get { return (m_ptzPosition); }
            set { m_ptzPosition = value; }
        }
    }

}
