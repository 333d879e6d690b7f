/*
 * Implements the event interface _DAudioEditorEvents_Event explicitly, so these events can be
 * reached only through a reference of that interface type, not through the provider class itself.
 * No event keeps a delegate of its own: subscribing and unsubscribing go straight to the matching
 * add_ and remove_ methods, which hold whatever handler list and control connection exist. An
 * event added to the interface needs its own accessor pair here, or the class no longer compiles.
 */
namespace AUDIOEDITORLib
{
	/// <summary>
	/// The events of _DAudioEditorEvents_Event, each accessor handing on to the add_ and remove_
	/// methods of the other part of this class.
	/// </summary>
	internal sealed partial class _DAudioEditorEvents_EventProvider
	{
		event _DAudioEditorEvents_EndPlayEventHandler _DAudioEditorEvents_Event.EndPlay
		{
			// The handler is passed on unchanged; whether null or a handler added twice is
			// accepted is decided by add_EndPlay, not by this accessor.
			add { add_EndPlay(value); }
			remove { remove_EndPlay(value); }
		}

		event _DAudioEditorEvents_ChangeSelPosEventHandler _DAudioEditorEvents_Event.ChangeSelPos
		{
			add { add_ChangeSelPos(value); }
			remove { remove_ChangeSelPos(value); }
		}

		event _DAudioEditorEvents_ChangeShowPosEventHandler _DAudioEditorEvents_Event.ChangeShowPos
		{
			add { add_ChangeShowPos(value); }
			remove { remove_ChangeShowPos(value); }
		}

		event _DAudioEditorEvents_MouseDownEventHandler _DAudioEditorEvents_Event.MouseDown
		{
			add { add_MouseDown(value); }
			remove { remove_MouseDown(value); }
		}

		event _DAudioEditorEvents_MouseMoveEventHandler _DAudioEditorEvents_Event.MouseMove
		{
			add { add_MouseMove(value); }
			remove { remove_MouseMove(value); }
		}

		event _DAudioEditorEvents_MouseUpEventHandler _DAudioEditorEvents_Event.MouseUp
		{
			add { add_MouseUp(value); }
			remove { remove_MouseUp(value); }
		}

		event _DAudioEditorEvents_KeyDownEventHandler _DAudioEditorEvents_Event.KeyDown
		{
			add { add_KeyDown(value); }
			remove { remove_KeyDown(value); }
		}

		event _DAudioEditorEvents_KeyPressEventHandler _DAudioEditorEvents_Event.KeyPress
		{
			add { add_KeyPress(value); }
			remove { remove_KeyPress(value); }
		}

		event _DAudioEditorEvents_KeyUpEventHandler _DAudioEditorEvents_Event.KeyUp
		{
			add { add_KeyUp(value); }
			remove { remove_KeyUp(value); }
		}

		event _DAudioEditorEvents_MessageEventHandler _DAudioEditorEvents_Event.Message
		{
			add { add_Message(value); }
			remove { remove_Message(value); }
		}

		event _DAudioEditorEvents_ProgressIndicatorEventHandler _DAudioEditorEvents_Event.ProgressIndicator
		{
			add { add_ProgressIndicator(value); }
			remove { remove_ProgressIndicator(value); }
		}

		event _DAudioEditorEvents_ValidShowRangeEventHandler _DAudioEditorEvents_Event.ValidShowRange
		{
			add { add_ValidShowRange(value); }
			remove { remove_ValidShowRange(value); }
		}

		event _DAudioEditorEvents_NewDataComingEventHandler _DAudioEditorEvents_Event.NewDataComing
		{
			add { add_NewDataComing(value); }
			remove { remove_NewDataComing(value); }
		}

		event _DAudioEditorEvents_IsPCMEventHandler _DAudioEditorEvents_Event.IsPCM
		{
			add { add_IsPCM(value); }
			remove { remove_IsPCM(value); }
		}
	}
}
