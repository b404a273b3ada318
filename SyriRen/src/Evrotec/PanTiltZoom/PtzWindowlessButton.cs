using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SyriRen.Evrotec.PanTiltZoom
{
    /// <summary>
    /// Base class for windowless image buttons.
    /// </summary>
    public class PtzWindowlessButton : PtzWindowlessControl
    {
       /// <summary>
       ///   Holds the current value <see cref="Text"/>
       /// </summary>
       private string m_text;
      #region - Buttons Style Support Features -
       /// <summary>
       ///   Holds the outline of the button.
       /// </summary>
       private GraphicsPath m_outline;
       /// <summary>
       ///   Holds the image used when the control is disabled.
       /// </summary>
       private Bitmap m_imageDisabled; 
       /// <summary>
       ///   Holds the image used when the control is in a hot state e.g. mouse hover.
       /// </summary>
       private Bitmap m_imageHot;
       /// <summary>
       ///   Holds the normal image of the control.
       /// </summary>
       private Bitmap m_imageNormal;
       /// <summary>
       ///   Holds the image used when the control is pressed.
       /// </summary>
       private Bitmap m_imagePressed;
       /// <summary>
       ///   Holds the <see cref="ContentAlignment"/> position of the image on the control.
       /// </summary>
       private ContentAlignment m_imageAlign = ContentAlignment.TopLeft;
      #endregion - Buttons Style Support Features -

       /// <summary>
       ///   Initializes a new instance of the <see cref="PtzWindowlessButton"/> class.
       /// </summary>
       public PtzWindowlessButton(PtzControls owner) : base(owner)
        {}

       
        
       #region - Overridden Members from PtzWindowlessControl -

       /// <summary>
       /// Gets or sets the <c>Text</c> associated with the control.
       /// </summary>
       public string Text
        {
        [System.Diagnostics.DebuggerStepThrough()]
        get {return m_text;}
        [System.Diagnostics.DebuggerStepThrough()]
        set {m_text = value;}
        }
       
       /// <summary>
       /// Specifies a value indicating whether the specified point is 
       /// contained within the button.
       /// </summary>
       /// <param name="pt">The point to inspect.</param>
       /// <returns>
       /// Returns true if the given point lies within the button; 
       /// returns false otherwise.
       /// </returns>
       public override Boolean Contains(Point pt)
        {
        if (m_outline != null)
         return m_outline.IsVisible(pt);
        else
         return base.Contains(pt);
 
        }

       /// <summary>
       /// Specifies a value indicating whether the specified point is 
       /// contained within the button.
       /// </summary>
       /// <param name="pt">The point to inspect.</param>
       /// <param name="g">
       /// The graphics context on which the button is being drawn.
       /// </param>
       /// <returns>
       /// Returns true if the given point lies within the button; 
       /// returns false otherwise.
       /// </returns>
       /// <remarks>
       /// The control may want to manipulate the graphics context on 
       /// which the button is being drawn to calculate shapes or regions
       /// that are more complex. 
       /// </remarks>
       public override Boolean Contains(Point pt, Graphics g)
        {
        if (m_outline != null)
         return m_outline.IsVisible(pt, g);
        else
         return base.Contains(pt);
        }

       /// <summary>
       ///   Paints a virtual control.
       /// </summary>
       /// <param name="graphics">The windows graphics context for drawing the virtual control.</param>
       public override void Paint(Graphics graphics)
        {
        DrawCurrentImage(graphics);
        }
       #endregion

       #region - Members added by PtzWindowlessButton -

       /// <summary>
       /// Gets or sets the path of the button's outline.
       /// </summary>
       /// <remarks>
       /// When set, it is used to determine whether a point lies within the button.
       /// </remarks>
       public GraphicsPath Outline
        {
        [System.Diagnostics.DebuggerStepThrough()]
        get {return m_outline;}
        [System.Diagnostics.DebuggerStepThrough()]
        set {m_outline = value;}
        }

       /// <summary>
       /// Gets or sets the image displayed when the button is disabled.
       /// </summary>
       /// <remarks>
       /// Can be used to paint the button when it is disabled. Implementing class must
       /// manage behavior and paint accordingly from this value.
       /// </remarks>
       public Bitmap ImageDisabled
        {
        [System.Diagnostics.DebuggerStepThrough()]
        get {return m_imageDisabled;}
        [System.Diagnostics.DebuggerStepThrough()]
        set {m_imageDisabled = value;}
        }

 
    /// <summary>
    /// Gets or sets the image displayed when the button is in the hot state, e.g. mouse hover.
    /// </summary>
    /// <remarks>
    /// Can be used to paint the button when it is in the hot state, e.g. mouse hover. Implementing class must
    /// manage behavior and paint accordingly from this value.
    /// </remarks>
    public Bitmap ImageHot
        {
        [System.Diagnostics.DebuggerStepThrough()]
        get {return m_imageHot;}
        [System.Diagnostics.DebuggerStepThrough()]
        set {m_imageHot = value;}
        }
    
    /// <summary>
    /// Gets or sets the image displayed when the button is in the normal state.
    /// </summary>
    /// <remarks>
    /// Can be used to paint the button when it is in the normal state, e.g. enabled/visible. Implementing class must
    /// manage behavior and paint accordingly from this value.
    /// </remarks>
    public Bitmap ImageNormal
        {
        [System.Diagnostics.DebuggerStepThrough()]
        get {return m_imageNormal;}
        [System.Diagnostics.DebuggerStepThrough()]
        set {m_imageNormal = value;}
        }


    /// <summary>
    /// Gets or sets the image displayed when the button is in the pressed state, e.g. left-mouse down.
    /// </summary>
    /// <remarks>
    /// Can be used to paint the button when it is in the pressed state, e.g. Mouse Left button down. 
    /// Implementing class must manage behavior and paint accordingly from this value.
    /// </remarks>
    public Bitmap ImagePressed
        {
        [System.Diagnostics.DebuggerStepThrough()]
        get {return m_imagePressed;}
        [System.Diagnostics.DebuggerStepThrough()]
        set {m_imagePressed = value;}
        }



        /// <summary>
        /// Gets or sets the alignment of the image on the button.
        /// </summary>
        /// <value>
        /// A <see cref="System.Drawing.ContentAlignment"/> value. 
        /// The default is <see cref="ContentAlignment.TopLeft">TopLeft</see>.
        /// </value>
     public ContentAlignment ImageAlign
        {
        [System.Diagnostics.DebuggerStepThrough()]
        get {return m_imageAlign;}
        [System.Diagnostics.DebuggerStepThrough()]
        set {m_imageAlign = value;}
        }
      #endregion

      #region - Support Methods -

       /// <summary>
        ///   Paints the button, based on the 
        ///   current images depending on the 
        ///   state of the button
        /// </summary>
        /// <param name="graphics">The Graphics context.</param>
        protected virtual void DrawCurrentImage(Graphics graphics)
        {
        if (Visible == false)
          return;

         //  if disabled just draw the current image
        if (Enabled == false)
          {
          if (m_imageDisabled != null)
            {
            DrawImageUnscaled(graphics, m_imageDisabled);
            return;
            }
          else if (m_imageNormal != null)
            {
            DrawImageUnscaled(graphics, m_imageNormal);
            return;
            }
          }
        else if (IsMouseDown == true)
          {
          if (m_imagePressed != null)
            {
            DrawImageUnscaled(graphics, m_imagePressed);
            return;
            }
          else if (m_imageHot != null)
            {
            DrawImageUnscaled(graphics, m_imageHot);
            return;
            }
          else if (m_imageNormal != null)
            {
            DrawImageUnscaled(graphics, m_imageNormal);
            return;
            }
          }
        else if (IsMouseOver == true)
          {
          if (m_imageHot != null)
            {
            DrawImageUnscaled(graphics, m_imageHot);
            return;
            }
          else if (m_imageNormal != null)
            {
            DrawImageUnscaled(graphics, m_imageNormal);
            return;
            }
          }
        else if (m_imageNormal != null)
          {
          DrawImageUnscaled(graphics, m_imageNormal);
          return;
          }
          
        }

    /// <summary>
    /// Draws the image, based on the aligment of the image.
    /// </summary>
    /// <param name="graphics">The graphic context of the control</param>
    /// <param name="image">The image to draw</param>
    protected virtual void DrawImageUnscaled(Graphics graphics, Image image)
        {
        if ((graphics != null) && (image != null))
          {
          graphics.DrawImageUnscaled(image, GetDrawImageLocation(image));
          }
        }
          

/// <summary>
/// Gets the draw image location, based on the aligment of the image.
/// </summary>
/// <param name="image">Image used</param>
/// <returns></returns>
    protected virtual Point GetDrawImageLocation(Image image)
        {
        switch (m_imageAlign)
          {
          case ContentAlignment.BottomCenter:
              {
              return (new Point(Left + (Width - image.Width)/2, Top + (Height - image.Height)));
              }
          case ContentAlignment.BottomLeft:
              {
              return (new Point(Left, Top + (Height - image.Height)));
              }
          case ContentAlignment.BottomRight:
              {
              return (new Point(Left + (Width - image.Width), Top + (Height - image.Height)));
              }
          case ContentAlignment.MiddleCenter:
              {
              return (new Point(Left + (Width - image.Width)/2, Top + (Height - image.Height)/2));
              }
          case ContentAlignment.MiddleLeft:
              {
              return (new Point(Left, Top + (Height - image.Height)/2));
              }
          case ContentAlignment.MiddleRight:
              {
              return (new Point(Left + (Width - image.Width), Top + (Height - image.Height)/2));
              }
          case ContentAlignment.TopCenter:
              {
              return (new Point(Left + (Width - image.Width)/2, Top));
              }
          case ContentAlignment.TopLeft:
              {
              return Location;
              }
          case ContentAlignment.TopRight:
              {
              return (new Point(Left + (Width - image.Width), Top));
              }
          default:
              {
              return Location;
              }
          }

        }


        #endregion 
    }


/// <summary>
///   This control creates a customizable check button
/// </summary>
/// <remarks>
/// In addition to the images of <see cref="PtzWindowlessButton"/>, the checked state can be
/// displayed with a checked image and a checked hot image.
/// </remarks>
public class PtzWindowlessCheckButton : PtzWindowlessButton
        {
 
       /// <summary>
       ///   Used to encapsulate the check state bit.
       /// </summary>
        const PtzWindowlessControl.StateFlags _checkedFlag = PtzWindowlessControl.StateFlags.b4;

      #region - Buttons Style Support Features -

       /// <summary>
       ///   Holds the image used for the control checked state
       /// </summary>
       private Bitmap m_imageChecked;
       /// <summary>
       ///   Holds the image used for the control checked and hot state
       /// </summary>
       private Bitmap m_imageCheckedHot;
      #endregion - Buttons Style Support Features -

        public PtzWindowlessCheckButton(PtzControls owner) : base(owner)
            {}


       #region - Members added by PtzWindowlessCheckButton -

       
       /// <summary>
        ///   Gets or sets a value indicating if the checkbutton is currently in the checked state.
        /// </summary>
        public bool Checked
        {
            get { return (AreStateBitsSet(_checkedFlag));}
            set
            {
            if (value != Checked)
              {
              if (value == true)
                SetStateBits(_checkedFlag);
              else
                ClearStateBits(_checkedFlag);
              OnCheckedChanged(value);
              Invalidate();
              }
            }
        }
        
       /// <summary>
       /// Gets or sets the image displayed when the button checked.
       /// </summary>
       /// <remarks>
       /// Can be used to paint the button when it is in the checked state. Implementing class must
       /// manage behavior and paint accordingly from this value.
       /// </remarks>
       public Bitmap ImageChecked
        {
        [System.Diagnostics.DebuggerStepThrough()]
        get {return m_imageChecked;}
        [System.Diagnostics.DebuggerStepThrough()]
        set {m_imageChecked = value;}
        }
    
    /// <summary>
    /// Gets or sets the image displayed when the button checked and is in the hot state, e.g. mouse hover.
    /// </summary>
    /// <remarks>
    /// Can be used to paint the button when it is checked in the hot state, e.g. mouse hover. Implementing class must
    /// manage behavior and paint accordingly from this value.
    /// </remarks>
    public Bitmap ImageCheckedHot
        {
        [System.Diagnostics.DebuggerStepThrough()]
        get {return m_imageCheckedHot;}
        [System.Diagnostics.DebuggerStepThrough()]
        set {m_imageCheckedHot = value;}
        }
    


       #endregion

       #region - Support Methods -
        /// <summary>
        ///   Paints the button, based on the 
        ///   current images depending on the 
        ///   state of the button
        /// </summary>
        /// <param name="graphics">The Graphics context.</param>
        protected override void DrawCurrentImage(Graphics graphics)
        {
        bool imageDrawn = false;
        bool isEnabled = Enabled;
        bool isChecked = Checked;
        bool isMouseDown = IsMouseDown;
        bool isMouseOver = IsMouseOver;

      if (Visible == false)
        return;

        if (isChecked == true)
          {
          if ((isEnabled == true) && (isMouseDown == false))
            {
            if (isMouseOver == true)
              {
              if (m_imageCheckedHot != null)
                {
                DrawImageUnscaled(graphics, m_imageCheckedHot);
                imageDrawn = true;
                }
              else if (m_imageChecked != null)
                {
                DrawImageUnscaled(graphics, m_imageChecked);
                imageDrawn = true;
                }
              }
            else
              {
              if (m_imageChecked != null)
                {
                DrawImageUnscaled(graphics, m_imageChecked);
                imageDrawn = true;
                }
              }
            }
          }

        if (imageDrawn == false)
            base.DrawCurrentImage(graphics);
            
        }
    #endregion 

    #region - OnXYZ -
     /// <summary>
     /// Receives notice when the <see cref="Checked"/> state was changed.
     /// </summary>
     /// <param name="newValue">The new value of <see cref="Checked"/>.</param>
     protected virtual void OnCheckedChanged(bool newValue)
        {}
     #endregion

}
}
