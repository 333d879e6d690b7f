namespace AUDIOEDITORLib {
    using System.Runtime.InteropServices;

    /// <summary>
    /// Implements the event interface by forwarding each incoming call to the matching public
    /// delegate field, and does nothing when that field is null. ClassInterfaceType.None exposes
    /// only the implemented interface to COM, with no generated class interface, and FHidden keeps
    /// the type out of type library browsers.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _DAudioEditorEvents_SinkHelper : _DAudioEditorEvents {
        
        /// <summary>
        /// Each delegate field is the sole subscriber slot for one event: assigning a new delegate
        /// replaces the old one, and null means the event is ignored.
        /// </summary>
        public _DAudioEditorEvents_EndPlayEventHandler m_EndPlayDelegate;
        
        public _DAudioEditorEvents_ChangeSelPosEventHandler m_ChangeSelPosDelegate;
        
        public _DAudioEditorEvents_ChangeShowPosEventHandler m_ChangeShowPosDelegate;
        
        public _DAudioEditorEvents_MouseDownEventHandler m_MouseDownDelegate;
        
        public _DAudioEditorEvents_MouseMoveEventHandler m_MouseMoveDelegate;
        
        public _DAudioEditorEvents_MouseUpEventHandler m_MouseUpDelegate;
        
        public _DAudioEditorEvents_KeyDownEventHandler m_KeyDownDelegate;
        
        public _DAudioEditorEvents_KeyPressEventHandler m_KeyPressDelegate;
        
        public _DAudioEditorEvents_KeyUpEventHandler m_KeyUpDelegate;
        
        public _DAudioEditorEvents_MessageEventHandler m_MessageDelegate;
        
        public _DAudioEditorEvents_ProgressIndicatorEventHandler m_ProgressIndicatorDelegate;
        
        public _DAudioEditorEvents_ValidShowRangeEventHandler m_ValidShowRangeDelegate;
        
        public _DAudioEditorEvents_NewDataComingEventHandler m_NewDataComingDelegate;
        
        public _DAudioEditorEvents_IsPCMEventHandler m_IsPCMDelegate;
        
        /// <summary>
        /// Set to zero by the constructor and not read anywhere in this class; being public, code
        /// outside the class can store and read it.
        /// </summary>
        public int m_dwCookie;
        
        public void EndPlay() {
            // The null check makes firing an unhandled event a silent no-op instead of throwing
            // NullReferenceException.
            if ((this.m_EndPlayDelegate != null)) {
                this.m_EndPlayDelegate();
            }
        }
        
        public void ChangeSelPos(int start, int end) {
            if ((this.m_ChangeSelPosDelegate != null)) {
                // Both positions pass through unchanged, so a handler sees exactly what the caller
                // sent, even when start is greater than end.
                this.m_ChangeSelPosDelegate(start, end);
            }
        }
        
        public void ChangeShowPos(int start, int end) {
            if ((this.m_ChangeShowPosDelegate != null)) {
                this.m_ChangeShowPosDelegate(start, end);
            }
        }
        
        /// <summary>
        /// Button, shift and the coordinates are forwarded as received; nothing here decodes or
        /// checks them.
        /// </summary>
        public void MouseDown(short button, short shift, int x, int y) {
            if ((this.m_MouseDownDelegate != null)) {
                this.m_MouseDownDelegate(button, shift, x, y);
            }
        }
        
        public void MouseMove(short button, short shift, int x, int y) {
            if ((this.m_MouseMoveDelegate != null)) {
                this.m_MouseMoveDelegate(button, shift, x, y);
            }
        }
        
        public void MouseUp(short button, short shift, int x, int y) {
            if ((this.m_MouseUpDelegate != null)) {
                this.m_MouseUpDelegate(button, shift, x, y);
            }
        }
        
        public void KeyDown(ref short keyCode, short shift) {
            if ((this.m_KeyDownDelegate != null)) {
                // keyCode is passed by ref, so a handler's change flows back to whoever raised the
                // event: if the handler sets it to 0, the caller reads 0 after KeyDown returns.
                this.m_KeyDownDelegate(ref keyCode, shift);
            }
        }
        
        public void KeyPress(ref short keyAscii) {
            if ((this.m_KeyPressDelegate != null)) {
                // As with KeyDown, a handler may overwrite keyAscii through the ref, and the
                // caller sees the new value.
                this.m_KeyPressDelegate(ref keyAscii);
            }
        }
        
        public void KeyUp(ref short keyCode, short shift) {
            if ((this.m_KeyUpDelegate != null)) {
                this.m_KeyUpDelegate(ref keyCode, shift);
            }
        }
        
        public void Message(string text) {
            if ((this.m_MessageDelegate != null)) {
                // The text is passed on as is, including null or empty strings.
                this.m_MessageDelegate(text);
            }
        }
        
        public void ProgressIndicator(int kind, int position, int total) {
            if ((this.m_ProgressIndicatorDelegate != null)) {
                // No check that position is within total, so the handler must cope with any
                // values, including a total of zero.
                this.m_ProgressIndicatorDelegate(kind, position, total);
            }
        }
        
        public void ValidShowRange(float start, float end) {
            if ((this.m_ValidShowRangeDelegate != null)) {
                // This range arrives as float values, unlike the int positions in ChangeSelPos and
                // ChangeShowPos.
                this.m_ValidShowRangeDelegate(start, end);
            }
        }
        
        public void NewDataComing(int length) {
            if ((this.m_NewDataComingDelegate != null)) {
                this.m_NewDataComingDelegate(length);
            }
        }
        
        public void IsPCM() {
            if ((this.m_IsPCMDelegate != null)) {
                // Takes no arguments and returns nothing, so the handler gets only the fact that
                // the event fired.
                this.m_IsPCMDelegate();
            }
        }
        
        /// <summary>
        /// The internal constructor limits creation to this assembly. Since every delegate starts
        /// as null, each event is a no-op until a handler is assigned.
        /// </summary>
        internal _DAudioEditorEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_EndPlayDelegate = null;
            this.m_ChangeSelPosDelegate = null;
            this.m_ChangeShowPosDelegate = null;
            this.m_MouseDownDelegate = null;
            this.m_MouseMoveDelegate = null;
            this.m_MouseUpDelegate = null;
            this.m_KeyDownDelegate = null;
            this.m_KeyPressDelegate = null;
            this.m_KeyUpDelegate = null;
            this.m_MessageDelegate = null;
            this.m_ProgressIndicatorDelegate = null;
            this.m_ValidShowRangeDelegate = null;
            this.m_NewDataComingDelegate = null;
            this.m_IsPCMDelegate = null;
        }
    }
}
