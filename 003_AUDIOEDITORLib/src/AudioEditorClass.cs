/*
 * Wraps a native ActiveX audio control so .NET code can create it by its class ID and call it like
 * an ordinary class. No member has a managed body. Each property accessor and method is extern,
 * and the runtime forwards it to the native object, matched by its DispId. Events arrive from the
 * control through its _DAudioEditorEvents source interface. The wrapper declares no fields, so all
 * state lives in the control, and each getter or Get method reads the control afresh after earlier
 * calls have changed it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AUDIOEDITORLib
{
	/// <summary>
	/// ComImport with this Guid makes `new AudioEditorClass()` ask COM to create the object
	/// registered under that class ID, so construction throws a COMException when it is not
	/// registered. ClassInterfaceType.None generates no class interface, so callers reach the
	/// members through the three implemented interfaces. The source-interface string lists names
	/// separated by \0 and ends with a double \0, which here names one event interface. The
	/// type-library flags mark the class as creatable and as a control.
	/// </summary>
	[ComImport]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("59B38519-8572-404B-8A50-6C47A6531085")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
	[ComSourceInterfaces("AUDIOEDITORLib._DAudioEditorEvents\0\0")]
	public class AudioEditorClass : _DAudioEditor, AudioEditor, _DAudioEditorEvents_Event
	{
		/// <summary>
		/// Properties are runtime-implemented like the methods: get and put go to the control by the
		/// same DispId.
		/// </summary>
		[DispId(1)]
		[ComAliasName("stdole.OLE_COLOR")]
		public virtual extern uint clrWavForm
		{
			// The uint is an OLE_COLOR. For a plain RGB color, the low three bytes hold red, green
			// and blue, lowest first. So pure red is 0x000000FF and pure blue is 0x00FF0000.
			// ColorTranslator.ToOle yields this form as an int, which callers cast to uint.
			[DispId(1)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			// Accessors carry no PreserveSig, so a failing HRESULT from the control's property put
			// is raised as an exception instead of being ignored.
			[DispId(1)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		/// <summary>
		/// Same OLE_COLOR layout as clrWavForm, as are the other color properties marked with
		/// stdole.OLE_COLOR.
		/// </summary>
		[DispId(2)]
		[ComAliasName("stdole.OLE_COLOR")]
		public virtual extern uint clrDivider
		{
			[DispId(2)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(2)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(3)]
		[ComAliasName("stdole.OLE_COLOR")]
		public virtual extern uint clrHScrollBar
		{
			[DispId(3)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(3)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(4)]
		[ComAliasName("stdole.OLE_COLOR")]
		public virtual extern uint clrScaleLine
		{
			[DispId(4)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(4)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(5)]
		[ComAliasName("stdole.OLE_COLOR")]
		public virtual extern uint clrScale
		{
			[DispId(5)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(5)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(6)]
		[ComAliasName("stdole.OLE_COLOR")]
		public virtual extern uint bkclrScale
		{
			[DispId(6)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(6)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(7)]
		[ComAliasName("stdole.OLE_COLOR")]
		public virtual extern uint bkclrPanel
		{
			[DispId(7)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(7)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(8)]
		[ComAliasName("stdole.OLE_COLOR")]
		public virtual extern uint bkclrDrawWav
		{
			[DispId(8)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(8)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(9)]
		[ComAliasName("stdole.OLE_COLOR")]
		public virtual extern uint bkclrHScroll
		{
			[DispId(9)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(9)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		/// <summary>
		/// Plain int properties cross the boundary unconverted, and nothing on the managed side
		/// checks a range, so any int written reaches the control as is.
		/// </summary>
		[DispId(50)]
		public virtual extern int Volume
		{
			[DispId(50)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(50)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(51)]
		public virtual extern int RecVolume
		{
			[DispId(51)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(51)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(52)]
		public virtual extern int nSamplesPerSec
		{
			[DispId(52)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(52)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(53)]
		public virtual extern int RecSamplesPerSec
		{
			[DispId(53)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(53)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		/// <summary>
		/// float is a 4-byte single on both sides, so fractional values pass through, but with only
		/// about seven significant digits.
		/// </summary>
		[DispId(55)]
		public virtual extern float AudioLength
		{
			[DispId(55)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(55)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(58)]
		public virtual extern int SampleWidth
		{
			[DispId(58)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(58)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(59)]
		[ComAliasName("stdole.OLE_COLOR")]
		public virtual extern uint clrSelectWavForm
		{
			[DispId(59)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(59)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		/// <summary>
		/// Flags such as this one are int rather than bool, so the control sees exactly the integer
		/// written, and the type lets a getter return any integer, not only 0 or 1.
		/// </summary>
		[DispId(60)]
		public virtual extern int IsRepeatPlay
		{
			[DispId(60)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(60)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(61)]
		public virtual extern int IsHideVScaleBar
		{
			[DispId(61)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(61)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(62)]
		public virtual extern int IsHideHScaleBar
		{
			[DispId(62)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(62)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(63)]
		public virtual extern float CurrentPosition
		{
			[DispId(63)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(63)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(67)]
		public virtual extern float CurAudioEnergy
		{
			[DispId(67)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(67)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(68)]
		public virtual extern int CurrentStatus
		{
			[DispId(68)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(68)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(69)]
		public virtual extern int IsHideMouse
		{
			[DispId(69)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(69)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(82)]
		[ComAliasName("stdole.OLE_COLOR")]
		public virtual extern uint clrSelectBkg
		{
			[DispId(82)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(82)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(85)]
		public virtual extern int IsDrawWav
		{
			[DispId(85)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(85)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(86)]
		public virtual extern int BitRate
		{
			[DispId(86)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(86)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		/// <summary>
		/// Events of _DAudioEditorEvents_Event; the runtime routes them through the event provider.
		/// </summary>
		public virtual extern event _DAudioEditorEvents_EndPlayEventHandler EndPlay;

		/// <summary>
		/// Adding a handler to any of these events subscribes it at the control's connection point
		/// for _DAudioEditorEvents, and removing the handler ends that subscription.
		/// </summary>
		public virtual extern event _DAudioEditorEvents_ChangeSelPosEventHandler ChangeSelPos;

		public virtual extern event _DAudioEditorEvents_ChangeShowPosEventHandler ChangeShowPos;

		public virtual extern event _DAudioEditorEvents_MouseDownEventHandler MouseDown;

		public virtual extern event _DAudioEditorEvents_MouseMoveEventHandler MouseMove;

		public virtual extern event _DAudioEditorEvents_MouseUpEventHandler MouseUp;

		public virtual extern event _DAudioEditorEvents_KeyDownEventHandler KeyDown;

		public virtual extern event _DAudioEditorEvents_KeyPressEventHandler KeyPress;

		public virtual extern event _DAudioEditorEvents_KeyUpEventHandler KeyUp;

		public virtual extern event _DAudioEditorEvents_MessageEventHandler Message;

		public virtual extern event _DAudioEditorEvents_ProgressIndicatorEventHandler ProgressIndicator;

		public virtual extern event _DAudioEditorEvents_ValidShowRangeEventHandler ValidShowRange;

		public virtual extern event _DAudioEditorEvents_NewDataComingEventHandler NewDataComing;

		public virtual extern event _DAudioEditorEvents_IsPCMEventHandler IsPCM;

		/// <summary>
		/// PreserveSig hands back the control's int return value directly instead of turning a
		/// failure HRESULT into an exception, so callers must inspect the result themselves. The
		/// string travels as a BSTR that the marshaler allocates before the call and frees after
		/// it.
		/// </summary>
		[DispId(10)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int OpenFile([MarshalAs(UnmanagedType.BStr)] string szWavFileName);

		[DispId(11)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int SaveFile([MarshalAs(UnmanagedType.BStr)] string szWavFileName);

		/// <summary>
		/// ref short passes the address of a single short, with no length attached. To receive a
		/// block, pass ref to the first element of a short array. The array is pinned only for the
		/// call and must hold everything the control writes for the given position and size.
		/// </summary>
		[DispId(12)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int GetWavData(int lDataPosition, int lDataSize, ref short pDataBuffer);

		[DispId(13)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int ZoomIn();

		[DispId(14)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int ZoomOut();

		/// <summary>
		/// Both positions are passed unchecked, so their order and range are left to the control.
		/// </summary>
		[DispId(15)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int Zoom(int lStartPos, int lEndPos);

		[DispId(16)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int GetStartPos();

		[DispId(17)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int GetEndPos();

		[DispId(18)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int GetStartShowPos();

		[DispId(19)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int GetEndShowPos();

		[DispId(20)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int Play();

		[DispId(21)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int StopPlay();

		[DispId(22)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int Cut();

		[DispId(23)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int Copy();

		[DispId(24)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int Paste();

		[DispId(25)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int Undo();

		[DispId(26)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int Redo();

		[DispId(27)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int Close();

		/// <summary>
		/// Uses the same ref short convention as GetWavData: pass ref to the first element of a
		/// buffer large enough for the header the control writes.
		/// </summary>
		[DispId(28)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int GetWavHeader(ref short pWaveHeader);

		[DispId(29)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int CopyToClipboard();

		[DispId(30)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int PasteFromClipboard();

		[DispId(31)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int SetSelectRange(int lStartPos, int lEndPos);

		[DispId(32)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int SetShowRange(int lStart, int lEnd);

		[DispId(33)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int SetSelectStart(int lStart);

		[DispId(34)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int SetSelectEnd(int lEnd);

		[DispId(35)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int SetShowStart(int lStart);

		[DispId(36)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int SetShowEnd(int lEnd);

		[DispId(37)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int PlayRange(int lStart, int lEnd);

		[DispId(38)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int GetCursorPos();

		[DispId(39)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int SetCursorPos(int lCursorPos);

		[DispId(40)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int PausePlay();

		[DispId(41)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int ResumePlay();

		[DispId(42)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int Delete();

		/// <summary>
		/// With PreserveSig the float is the native return value itself, so this call has no
		/// channel for an error code.
		/// </summary>
		[DispId(43)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern float GetStartValidPercent();

		[DispId(44)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern float GetEndValidPercent();

		[DispId(45)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int Recorder();

		[DispId(46)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int StopRecord();

		[DispId(47)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int ChangeToMp3([MarshalAs(UnmanagedType.BStr)] string szMp3FileName);

		[DispId(48)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int VZoomIn();

		[DispId(49)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int VZoomOut();

		/// <summary>
		/// -552 is the standard DISPID_ABOUTBOX that ActiveX containers invoke to show a control's
		/// about box. The void return means no status reaches the caller.
		/// </summary>
		[DispId(-552)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern void AboutBox();

		[DispId(54)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int Clean();

		[DispId(56)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int OnStatusOfPlay();

		[DispId(57)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern void BackToOrigionHeight();

		/// <summary>
		/// Works like GetWavData but with signed bytes: ref sbyte carries the address of the first
		/// element, and the buffer must be large enough for what the control writes.
		/// </summary>
		[DispId(64)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int GetBufferData(int buffNo, ref sbyte buffData);

		/// <summary>
		/// bufLen is the only length the control receives with the pointer. It must not exceed the
		/// number of array elements from the referenced one onward, or the control reads past the
		/// array.
		/// </summary>
		[DispId(65)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int SetNewBufferData(ref sbyte pBufData, int bufLen);

		/// <summary>
		/// Same pointer-and-length pairing as SetNewBufferData, but the void return gives the
		/// caller no status.
		/// </summary>
		[DispId(66)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern void SetBufferData(ref sbyte pBufData, int nBufLen);

		[DispId(70)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern void HZoom(int zDelta);

		[DispId(71)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int ZoomAll();

		[DispId(72)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern void SetAccuEnabled(int bEnable);

		[DispId(73)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern void SetAccuAttackTime(uint uTime);

		[DispId(74)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern void SetAccuReleaseTime(uint uTime);

		[DispId(75)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern void SetAccuAttackLevel(float nLevel);

		[DispId(76)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern void SetAccuReleaseLevel(float nLevel);

		[DispId(77)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern void SetAGCEnabled(int bEnable);

		[DispId(78)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern void SetAGCLowLevel(float nLevel);

		[DispId(79)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern void SetAGCHighLevel(float nLevel);

		[DispId(80)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern void SetAGCAttackTime(uint uTime);

		[DispId(81)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int SelectMicphone();

		/// <summary>
		/// UnmanagedType.Struct on an object marshals it as a VARIANT. Because the parameter is
		/// ref, the caller's value goes in, and whatever the control leaves there is converted
		/// back. After the call, buffData may therefore hold a different type than before.
		/// </summary>
		[DispId(83)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int GetRecData(int buffNo, [MarshalAs(UnmanagedType.Struct)] ref object buffData);

		[DispId(84)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern void SetSoundInCallBack(ref uint pFunPtr);

		[DispId(87)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int IsCanPlay();

		[DispId(88)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int IsCanRecord();

		[DispId(89)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int GetMixerDevNum();

		/// <summary>
		/// The marshaler copies the returned BSTR into a managed string and frees the native one,
		/// and a null BSTR comes back as null.
		/// </summary>
		[DispId(90)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string GetSoundCardInfo();

		[DispId(91)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int GetRecBufferSize();

		/// <summary>
		/// Unlike the BStr parameters elsewhere, these three paths go as pointers to
		/// null-terminated UTF-16 copies made only for the call. A null string passes a null
		/// pointer.
		/// </summary>
		[DispId(92)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int UniteWaveFile([MarshalAs(UnmanagedType.LPWStr)] string File1, [MarshalAs(UnmanagedType.LPWStr)] string File2, [MarshalAs(UnmanagedType.LPWStr)] string OutFile);
	}
}
