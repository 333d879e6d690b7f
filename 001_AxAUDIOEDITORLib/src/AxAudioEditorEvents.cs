/*
 * Defines, for events of the audio editor control, a class holding that event's arguments and a
 * delegate type for its handlers. Each class is a plain holder: its constructor copies each
 * parameter, in order, into the public field of the same name with no check or conversion, and the
 * fields stay writable afterwards. Each delegate takes the object raising the event as sender and
 * one such holder as e, so a handler reads the values from e's fields. The three mouse events
 * share one field layout, and so do the key down and key up events.
 */
namespace AxAUDIOEDITORLib {
    
    /// <summary>
    /// Event arguments and delegates of AxAudioEditor's events: each argument of the control's
    /// callback is a public field, so a handler can read it and, for the key events, change it.
    /// </summary>
    public class _DAudioEditorEvents_ChangeSelPosEvent {
        
        /// <summary>
        /// lStart and lEnd are kept as given; nothing here checks that lStart is not after lEnd or
        /// that either lies inside any range.
        /// </summary>
        public int lStart;
        
        public int lEnd;
        
        public _DAudioEditorEvents_ChangeSelPosEvent(int lStart, int lEnd) {
            this.lStart = lStart;
            this.lEnd = lEnd;
        }
    }
    
    /// <summary>
    /// A handler receives the raising object as sender and the two ends in e; the ChangeShowPos
    /// pair below has the same shape.
    /// </summary>
    public delegate void _DAudioEditorEvents_ChangeSelPosEventHandler(object sender, _DAudioEditorEvents_ChangeSelPosEvent e);
    
    public class _DAudioEditorEvents_ChangeShowPosEvent {
        
        public int lStart;
        
        public int lEnd;
        
        public _DAudioEditorEvents_ChangeShowPosEvent(int lStart, int lEnd) {
            this.lStart = lStart;
            this.lEnd = lEnd;
        }
    }
    
    public delegate void _DAudioEditorEvents_ChangeShowPosEventHandler(object sender, _DAudioEditorEvents_ChangeShowPosEvent e);
    
    public class _DAudioEditorEvents_MouseDownEvent {
        
        /// <summary>
        /// button and shift are short and x and y are int, with the same types and order as in the
        /// move and up events, so one event's fields can be passed straight to another's
        /// constructor.
        /// </summary>
        public short button;
        
        public short shift;
        
        public int x;
        
        public int y;
        
        public _DAudioEditorEvents_MouseDownEvent(short button, short shift, int x, int y) {
            this.button = button;
            this.shift = shift;
            this.x = x;
            this.y = y;
        }
    }
    
    public delegate void _DAudioEditorEvents_MouseDownEventHandler(object sender, _DAudioEditorEvents_MouseDownEvent e);
    
    public class _DAudioEditorEvents_MouseMoveEvent {
        
        public short button;
        
        public short shift;
        
        public int x;
        
        public int y;
        
        public _DAudioEditorEvents_MouseMoveEvent(short button, short shift, int x, int y) {
            this.button = button;
            this.shift = shift;
            this.x = x;
            this.y = y;
        }
    }
    
    public delegate void _DAudioEditorEvents_MouseMoveEventHandler(object sender, _DAudioEditorEvents_MouseMoveEvent e);
    
    public class _DAudioEditorEvents_MouseUpEvent {
        
        public short button;
        
        public short shift;
        
        public int x;
        
        public int y;
        
        public _DAudioEditorEvents_MouseUpEvent(short button, short shift, int x, int y) {
            this.button = button;
            this.shift = shift;
            this.x = x;
            this.y = y;
        }
    }
    
    public delegate void _DAudioEditorEvents_MouseUpEventHandler(object sender, _DAudioEditorEvents_MouseUpEvent e);
    
    public class _DAudioEditorEvents_KeyDownEvent {
        
        /// <summary>
        /// keyCode and shift have the same types and order as in the key up event; the key press
        /// event carries only keyAscii.
        /// </summary>
        public short keyCode;
        
        public short shift;
        
        public _DAudioEditorEvents_KeyDownEvent(short keyCode, short shift) {
            this.keyCode = keyCode;
            this.shift = shift;
        }
    }
    
    public delegate void _DAudioEditorEvents_KeyDownEventHandler(object sender, _DAudioEditorEvents_KeyDownEvent e);
    
    public class _DAudioEditorEvents_KeyPressEvent {
        
        public short keyAscii;
        
        public _DAudioEditorEvents_KeyPressEvent(short keyAscii) {
            this.keyAscii = keyAscii;
        }
    }
    
    public delegate void _DAudioEditorEvents_KeyPressEventHandler(object sender, _DAudioEditorEvents_KeyPressEvent e);
    
    public class _DAudioEditorEvents_KeyUpEvent {
        
        public short keyCode;
        
        public short shift;
        
        public _DAudioEditorEvents_KeyUpEvent(short keyCode, short shift) {
            this.keyCode = keyCode;
            this.shift = shift;
        }
    }
    
    public delegate void _DAudioEditorEvents_KeyUpEventHandler(object sender, _DAudioEditorEvents_KeyUpEvent e);
    
    public class _DAudioEditorEvents_MessageEvent {
        
        /// <summary>
        /// The constructor stores pMessage as given, so a handler can receive null here.
        /// </summary>
        public string pMessage;
        
        public _DAudioEditorEvents_MessageEvent(string pMessage) {
            this.pMessage = pMessage;
        }
    }
    
    public delegate void _DAudioEditorEvents_MessageEventHandler(object sender, _DAudioEditorEvents_MessageEvent e);
    
    public class _DAudioEditorEvents_ProgressIndicatorEvent {
        
        /// <summary>
        /// The three counts are stored as given; nothing here checks that lPos stays within lTotal
        /// or that lTotal is above zero.
        /// </summary>
        public int lPos;
        
        public int lStep;
        
        public int lTotal;
        
        public _DAudioEditorEvents_ProgressIndicatorEvent(int lPos, int lStep, int lTotal) {
            this.lPos = lPos;
            this.lStep = lStep;
            this.lTotal = lTotal;
        }
    }
    
    public delegate void _DAudioEditorEvents_ProgressIndicatorEventHandler(object sender, _DAudioEditorEvents_ProgressIndicatorEvent e);
    
    public class _DAudioEditorEvents_ValidShowRangeEvent {
        
        /// <summary>
        /// These two ends are float, unlike the int positions of the selection and show events.
        /// </summary>
        public float fStartPer;
        
        public float fEndPer;
        
        public _DAudioEditorEvents_ValidShowRangeEvent(float fStartPer, float fEndPer) {
            this.fStartPer = fStartPer;
            this.fEndPer = fEndPer;
        }
    }
    
    public delegate void _DAudioEditorEvents_ValidShowRangeEventHandler(object sender, _DAudioEditorEvents_ValidShowRangeEvent e);
    
    public class _DAudioEditorEvents_NewDataComingEvent {
        
        /// <summary>
        /// bufNum is stored with no range check.
        /// </summary>
        public int bufNum;
        
        public _DAudioEditorEvents_NewDataComingEvent(int bufNum) {
            this.bufNum = bufNum;
        }
    }
    
    public delegate void _DAudioEditorEvents_NewDataComingEventHandler(object sender, _DAudioEditorEvents_NewDataComingEvent e);
}
