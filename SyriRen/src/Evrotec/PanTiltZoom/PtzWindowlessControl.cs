using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SyriRen.Evrotec.PanTiltZoom
{
    /// <summary>
    /// Base windowless control that is drawn and hosted by a <see cref="PtzControls"/> owner.
    /// </summary>
    public class PtzWindowlessControl : IComponent, IDisposable
    {
      #region - class StateFlags enum -
      

       /// <summary>Special flags to represent the state of the control.</summary>
       [FlagsAttribute()] 
       protected enum StateFlags : uint
       {
         Empty = 0,

         /// <summary>Indicates if the control is visible.</summary>
         b0 = 0x1,
         Visible = 0x1,

         /// <summary>Indicates if the control is enabled.</summary>
         b1 = 0x2,
         Enabled = 0x2,

         /// <summary>Indicates if a mouse button is pressed on the control.</summary>
         b2 = 0x4,
         MouseDown = 0x4,

         /// <summary>Indicates if the mouse is over the control.</summary>
         b3 = 0x8,
         MouseOver = 0x8,

         b4 = 0x10,

         b5 = 0x20,

         b6 = 0x40,

         b7 = 0x80,

         b8 = 0x100,

         b9 = 0x200,

         b10 = 0x400,

         b11 = 0x800,

         b12 = 0x1000,

         b13 = 0x2000,

         b14 = 0x4000,

         b15 = 0x8000,
       }
     #endregion - class StateFlags enum -
     
     #region - Fields -
      #region - event delegates -
      /// <summary>Holds event handlers for the <see cref="Disposed"/> event.</summary>
      private System.EventHandler m_disposedHandler;
      #endregion - event delegates -
      
      /// <summary>Holds the current state of the control.</summary>
      private StateFlags m_state = StateFlags.b0 | StateFlags.b1;
      /// <summary>Holds the <see cref="ISite"/> instance associated with this control.</summary>
      private ISite m_site;
      /// <summary>Holds the owner of this control.</summary>
      private PtzControls m_owner;
      /// <summary>Holds the <c>ToolTipText</c> of the control.</summary>
      private string m_toolTipText;
      /// <summary>Holds the bounds of the control.</summary>
      private Rectangle m_bounds = new Rectangle(0, 0, 0, 0);
      /// <summary>Holds the minimum size of the control.</summary>
      private Size m_minimumSize = Size.Empty;
      /// <summary>Holds the maximum size of the control.</summary>
      private Size m_maximumSize = Size.Empty;
     #endregion - Fields -
 
     /// <summary>
     /// Initializes a new instance of the <see cref="PtzWindowlessControl"/> class.
     /// </summary>
     /// <param name="owner">The owner of the <see cref="PtzWindowlessControl"/></param>
     public PtzWindowlessControl(PtzControls owner)
       {
       m_owner = owner;
       }

       

     #region - Members of IComponent  ------------------------------------------------

     #region - IDisposable Members -
     
     /// <summary>Releases the owner reference and raises the <see cref="Disposed"/> event.</summary>
     public void Dispose()
       {
       m_owner = null;
       if (m_disposedHandler != null)
         {
         m_disposedHandler(this, EventArgs.Empty);
         }
       }
     
     /// <summary>Occurs when the object is disposed through a call to <see cref="Dispose"/>.</summary>
     public event EventHandler Disposed
        {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
          add { m_disposedHandler += value;}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
          remove { m_disposedHandler -= value;}
        }
     #endregion

 
     /// <summary> Gets or sets the <see cref="ISite"/> associated with the <see cref="IComponent"/> such as a <see cref="Container"/>.</summary>
     public ISite Site
       {
       [System.Diagnostics.DebuggerStepThrough()]
       get {return m_site;}
       [System.Diagnostics.DebuggerStepThrough()]
       set {m_site = value;}
       }
     #endregion -----------------------------------------------------------------------

     /// <summary>
     ///   Gets the owner of the current windowless control.
     /// </summary>
     public PtzControls Owner
       {
       [System.Diagnostics.DebuggerStepThrough()]
       get {return m_owner;}
       }
       
     /// <summary>
     ///   Gets or sets the tool tip associated with the control.
     /// </summary>
     public string ToolTipText
       {
       [System.Diagnostics.DebuggerStepThrough()]
       get {return m_toolTipText;}
       [System.Diagnostics.DebuggerStepThrough()]
       set {m_toolTipText = value;}
       }
       
     /// <summary>
     ///   Gets or sets the <see cref="Rectangle">bounds</see> of the control.
     /// </summary>
     /// <remarks>
     ///   Use <see cref="Bounds"/> to set the <see cref="Location"/> and <see cref="Size"/> of the
     ///   control at one time rather than setting them independently.
     /// </remarks>
     public Rectangle Bounds
       {
       [System.Diagnostics.DebuggerStepThrough()]
       get {return m_bounds;}
       [System.Diagnostics.DebuggerStepThrough()]
       set {SetBounds(value);}
       }

     /// <summary>
     ///   Gets or sets the minimim <see cref="Size">size</see> of the controls minimum <see cref="Bounds"/>.
     /// </summary>
     /// <remarks>
     ///   Use <see cref="MinimumSize"/> to set the minimim <see cref="Size">size</see> of the
     ///   controls minimum <see cref="Bounds"/>.
     /// </remarks>
     public Size MinimumSize
       {
       [System.Diagnostics.DebuggerStepThrough()]
       get {return m_minimumSize;}
       set
         {
         if (value != m_minimumSize)
           {
           m_minimumSize = value;
           }
         }
       }
     /// <summary>
     ///   Gets or sets the maximum <see cref="Size">size</see> of the controls <see cref="Bounds"/>.
     /// </summary>
     /// <remarks>
     ///   Use <see cref="MaximumSize"/> to set the maximum <see cref="Size">size</see> of the
     ///   controls <see cref="Bounds"/>.
     /// </remarks>
     public Size MaximumSize
       {
       [System.Diagnostics.DebuggerStepThrough()]
       get {return m_maximumSize;}
       set
         {
         if (value != m_maximumSize)
           {
           m_maximumSize = value;
           }
         }
       }

       
     /// <summary>
     ///   Gets or sets the coordinates of the control's upper-left corner
     ///   relative to the upper-left corner of its container.
     /// </summary>
     /// <value>
     ///   A <see cref="Point"/> that represents the upper-left corner of the 
     ///   control relative to the upper-left corner of its container.
     /// </value>
     /// <remarks>
     ///   Use <see cref="Location"/> to programmatically set or determine the
     ///   location of the virtual control.
     /// </remarks>
     public Point Location
       {
       [System.Diagnostics.DebuggerStepThrough()]
       get {return m_bounds.Location;}
       [System.Diagnostics.DebuggerStepThrough()]
       set {SetBounds(new Rectangle(value, m_bounds.Size));}
       }

    /// <summary>
    ///   Gets or sets the height and width of the control.
    /// </summary>
    /// <value>
    ///   A <see cref="Size"/> that represents the height and width of the 
    ///   control in pixels.
    /// </value>
    /// <remarks>
    ///   The <see cref="Size"/> struct represents both the height and width of 
    ///   the control with a single property.
    ///   <para>
    ///     The <see cref="Width"/> property represents the width of the virtual
    ///     control. <see cref="Height"/> represents the height of the virtual
    ///     control.
    ///     </para>
    /// </remarks>
     public Size Size
       {
       [System.Diagnostics.DebuggerStepThrough()]
       get {return m_bounds.Size;}
       [System.Diagnostics.DebuggerStepThrough()]
       set {SetBounds(new Rectangle(m_bounds.Location, value));}
       }

    /// <summary>
    ///   Gets the x-coordinate of the upper-left corner of the virtual 
    ///   control's bounding rectangle in pixels.
    /// </summary>
    /// <value>
    ///   An <see cref="Int32"/> that represents the x-coordinate of the 
    ///   upper-left corner of the virtual control's bounding rectangle in 
    ///   pixels.
    /// </value>
    /// <remarks>This property is read-only.</remarks>
     public int Left
       {
       [System.Diagnostics.DebuggerStepThrough()]
       get {return m_bounds.Left;}
       }

    /// <summary>
    ///   Gets the y-coordinate of the upper-left corner of the virtual 
    ///   control's bounding rectangle in pixels.
    /// </summary>
    /// <value>
    ///   An <see cref="Int32"/> that represents the y-coordinate of the 
    ///   upper-left corner of the virtual control's bounding rectangle in 
    ///   pixels.
    /// </value>
    /// <remarks>This property is read-only.</remarks>
     public int Top
       {
       [System.Diagnostics.DebuggerStepThrough()]
       get {return m_bounds.Top;}
       }

    /// <summary>
    ///   Gets  the x-coordinate that is the sum of the Left and <see cref="Width"/> 
    ///   property values of the virtual control.
    /// </summary>
    /// <value>
    ///   An <see cref="Int32"/> that represents the sum of the Left and <see cref="Width"/> 
    ///   property values of the virtual control.
    /// </value>
    /// <remarks>This property is read-only.</remarks>
     public int Right
       {
       [System.Diagnostics.DebuggerStepThrough()]
       get {return m_bounds.Right;}
       }

    /// <summary>
    ///   Gets the y-coordinate that is the sum of the <see cref="Top"/> and <see cref="Height"/> 
    ///   property values of the virtual control.
    /// </summary>
    /// <value>
    ///   An <see cref="Int32"/> that represents the sum of the <see cref="Top"/> and 
    ///   <see cref="Height"/> property values of the virtual control.
    /// </value>
    /// <remarks>This property is read-only.</remarks>
     public int Bottom
       {
       [System.Diagnostics.DebuggerStepThrough()]
       get {return m_bounds.Bottom;}
       }
       
    /// <summary>
    ///   Gets the width of the virtual control in pixels.
    /// </summary>
    /// <value>
    ///   An <see cref="Int32"/> that represents the width of the virtual control in 
    ///   pixels.
    /// </value>
    /// <remarks>
    ///   This property is read-only.
    /// </remarks>
     public int Width
       {
       [System.Diagnostics.DebuggerStepThrough()]
       get {return m_bounds.Width;}
       }

    /// <summary>
    ///   Gets the height of the virtual control in pixels.
    /// </summary>
    /// <value>
    ///   An <see cref="Int32"/> that represents the height of the virtual control in 
    ///   pixels.
    /// </value>
    /// <remarks>
    ///   This property is read-only.
    /// </remarks>
     public int Height
       {
       [System.Diagnostics.DebuggerStepThrough()]
       get {return m_bounds.Height;}
       }

    /// <summary>
    ///   Gets or sets a value indicating whether the virtual control
    ///   is displayed.
    /// </summary>
    /// <value>
    ///   <b>true</b> if the control is displayed; otherwise, <b>false</b>.
    /// </value>
     public bool Visible
       {
       [System.Diagnostics.DebuggerStepThrough()]
       get {return AreStateBitsSet(StateFlags.b0);}
       set
         {
         if (value != Visible)
           {
           if (value)
             SetStateBits(StateFlags.b0);
           else
             ClearStateBits(StateFlags.b0);
           OnVisibleChanged(value);
           Invalidate();
           }
         }
       }

    /// <summary>
    ///   Gets or sets a value indicating whether the virtual control
    ///   is enabled.
    /// </summary>
    /// <value>
    ///   <b>true</b> if the control is enabled; otherwise, <b>false</b>.
    /// </value>
     public bool Enabled
       {
       [System.Diagnostics.DebuggerStepThrough()]
       get {return AreStateBitsSet(StateFlags.b1);}
       set
         {
         if (value != Enabled)
           {
           if (value)
             SetStateBits(StateFlags.b1);
           else
             ClearStateBits(StateFlags.b1);
           OnEnabledChanged(value);
           Invalidate();
           }
         }
       }

       
    /// <summary>
    ///   Gets or sets a value indicating whether any <c>MouseButton</c>
    ///   for the virtual control is pushed down.
    /// </summary>
    /// <value>
    ///   <b>true</b> if the virtual control is pushed down by the user with one of the <c>MouseButtons</c>; 
    ///   otherwise, <b>false</b>.
    /// </value>
     protected bool IsMouseDown
       {
       [System.Diagnostics.DebuggerStepThrough()]
       get {return AreStateBitsSet(StateFlags.b2);}
       set
         {
         if (value != IsMouseDown)
           {
           if (value)
             SetStateBits(StateFlags.b2);
           else
             ClearStateBits(StateFlags.b2);
           Invalidate();
           }
         }
       }

    /// <summary>
    ///   Gets or sets a value indicating whether the mouse is currently over
    ///   the virtual control.
    /// </summary>
    /// <value>
    ///   <b>true</b> if the mouse is currently over the virtual control; 
    ///   otherwise, <b>false</b>.
    /// </value>
     protected bool IsMouseOver
       {
       [System.Diagnostics.DebuggerStepThrough()]
       get {return AreStateBitsSet(StateFlags.b3);}
       set
         {
         if (value != IsMouseOver)
           {
           if (value)
             SetStateBits(StateFlags.b3);
           else
             ClearStateBits(StateFlags.b3);
           Invalidate();
           }
         }
       }
     /// <summary>
     ///   Invalidates the area of the owner covered by the virtual control
     ///   and causes it to be redrawn.
     /// </summary>
     public void Invalidate()
       {
       if (m_owner != null && m_owner.IsHandleCreated)
         m_owner.Invalidate(new Rectangle(m_bounds.Location, Size.Add(m_bounds.Size, new Size(1,1))));
       }



     /// <summary>
     ///   Specifies a value indicating whether the specified point is 
     ///   contained within the virtual controls bounds.
     /// </summary>
     /// <param name="pt">The point to inspect.</param>
     /// <returns>
     ///   Returns true if the given point lies within the virtual controls bounds;
     ///   returns false otherwise.
     /// </returns>
     public virtual Boolean Contains(Point pt)
       {
       return m_bounds.Contains(pt);
       }
     /// <summary>
     ///   Specifies a value indicating whether the specified point is 
     ///   contained within the virtual controls bounds.
     /// </summary>
     /// <param name="pt">The point to inspect.</param>
     /// <param name="g">The windows graphics context for drawing the control.</param>
     /// <returns>
     ///   Returns true if the given point lies within the virtual controls bounds;
     ///   returns false otherwise.
     /// </returns>
     /// <remarks>
     ///   The implementing class can manipulate the graphics context on which 
     ///   the virtual control is being drawn to calculate shapes or regions
     ///   that are more complex.
     /// </remarks>
     public virtual Boolean Contains(Point pt, Graphics g)
       {
       return m_bounds.Contains(pt);
       }

     /// <summary>
     ///   Paints the background for a virtual control.
     /// </summary>
     /// <param name="graphics">The windows graphics context for drawing the virtual control.</param>
     public virtual void PaintBackground(Graphics graphics)
       {
       }

     /// <summary>
     ///   Paints a virtual control.
     /// </summary>
     /// <param name="graphics">The windows graphics context for drawing the virtual control.</param>
     public virtual void Paint(Graphics graphics)
       {
       }

     /// <summary>
     ///   Called when the mouse enters the bounds of a virtual control.
     /// </summary>
     /// <param name="e">Provides some data for the <c>MouseEnter</c> event.</param>
     public virtual void OnMouseEnter(EventArgs e)
       {
       IsMouseOver = true;
       }

    /// <summary>
    ///   Called when the mouse leaves a virtual control.
    /// </summary>
    /// <param name="e">Provides some data for the <c>MouseLeave</c> event.</param>
     public virtual void OnMouseLeave(EventArgs e)
       {
       IsMouseOver = false;
       if (Owner != null)
         Owner.UpdateToolTip(null);
       }

    /// <summary>
    ///   Called when a mouse button is pressed over a virtual control.
    /// </summary>
    /// <param name="e">Provides some data for the <c>MouseDown</c> event.</param>
     public virtual void OnMouseDown(MouseEventArgs e)
       {
       IsMouseDown = true;
       }

    /// <summary>
    ///   Called when a mouse button is released over a virtual control.
    /// </summary>
    /// <param name="e">Provides some data for the <c>MouseUp</c> event.</param>
     public virtual void OnMouseUp(MouseEventArgs e)
       {
       IsMouseDown = false;
       }

    /// <summary>
    ///   Called when the mouse pointer is moved over a virtual control.
    /// </summary>
    /// <param name="e">Provides some data for the <c>MouseMove</c> event.</param>
     public virtual void OnMouseMove(MouseEventArgs e)
       {}

    /// <summary>
    ///   Called when the mouse pointer rests on a virtual control for a specified
    ///   amount of time.
    /// </summary>
    /// <param name="e">Provides some data for the <c>MouseHover</c> event.</param>
     public virtual void OnMouseHover(EventArgs e)
       {
       if (Owner != null)
         Owner.UpdateToolTip(this);
       }

    /// <summary>
    ///   Called when the control has lost the mouse capture or has gained the mouse capture.
    /// </summary>
    /// <param name="e">Provides some data for the <c>MouseCaptureChanged</c> event.</param>
     public virtual void OnMouseCaptureChanged(EventArgs e)
       {}

    /// <summary>
    ///   Called when the mouse wheel moves while the virtual control is active.
    /// </summary>
    /// <param name="e">Provides some data for the <c>MouseWheel</c> event.</param>
     public virtual void OnMouseWheel(MouseEventArgs e)
       {}

    /// <summary>
    ///   Inovoked when the user clicks a virtual control.
    /// </summary>
    /// <param name="e">Provides some data for the <c>ButtonClick</c> event.</param>
     public virtual void OnClick(EventArgs e)
       {}


    /// <summary>
    ///   Called when a key is pressed down.
    /// </summary>
    /// <param name="e">Provides some data for the <c>OnKeyDown</c>event.</param>
     public virtual void OnKeyDown(KeyEventArgs e)
       {}


     
     #region - -- support methods -----------------------------------------------------

    
     /// <summary>Tests the current state of the control to determine if the supplied flags are currently set,</summary>
     protected bool AreStateBitsSet(StateFlags stateFlags) 
       {return ((m_state & stateFlags) == stateFlags);}

     /// <summary>
     ///   Sets the state of the specified bit.
     /// </summary>
     /// <remarks>
     ///   Support flags only. Does not force other level of Control windows support.
     /// </remarks>
     protected void SetStateBits(StateFlags stateFlags) 
       {
       m_state |= stateFlags;
       }

     /// <summary>
     ///   Clears the state of the specified bit.
     /// </summary>
     /// <remarks>
     ///   Support flags only. Does not force other level of Control windows support.
     /// </remarks>
     protected void ClearStateBits(StateFlags stateFlags)
       {
       m_state &= ~stateFlags;
       }

     /// <summary>
     ///   Sets the bounds of the virtual control, applying the minimum and maximum sizes.
     /// </summary>
     /// <param name="value">The requested bounds.</param>
     /// <remarks>
     ///   External callers should use <see cref="Bounds"/>.
     /// </remarks>
     protected virtual void SetBounds(Rectangle value)
       {
       m_bounds = value; 

       if (m_minimumSize != Size.Empty)
         m_bounds = Rectangle.Union(m_bounds, new Rectangle(m_bounds.Location, m_minimumSize));

       if (m_maximumSize != Size.Empty)
         m_bounds = Rectangle.Intersect(m_bounds, new Rectangle(m_bounds.Location, m_maximumSize));
       } 
     
     /// <summary>
     ///   Receives notice when the controls <c>Visible</c> was changed.
     /// </summary>
     /// <param name="newValue">The new value of <c>Visible</c>.</param>
     protected virtual void OnVisibleChanged(bool newValue)
       {}
     
     /// <summary>
     ///   Receives notice when the controls <c>Enabled</c> was changed.
     /// </summary>
     /// <param name="newValue">The new value of <c>Enabled</c>.</param>
     protected virtual void OnEnabledChanged(bool newValue)
       {}

    #endregion

    }

}
