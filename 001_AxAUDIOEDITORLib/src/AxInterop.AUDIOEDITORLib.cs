/*
 * Forwards each callback of the _DAudioEditorEvents interface to an AxAudioEditor so that it
 * surfaces as a .NET event. Every method packs its arguments into an event-arguments object, then
 * calls the matching Raise method on the parent, passing the parent as the sender. Argument values
 * are not checked or changed on the way, except that the key callbacks copy a handler's edits back
 * through their ref parameters. The parent given to the constructor is the only state, and every
 * callback depends on it.
 */
namespace AxAUDIOEDITORLib
{
    /// <summary>
    /// With ClassInterfaceType.None, no class interface is generated for COM, so callers reach
    /// these methods only through the implemented event interface.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxAudioEditorEventMulticaster : AUDIOEDITORLib._DAudioEditorEvents
    {
        
        /// <summary>
        /// This field is set once by the constructor and is never checked for null, so a null
        /// parent fails with a NullReferenceException at the first callback rather than at
        /// construction.
        /// </summary>
        private AxAudioEditor parent;
        
        public AxAudioEditorEventMulticaster(AxAudioEditor parent)
        {
            this.parent = parent;
        }
        
        public virtual void EndPlay()
        {
            // Callbacks without arguments, here and in IsPCM, send a fresh plain EventArgs instead
            // of a dedicated type.
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnEndPlay(this.parent, e);
        }
        
        public virtual void ChangeSelPos(int lStart, int lEnd)
        {
            AxAUDIOEDITORLib._DAudioEditorEvents_ChangeSelPosEvent e = new AxAUDIOEDITORLib._DAudioEditorEvents_ChangeSelPosEvent(lStart, lEnd);
            this.parent.RaiseOnChangeSelPos(this.parent, e);
        }
        
        public virtual void ChangeShowPos(int lStart, int lEnd)
        {
            AxAUDIOEDITORLib._DAudioEditorEvents_ChangeShowPosEvent e = new AxAUDIOEDITORLib._DAudioEditorEvents_ChangeShowPosEvent(lStart, lEnd);
            this.parent.RaiseOnChangeShowPos(this.parent, e);
        }
        
        public virtual void MouseDown(short button, short shift, int x, int y)
        {
            AxAUDIOEDITORLib._DAudioEditorEvents_MouseDownEvent e = new AxAUDIOEDITORLib._DAudioEditorEvents_MouseDownEvent(button, shift, x, y);
            this.parent.RaiseOnMouseDownEvent(this.parent, e);
        }
        
        public virtual void MouseMove(short button, short shift, int x, int y)
        {
            AxAUDIOEDITORLib._DAudioEditorEvents_MouseMoveEvent e = new AxAUDIOEDITORLib._DAudioEditorEvents_MouseMoveEvent(button, shift, x, y);
            this.parent.RaiseOnMouseMoveEvent(this.parent, e);
        }
        
        public virtual void MouseUp(short button, short shift, int x, int y)
        {
            AxAUDIOEDITORLib._DAudioEditorEvents_MouseUpEvent e = new AxAUDIOEDITORLib._DAudioEditorEvents_MouseUpEvent(button, shift, x, y);
            this.parent.RaiseOnMouseUpEvent(this.parent, e);
        }
        
        public virtual void KeyDown(ref short keyCode, short shift)
        {
            // The incoming key code is copied into the event object, so handlers read and may
            // change e.keyCode rather than the ref parameter.
            AxAUDIOEDITORLib._DAudioEditorEvents_KeyDownEvent e = new AxAUDIOEDITORLib._DAudioEditorEvents_KeyDownEvent(keyCode, shift);
            this.parent.RaiseOnKeyDownEvent(this.parent, e);
            // This runs after every handler has returned, so the caller sees the final value; for
            // example, a handler that sets e.keyCode to 0 makes keyCode come back as 0.
            keyCode = e.keyCode;
        }
        
        public virtual void KeyPress(ref short keyAscii)
        {
            AxAUDIOEDITORLib._DAudioEditorEvents_KeyPressEvent e = new AxAUDIOEDITORLib._DAudioEditorEvents_KeyPressEvent(keyAscii);
            this.parent.RaiseOnKeyPressEvent(this.parent, e);
            // The same copy-back as in KeyDown lets a handler replace or clear the character code
            // before it returns to the caller.
            keyAscii = e.keyAscii;
        }
        
        public virtual void KeyUp(ref short keyCode, short shift)
        {
            AxAUDIOEDITORLib._DAudioEditorEvents_KeyUpEvent e = new AxAUDIOEDITORLib._DAudioEditorEvents_KeyUpEvent(keyCode, shift);
            this.parent.RaiseOnKeyUpEvent(this.parent, e);
            // The same copy-back as in KeyDown applies here, so a key-up code changed by a handler
            // reaches the caller.
            keyCode = e.keyCode;
        }
        
        public virtual void Message(string pMessage)
        {
            AxAUDIOEDITORLib._DAudioEditorEvents_MessageEvent e = new AxAUDIOEDITORLib._DAudioEditorEvents_MessageEvent(pMessage);
            this.parent.RaiseOnMessage(this.parent, e);
        }
        
        public virtual void ProgressIndicator(int lPos, int lStep, int lTotal)
        {
            // Position, step and total are passed in order with no range check, so handlers must
            // handle values such as a zero total themselves.
            AxAUDIOEDITORLib._DAudioEditorEvents_ProgressIndicatorEvent e = new AxAUDIOEDITORLib._DAudioEditorEvents_ProgressIndicatorEvent(lPos, lStep, lTotal);
            this.parent.RaiseOnProgressIndicator(this.parent, e);
        }
        
        public virtual void ValidShowRange(float fStartPer, float fEndPer)
        {
            AxAUDIOEDITORLib._DAudioEditorEvents_ValidShowRangeEvent e = new AxAUDIOEDITORLib._DAudioEditorEvents_ValidShowRangeEvent(fStartPer, fEndPer);
            this.parent.RaiseOnValidShowRange(this.parent, e);
        }
        
        public virtual void NewDataComing(int bufNum)
        {
            AxAUDIOEDITORLib._DAudioEditorEvents_NewDataComingEvent e = new AxAUDIOEDITORLib._DAudioEditorEvents_NewDataComingEvent(bufNum);
            this.parent.RaiseOnNewDataComing(this.parent, e);
        }
        
        public virtual void IsPCM()
        {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnIsPCM(this.parent, e);
        }
    }
}
