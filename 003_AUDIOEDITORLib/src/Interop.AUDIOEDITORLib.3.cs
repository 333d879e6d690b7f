/*
 * Declares the managed COM bindings for an audio editing control. _DAudioEditor is the dispatch
 * interface that callers use to read and set properties and to run commands, and
 * _DAudioEditorEvents is the source interface the control calls back on. Every call on both goes
 * through IDispatch by DispId, so each DispId must match the control's type library, while the
 * order of members in source does not matter. AudioEditor joins the command interface with the
 * managed event interface and names AudioEditorClass as the class COM creates. The delegates give
 * each callback a handler type, and _DAudioEditorEvents_Event exposes them as .NET events.
 */
using System;
using System.Runtime.InteropServices;

namespace AUDIOEDITORLib
{
    /// <summary>
    /// Hidden from type browsers but dispatchable; managed callers normally reach it through
    /// AudioEditor, which carries the same GUID, rather than naming it directly.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    [Guid("4FEA5674-AE5B-4DC8-867A-0ADFF20B3216")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DAudioEditor
    {
        /// <summary>
        /// Properties go through IDispatch property get and put by the same DispIds; the colours
        /// are OLE colour values (OLE_COLOR) carried as uint.
        /// </summary>
        [DispId(1)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint clrWavForm { get; set; }
        [DispId(2)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint clrDivider { get; set; }
        [DispId(3)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint clrHScrollBar { get; set; }
        [DispId(4)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint clrScaleLine { get; set; }
        [DispId(5)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint clrScale { get; set; }
        [DispId(6)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint bkclrScale { get; set; }
        [DispId(7)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint bkclrPanel { get; set; }
        [DispId(8)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint bkclrDrawWav { get; set; }
        [DispId(9)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint bkclrHScroll { get; set; }
        /// <summary>
        /// DispIds need not be contiguous: property numbers jump here from 9 to 50 and interleave
        /// with method numbers, which is harmless because late binding looks each member up by its
        /// id alone.
        /// </summary>
        [DispId(50)]
        int Volume { get; set; }
        [DispId(51)]
        int RecVolume { get; set; }
        [DispId(52)]
        int nSamplesPerSec { get; set; }
        [DispId(53)]
        int RecSamplesPerSec { get; set; }
        [DispId(55)]
        float AudioLength { get; set; }
        [DispId(58)]
        int SampleWidth { get; set; }
        [DispId(59)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint clrSelectWavForm { get; set; }
        /// <summary>
        /// Flag-like members such as this are declared as int, not bool, so callers pass and
        /// receive the control's integer value unchanged.
        /// </summary>
        [DispId(60)]
        int IsRepeatPlay { get; set; }
        [DispId(61)]
        int IsHideVScaleBar { get; set; }
        [DispId(62)]
        int IsHideHScaleBar { get; set; }
        [DispId(63)]
        float CurrentPosition { get; set; }
        [DispId(67)]
        float CurAudioEnergy { get; set; }
        [DispId(68)]
        int CurrentStatus { get; set; }
        [DispId(69)]
        int IsHideMouse { get; set; }
        [DispId(82)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint clrSelectBkg { get; set; }
        [DispId(85)]
        int IsDrawWav { get; set; }
        [DispId(86)]
        int BitRate { get; set; }
        /// <summary>
        /// Commands return an int status from the control; the wrapper does not check it, so any
        /// meaning of the value is left to the caller.
        /// </summary>
        [DispId(10)]
        int OpenFile([MarshalAs(UnmanagedType.BStr)] string szWavFileName);
        [DispId(11)]
        int SaveFile([MarshalAs(UnmanagedType.BStr)] string szWavFileName);
        /// <summary>
        /// pDataBuffer is a by-reference argument, so whatever value the control writes into it is
        /// copied back into the caller's variable when the call returns.
        /// </summary>
        [DispId(12)]
        int GetWavData(int lDataPosition, int lDataSize, ref short pDataBuffer);
        [DispId(13)]
        int ZoomIn();
        [DispId(14)]
        int ZoomOut();
        [DispId(15)]
        int Zoom(int lStartPos, int lEndPos);
        [DispId(16)]
        int GetStartPos();
        [DispId(17)]
        int GetEndPos();
        [DispId(18)]
        int GetStartShowPos();
        [DispId(19)]
        int GetEndShowPos();
        [DispId(20)]
        int Play();
        [DispId(21)]
        int StopPlay();
        [DispId(22)]
        int Cut();
        [DispId(23)]
        int Copy();
        [DispId(24)]
        int Paste();
        [DispId(25)]
        int Undo();
        [DispId(26)]
        int Redo();
        [DispId(27)]
        int Close();
        /// <summary>
        /// Same by-reference pattern as GetWavData: the caller supplies a short variable and reads
        /// it after the call.
        /// </summary>
        [DispId(28)]
        int GetWavHeader(ref short pWaveHeader);
        [DispId(29)]
        int CopyToClipboard();
        [DispId(30)]
        int PasteFromClipboard();
        [DispId(31)]
        int SetSelectRange(int lStartPos, int lEndPos);
        [DispId(32)]
        int SetShowRange(int lStart, int lEnd);
        [DispId(33)]
        int SetSelectStart(int lStart);
        [DispId(34)]
        int SetSelectEnd(int lEnd);
        [DispId(35)]
        int SetShowStart(int lStart);
        [DispId(36)]
        int SetShowEnd(int lEnd);
        [DispId(37)]
        int PlayRange(int lStart, int lEnd);
        [DispId(38)]
        int GetCursorPos();
        [DispId(39)]
        int SetCursorPos(int lCursorPos);
        [DispId(40)]
        int PausePlay();
        [DispId(41)]
        int ResumePlay();
        [DispId(42)]
        int Delete();
        [DispId(43)]
        float GetStartValidPercent();
        [DispId(44)]
        float GetEndValidPercent();
        [DispId(45)]
        int Recorder();
        [DispId(46)]
        int StopRecord();
        [DispId(47)]
        int ChangeToMp3([MarshalAs(UnmanagedType.BStr)] string szMp3FileName);
        [DispId(48)]
        int VZoomIn();
        [DispId(49)]
        int VZoomOut();
        /// <summary>
        /// -552 is the standard OLE DISPID for a control's About box, so this member binds to the
        /// stock entry rather than to a custom number.
        /// </summary>
        [DispId(-552)]
        void AboutBox();
        [DispId(54)]
        int Clean();
        [DispId(56)]
        int OnStatusOfPlay();
        [DispId(57)]
        void BackToOrigionHeight();
        /// <summary>
        /// The sbyte arguments of this group travel by reference, like the short buffers above, so
        /// changes the control makes reach the caller's variable.
        /// </summary>
        [DispId(64)]
        int GetBufferData(int buffNo, ref sbyte buffData);
        [DispId(65)]
        int SetNewBufferData(ref sbyte pBufData, int bufLen);
        [DispId(66)]
        void SetBufferData(ref sbyte pBufData, int nBufLen);
        [DispId(70)]
        void HZoom(int zDelta);
        [DispId(71)]
        int ZoomAll();
        [DispId(72)]
        void SetAccuEnabled(int bEnable);
        [DispId(73)]
        void SetAccuAttackTime(uint uTime);
        [DispId(74)]
        void SetAccuReleaseTime(uint uTime);
        [DispId(75)]
        void SetAccuAttackLevel(float nLevel);
        [DispId(76)]
        void SetAccuReleaseLevel(float nLevel);
        [DispId(77)]
        void SetAGCEnabled(int bEnable);
        [DispId(78)]
        void SetAGCLowLevel(float nLevel);
        [DispId(79)]
        void SetAGCHighLevel(float nLevel);
        [DispId(80)]
        void SetAGCAttackTime(uint uTime);
        [DispId(81)]
        int SelectMicphone();
        /// <summary>
        /// UnmanagedType.Struct on an object marshals it as a VARIANT; since it is passed by
        /// reference, the control can replace it with a value of a different type, which the caller
        /// must check before casting.
        /// </summary>
        [DispId(83)]
        int GetRecData(int buffNo, [MarshalAs(UnmanagedType.Struct)] ref object buffData);
        [DispId(84)]
        void SetSoundInCallBack(ref uint pFunPtr);
        [DispId(87)]
        int IsCanPlay();
        [DispId(88)]
        int IsCanRecord();
        [DispId(89)]
        int GetMixerDevNum();
        /// <summary>
        /// The BSTR the control returns is turned into a managed string by the marshaller.
        /// </summary>
        [DispId(90)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetSoundCardInfo();
        [DispId(91)]
        int GetRecBufferSize();
        /// <summary>
        /// The three path arguments are marshalled as LPWStr, whereas OpenFile, SaveFile and
        /// ChangeToMp3 take their names as BStr.
        /// </summary>
        [DispId(92)]
        int UniteWaveFile([MarshalAs(UnmanagedType.LPWStr)] string File1, [MarshalAs(UnmanagedType.LPWStr)] string File2, [MarshalAs(UnmanagedType.LPWStr)] string OutFile);
    }

    /// <summary>
    /// Source interface: the control calls these members on a connected sink, and managed code does
    /// not call them itself. It carries FDispatchable without FHidden, so it stays visible in type
    /// browsers.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("F26BE65B-3889-4BBB-9B4A-335FCADDB2E2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DAudioEditorEvents
    {
        [DispId(1)]
        void EndPlay();
        [DispId(2)]
        void ChangeSelPos(int lStart, int lEnd);
        [DispId(3)]
        void ChangeShowPos(int lStart, int lEnd);
        /// <summary>
        /// -605, -606 and -607 are the stock OLE DISPIDs for mouse down, move and up; the x and y
        /// aliases mark the coordinates as pixels.
        /// </summary>
        [DispId(-605)]
        void MouseDown(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);
        [DispId(-606)]
        void MouseMove(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);
        [DispId(-607)]
        void MouseUp(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);
        /// <summary>
        /// -602 to -604 are the stock keyboard event DISPIDs. KeyCode is passed by reference, so a
        /// sink can change the value before the call returns to the control.
        /// </summary>
        [DispId(-602)]
        void KeyDown(ref short KeyCode, short Shift);
        [DispId(-603)]
        void KeyPress(ref short KeyAscii);
        [DispId(-604)]
        void KeyUp(ref short KeyCode, short Shift);
        /// <summary>
        /// The message text arrives as a BSTR and reaches the handler as a managed string.
        /// </summary>
        [DispId(4)]
        void Message([MarshalAs(UnmanagedType.BStr)] string pMessage);
        [DispId(5)]
        void ProgressIndicator(int lPos, int lStep, int lTotal);
        [DispId(6)]
        void ValidShowRange(float fStartPer, float fEndPer);
        [DispId(7)]
        void NewDataComing(int bufNum);
        [DispId(8)]
        void IsPCM();
    }

    /// <summary>
    /// Each delegate mirrors one callback of _DAudioEditorEvents parameter for parameter, including
    /// ref and marshalling attributes; ComVisible(false) keeps them out of COM registration, since
    /// only managed code uses them.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DAudioEditorEvents_ChangeSelPosEventHandler(int lStart, int lEnd);
    [ComVisible(false)]
    public delegate void _DAudioEditorEvents_ChangeShowPosEventHandler(int lStart, int lEnd);
    [ComVisible(false)]
    public delegate void _DAudioEditorEvents_EndPlayEventHandler();
    [ComVisible(false)]
    public delegate void _DAudioEditorEvents_IsPCMEventHandler();
    /// <summary>
    /// The ref short in the key delegates lets a handler's change to the code flow back through the
    /// sink to the control.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DAudioEditorEvents_KeyDownEventHandler(ref short KeyCode, short Shift);
    [ComVisible(false)]
    public delegate void _DAudioEditorEvents_KeyPressEventHandler(ref short KeyAscii);
    [ComVisible(false)]
    public delegate void _DAudioEditorEvents_KeyUpEventHandler(ref short KeyCode, short Shift);
    [ComVisible(false)]
    public delegate void _DAudioEditorEvents_MessageEventHandler([MarshalAs(UnmanagedType.BStr)] string pMessage);
    [ComVisible(false)]
    public delegate void _DAudioEditorEvents_MouseDownEventHandler(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);
    [ComVisible(false)]
    public delegate void _DAudioEditorEvents_MouseMoveEventHandler(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);
    [ComVisible(false)]
    public delegate void _DAudioEditorEvents_MouseUpEventHandler(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);
    [ComVisible(false)]
    public delegate void _DAudioEditorEvents_NewDataComingEventHandler(int bufNum);
    [ComVisible(false)]
    public delegate void _DAudioEditorEvents_ProgressIndicatorEventHandler(int lPos, int lStep, int lTotal);
    [ComVisible(false)]
    public delegate void _DAudioEditorEvents_ValidShowRangeEventHandler(float fStartPer, float fEndPer);

    /// <summary>
    /// Coclass interface: code names AudioEditor, and COM creates AudioEditorClass behind it.
    /// </summary>
    [ComImport]
    [Guid("4FEA5674-AE5B-4DC8-867A-0ADFF20B3216")]
    [CoClass(typeof(AudioEditorClass))]
    public interface AudioEditor : _DAudioEditor, _DAudioEditorEvents_Event
    {
    }

    /// <summary>
    /// Managed view of _DAudioEditorEvents: adding a handler to one of these events goes through
    /// _DAudioEditorEvents_EventProvider, which advises a sink on the control's connection point.
    /// </summary>
    [ComEventInterface(typeof(_DAudioEditorEvents), typeof(_DAudioEditorEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _DAudioEditorEvents_Event
    {
        /// <summary>
        /// Each event's handler type is the delegate with the matching name, so a handler must take
        /// exactly the parameters of the callback it receives.
        /// </summary>
        event _DAudioEditorEvents_EndPlayEventHandler EndPlay;
        event _DAudioEditorEvents_ChangeSelPosEventHandler ChangeSelPos;
        event _DAudioEditorEvents_ChangeShowPosEventHandler ChangeShowPos;
        event _DAudioEditorEvents_MouseDownEventHandler MouseDown;
        event _DAudioEditorEvents_MouseMoveEventHandler MouseMove;
        event _DAudioEditorEvents_MouseUpEventHandler MouseUp;
        event _DAudioEditorEvents_KeyDownEventHandler KeyDown;
        /// <summary>
        /// KeyPress handlers get KeyAscii by reference, so assigning to it changes the value the
        /// control sees once the handler returns.
        /// </summary>
        event _DAudioEditorEvents_KeyPressEventHandler KeyPress;
        event _DAudioEditorEvents_KeyUpEventHandler KeyUp;
        event _DAudioEditorEvents_MessageEventHandler Message;
        event _DAudioEditorEvents_ProgressIndicatorEventHandler ProgressIndicator;
        event _DAudioEditorEvents_ValidShowRangeEventHandler ValidShowRange;
        /// <summary>
        /// Handlers receive only the buffer number bufNum from the control.
        /// </summary>
        event _DAudioEditorEvents_NewDataComingEventHandler NewDataComing;
        event _DAudioEditorEvents_IsPCMEventHandler IsPCM;
    }
}
