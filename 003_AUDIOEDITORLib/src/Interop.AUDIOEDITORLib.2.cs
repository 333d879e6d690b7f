/*
 * Connects a COM object's connection-point events to .NET delegates. The constructor keeps the
 * source object as an IConnectionPointContainer, and the first add_ call runs Init, which looks up
 * one connection point by a fixed interface identifier and starts an empty helper list. Each add_
 * method creates its own sink helper, advises it on that connection point, then stores the
 * returned cookie and the handler on it and appends it to the list. Each remove_ method finds the
 * first helper holding an equal handler for its event, unadvises it by cookie, and releases the
 * connection point when it was the last helper in the list. Every add_ and remove_ method locks on
 * the instance, so their changes to the shared list and connection point do not interleave across
 * threads.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Threading;

namespace AUDIOEDITORLib
{
	[global::System.Runtime.CompilerServices.CompilerGenerated]
	[global::System.Diagnostics.DebuggerStepThrough]
	internal sealed partial class _DAudioEditorEvents_EventProvider : _DAudioEditorEvents_Event, IDisposable
	{
		/// <summary>
		/// Source object given to the constructor; it is read only by Init, each time the
		/// connection point has to be looked up again.
		/// </summary>
		private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

		/// <summary>
		/// One list shared by all event kinds, holding one sink helper per add_ call. It is null
		/// before the first add_ and again after the last helper is removed. Because it is shared,
		/// its count covers every event: with one EndPlay helper and one KeyUp helper, removing the
		/// EndPlay handler sees a count of 2 and keeps the connection point.
		/// </summary>
		private global::System.Collections.ArrayList m_aEventSinkHelpers;

		/// <summary>
		/// Connection point that every sink helper is advised on. Null means not yet set up or
		/// already released, and add_ methods test it to decide whether Init must run first.
		/// </summary>
		private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Subscribes a handler by opening a separate COM connection for it. Adding the same
		/// handler twice gives two helpers and two cookies, and one remove_EndPlay then drops only
		/// the first of them.
		/// </summary>
		public void add_EndPlay(_DAudioEditorEvents_EndPlayEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				// Locks on the instance itself, the lock every add_ and remove_ method takes, so
				// list and connection-point changes do not interleave. lockTaken tells the finally
				// block whether the monitor was entered and so needs exiting.
				Monitor.Enter(obj, ref lockTaken);
				// Lazily sets up the connection point and list on the first subscription, or again
				// after the last remove released them.
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				// A new helper per handler, so each handler has its own cookie and can be
				// unadvised without affecting other subscribers.
				_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = new _DAudioEditorEvents_SinkHelper();
				int pdwCookie = 0;
				// Advise registers the helper as a sink with the COM source and returns a cookie
				// that identifies this connection. If Advise throws, nothing is added to the list
				// and the lock is still released.
				m_ConnectionPoint.Advise(_DAudioEditorEvents_SinkHelper, out pdwCookie);
				// The cookie is the only key remove_EndPlay later needs for Unadvise, so it must
				// be stored on the helper that owns it.
				_DAudioEditorEvents_SinkHelper.m_dwCookie = pdwCookie;
				_DAudioEditorEvents_SinkHelper.m_EndPlayDelegate = handler;
				// Kept in the list so remove methods can find the helper by handler and so the
				// count reflects every live connection.
				m_aEventSinkHelpers.Add(_DAudioEditorEvents_SinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Unsubscribes by scanning the shared list for the first helper whose EndPlay handler
		/// equals the given one. A handler that was never added, or a null list, leaves everything
		/// unchanged without error.
		/// </summary>
		public void remove_EndPlay(_DAudioEditorEvents_EndPlayEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				// Null until the first add_ and again after the last helper was removed, in which
				// case there is nothing to unsubscribe.
				if (m_aEventSinkHelpers != null)
				{
					// count is read once before the loop; after a match the loop breaks, so the
					// list shrinking by RemoveAt does not affect the loop bounds.
					int count = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						do
						{
							_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = (_DAudioEditorEvents_SinkHelper)m_aEventSinkHelpers[index];
							// The null check skips helpers created by other add_ methods, which
							// leave this delegate field empty. Equals compares delegates by target
							// and method, so a new delegate built from the same method and object
							// still matches.
							if (_DAudioEditorEvents_SinkHelper.m_EndPlayDelegate != null && _DAudioEditorEvents_SinkHelper.m_EndPlayDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								// Ends the COM connection with the cookie stored at Advise time,
								// so the source stops calling this helper.
								m_ConnectionPoint.Unadvise(_DAudioEditorEvents_SinkHelper.m_dwCookie);
								// count holds the size before RemoveAt, so a value of 1 means the
								// list is now empty. For example, with one helper: count is 1, the
								// connection point is released and both fields become null, and
								// the next add_ call runs Init again.
								if (count <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								// Only the first matching helper is removed per call, even if the
								// same handler was added more than once.
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Same subscription steps as add_EndPlay, with the handler kept in m_ChangeSelPosDelegate,
		/// the field remove_ChangeSelPos matches on.
		/// </summary>
		public void add_ChangeSelPos(_DAudioEditorEvents_ChangeSelPosEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				// Each ChangeSelPos subscription gets its own helper and cookie, independent of
				// helpers already in the shared list for other events.
				_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = new _DAudioEditorEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(_DAudioEditorEvents_SinkHelper, out pdwCookie);
				_DAudioEditorEvents_SinkHelper.m_dwCookie = pdwCookie;
				_DAudioEditorEvents_SinkHelper.m_ChangeSelPosDelegate = handler;
				m_aEventSinkHelpers.Add(_DAudioEditorEvents_SinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Removes the first helper whose m_ChangeSelPosDelegate equals the handler; helpers for
		/// other events are skipped because that field is null on them.
		/// </summary>
		public void remove_ChangeSelPos(_DAudioEditorEvents_ChangeSelPosEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						do
						{
							_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = (_DAudioEditorEvents_SinkHelper)m_aEventSinkHelpers[index];
							if (_DAudioEditorEvents_SinkHelper.m_ChangeSelPosDelegate != null && _DAudioEditorEvents_SinkHelper.m_ChangeSelPosDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(_DAudioEditorEvents_SinkHelper.m_dwCookie);
								// With helpers from several events in the list, for example three,
								// count is 3 here and the connection point stays open for the
								// remaining two.
								if (count <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Subscribes a ChangeShowPos handler on its own connection, storing it in
		/// m_ChangeShowPosDelegate after Advise has produced the cookie.
		/// </summary>
		public void add_ChangeShowPos(_DAudioEditorEvents_ChangeShowPosEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				// The connection point may have been released by an earlier remove of the last
				// helper; Init then looks it up again and starts a fresh empty list.
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = new _DAudioEditorEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(_DAudioEditorEvents_SinkHelper, out pdwCookie);
				_DAudioEditorEvents_SinkHelper.m_dwCookie = pdwCookie;
				_DAudioEditorEvents_SinkHelper.m_ChangeShowPosDelegate = handler;
				m_aEventSinkHelpers.Add(_DAudioEditorEvents_SinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Unsubscribes a ChangeShowPos handler, matching on m_ChangeShowPosDelegate and unadvising
		/// by that helper's cookie.
		/// </summary>
		public void remove_ChangeShowPos(_DAudioEditorEvents_ChangeShowPosEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						do
						{
							_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = (_DAudioEditorEvents_SinkHelper)m_aEventSinkHelpers[index];
							if (_DAudioEditorEvents_SinkHelper.m_ChangeShowPosDelegate != null && _DAudioEditorEvents_SinkHelper.m_ChangeShowPosDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(_DAudioEditorEvents_SinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Subscribes a MouseDown handler; the shared list grows by one helper per call, whatever
		/// event it serves.
		/// </summary>
		public void add_MouseDown(_DAudioEditorEvents_MouseDownEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = new _DAudioEditorEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(_DAudioEditorEvents_SinkHelper, out pdwCookie);
				_DAudioEditorEvents_SinkHelper.m_dwCookie = pdwCookie;
				_DAudioEditorEvents_SinkHelper.m_MouseDownDelegate = handler;
				m_aEventSinkHelpers.Add(_DAudioEditorEvents_SinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Unsubscribes a MouseDown handler by equality on m_MouseDownDelegate; if no helper
		/// matches, the loop runs to count and changes nothing.
		/// </summary>
		public void remove_MouseDown(_DAudioEditorEvents_MouseDownEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						do
						{
							_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = (_DAudioEditorEvents_SinkHelper)m_aEventSinkHelpers[index];
							if (_DAudioEditorEvents_SinkHelper.m_MouseDownDelegate != null && _DAudioEditorEvents_SinkHelper.m_MouseDownDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(_DAudioEditorEvents_SinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Subscribes a MouseMove handler through its own advised helper, with the handler in
		/// m_MouseMoveDelegate.
		/// </summary>
		public void add_MouseMove(_DAudioEditorEvents_MouseMoveEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = new _DAudioEditorEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(_DAudioEditorEvents_SinkHelper, out pdwCookie);
				_DAudioEditorEvents_SinkHelper.m_dwCookie = pdwCookie;
				_DAudioEditorEvents_SinkHelper.m_MouseMoveDelegate = handler;
				m_aEventSinkHelpers.Add(_DAudioEditorEvents_SinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Unsubscribes a MouseMove handler; the loop stops at the first match, and a removal that
		/// empties the list also releases the connection point.
		/// </summary>
		public void remove_MouseMove(_DAudioEditorEvents_MouseMoveEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						do
						{
							_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = (_DAudioEditorEvents_SinkHelper)m_aEventSinkHelpers[index];
							if (_DAudioEditorEvents_SinkHelper.m_MouseMoveDelegate != null && _DAudioEditorEvents_SinkHelper.m_MouseMoveDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(_DAudioEditorEvents_SinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Subscribes a MouseUp handler, first running Init if no connection point is open.
		/// </summary>
		public void add_MouseUp(_DAudioEditorEvents_MouseUpEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = new _DAudioEditorEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(_DAudioEditorEvents_SinkHelper, out pdwCookie);
				_DAudioEditorEvents_SinkHelper.m_dwCookie = pdwCookie;
				_DAudioEditorEvents_SinkHelper.m_MouseUpDelegate = handler;
				m_aEventSinkHelpers.Add(_DAudioEditorEvents_SinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Unsubscribes a MouseUp handler by comparing m_MouseUpDelegate on each helper in list
		/// order.
		/// </summary>
		public void remove_MouseUp(_DAudioEditorEvents_MouseUpEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						do
						{
							_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = (_DAudioEditorEvents_SinkHelper)m_aEventSinkHelpers[index];
							if (_DAudioEditorEvents_SinkHelper.m_MouseUpDelegate != null && _DAudioEditorEvents_SinkHelper.m_MouseUpDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(_DAudioEditorEvents_SinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Subscribes a KeyDown handler; its cookie and m_KeyDownDelegate are set on the helper
		/// before the helper is appended to the list.
		/// </summary>
		public void add_KeyDown(_DAudioEditorEvents_KeyDownEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = new _DAudioEditorEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(_DAudioEditorEvents_SinkHelper, out pdwCookie);
				_DAudioEditorEvents_SinkHelper.m_dwCookie = pdwCookie;
				_DAudioEditorEvents_SinkHelper.m_KeyDownDelegate = handler;
				m_aEventSinkHelpers.Add(_DAudioEditorEvents_SinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Unsubscribes a KeyDown handler; RemoveAt runs before Unadvise, so the helper has already
		/// left the list if Unadvise throws.
		/// </summary>
		public void remove_KeyDown(_DAudioEditorEvents_KeyDownEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						do
						{
							_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = (_DAudioEditorEvents_SinkHelper)m_aEventSinkHelpers[index];
							if (_DAudioEditorEvents_SinkHelper.m_KeyDownDelegate != null && _DAudioEditorEvents_SinkHelper.m_KeyDownDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(_DAudioEditorEvents_SinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Subscribes a KeyPress handler on a separate connection identified by its own cookie.
		/// </summary>
		public void add_KeyPress(_DAudioEditorEvents_KeyPressEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = new _DAudioEditorEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(_DAudioEditorEvents_SinkHelper, out pdwCookie);
				_DAudioEditorEvents_SinkHelper.m_dwCookie = pdwCookie;
				_DAudioEditorEvents_SinkHelper.m_KeyPressDelegate = handler;
				m_aEventSinkHelpers.Add(_DAudioEditorEvents_SinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Unsubscribes a KeyPress handler by matching m_KeyPressDelegate and unadvising by the
		/// matched helper's cookie.
		/// </summary>
		public void remove_KeyPress(_DAudioEditorEvents_KeyPressEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						do
						{
							_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = (_DAudioEditorEvents_SinkHelper)m_aEventSinkHelpers[index];
							if (_DAudioEditorEvents_SinkHelper.m_KeyPressDelegate != null && _DAudioEditorEvents_SinkHelper.m_KeyPressDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(_DAudioEditorEvents_SinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Subscribes a KeyUp handler, storing it in m_KeyUpDelegate on a newly advised helper.
		/// </summary>
		public void add_KeyUp(_DAudioEditorEvents_KeyUpEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = new _DAudioEditorEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(_DAudioEditorEvents_SinkHelper, out pdwCookie);
				_DAudioEditorEvents_SinkHelper.m_dwCookie = pdwCookie;
				_DAudioEditorEvents_SinkHelper.m_KeyUpDelegate = handler;
				m_aEventSinkHelpers.Add(_DAudioEditorEvents_SinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Unsubscribes a KeyUp handler; helpers registered by other add_ methods are passed over
		/// because their m_KeyUpDelegate is null.
		/// </summary>
		public void remove_KeyUp(_DAudioEditorEvents_KeyUpEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						do
						{
							_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = (_DAudioEditorEvents_SinkHelper)m_aEventSinkHelpers[index];
							if (_DAudioEditorEvents_SinkHelper.m_KeyUpDelegate != null && _DAudioEditorEvents_SinkHelper.m_KeyUpDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(_DAudioEditorEvents_SinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Subscribes a Message handler, kept in m_MessageDelegate on its own helper.
		/// </summary>
		public void add_Message(_DAudioEditorEvents_MessageEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = new _DAudioEditorEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(_DAudioEditorEvents_SinkHelper, out pdwCookie);
				_DAudioEditorEvents_SinkHelper.m_dwCookie = pdwCookie;
				_DAudioEditorEvents_SinkHelper.m_MessageDelegate = handler;
				m_aEventSinkHelpers.Add(_DAudioEditorEvents_SinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Unsubscribes a Message handler, removing at most one helper per call.
		/// </summary>
		public void remove_Message(_DAudioEditorEvents_MessageEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						do
						{
							_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = (_DAudioEditorEvents_SinkHelper)m_aEventSinkHelpers[index];
							if (_DAudioEditorEvents_SinkHelper.m_MessageDelegate != null && _DAudioEditorEvents_SinkHelper.m_MessageDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(_DAudioEditorEvents_SinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Subscribes a ProgressIndicator handler, giving it a dedicated connection and cookie.
		/// </summary>
		public void add_ProgressIndicator(_DAudioEditorEvents_ProgressIndicatorEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = new _DAudioEditorEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(_DAudioEditorEvents_SinkHelper, out pdwCookie);
				_DAudioEditorEvents_SinkHelper.m_dwCookie = pdwCookie;
				_DAudioEditorEvents_SinkHelper.m_ProgressIndicatorDelegate = handler;
				m_aEventSinkHelpers.Add(_DAudioEditorEvents_SinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Unsubscribes a ProgressIndicator handler by equality on m_ProgressIndicatorDelegate,
		/// releasing the connection point when it was the last helper of any kind.
		/// </summary>
		public void remove_ProgressIndicator(_DAudioEditorEvents_ProgressIndicatorEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						do
						{
							_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = (_DAudioEditorEvents_SinkHelper)m_aEventSinkHelpers[index];
							if (_DAudioEditorEvents_SinkHelper.m_ProgressIndicatorDelegate != null && _DAudioEditorEvents_SinkHelper.m_ProgressIndicatorDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(_DAudioEditorEvents_SinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Subscribes a ValidShowRange handler, with the handler in m_ValidShowRangeDelegate.
		/// </summary>
		public void add_ValidShowRange(_DAudioEditorEvents_ValidShowRangeEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = new _DAudioEditorEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(_DAudioEditorEvents_SinkHelper, out pdwCookie);
				_DAudioEditorEvents_SinkHelper.m_dwCookie = pdwCookie;
				_DAudioEditorEvents_SinkHelper.m_ValidShowRangeDelegate = handler;
				m_aEventSinkHelpers.Add(_DAudioEditorEvents_SinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Unsubscribes a ValidShowRange handler; a null list or no matching helper leaves the
		/// state as it was.
		/// </summary>
		public void remove_ValidShowRange(_DAudioEditorEvents_ValidShowRangeEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						do
						{
							_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = (_DAudioEditorEvents_SinkHelper)m_aEventSinkHelpers[index];
							if (_DAudioEditorEvents_SinkHelper.m_ValidShowRangeDelegate != null && _DAudioEditorEvents_SinkHelper.m_ValidShowRangeDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(_DAudioEditorEvents_SinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Subscribes a NewDataComing handler through its own advised helper, storing the handler
		/// in m_NewDataComingDelegate.
		/// </summary>
		public void add_NewDataComing(_DAudioEditorEvents_NewDataComingEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = new _DAudioEditorEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(_DAudioEditorEvents_SinkHelper, out pdwCookie);
				_DAudioEditorEvents_SinkHelper.m_dwCookie = pdwCookie;
				_DAudioEditorEvents_SinkHelper.m_NewDataComingDelegate = handler;
				m_aEventSinkHelpers.Add(_DAudioEditorEvents_SinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Unsubscribes a NewDataComing handler by matching m_NewDataComingDelegate on each helper
		/// in list order.
		/// </summary>
		public void remove_NewDataComing(_DAudioEditorEvents_NewDataComingEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						do
						{
							_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = (_DAudioEditorEvents_SinkHelper)m_aEventSinkHelpers[index];
							if (_DAudioEditorEvents_SinkHelper.m_NewDataComingDelegate != null && _DAudioEditorEvents_SinkHelper.m_NewDataComingDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(_DAudioEditorEvents_SinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Subscribes an IsPCM handler, keeping it in m_IsPCMDelegate on a new helper appended to
		/// the shared list.
		/// </summary>
		public void add_IsPCM(_DAudioEditorEvents_IsPCMEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = new _DAudioEditorEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(_DAudioEditorEvents_SinkHelper, out pdwCookie);
				_DAudioEditorEvents_SinkHelper.m_dwCookie = pdwCookie;
				_DAudioEditorEvents_SinkHelper.m_IsPCMDelegate = handler;
				m_aEventSinkHelpers.Add(_DAudioEditorEvents_SinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Unsubscribes an IsPCM handler; the same count rule applies, so only the removal of the
		/// very last helper releases the connection point.
		/// </summary>
		public void remove_IsPCM(_DAudioEditorEvents_IsPCMEventHandler handler)
		{
			object obj = this;
			bool lockTaken = default(bool);
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						do
						{
							_DAudioEditorEvents_SinkHelper _DAudioEditorEvents_SinkHelper = (_DAudioEditorEvents_SinkHelper)m_aEventSinkHelpers[index];
							if (_DAudioEditorEvents_SinkHelper.m_IsPCMDelegate != null && _DAudioEditorEvents_SinkHelper.m_IsPCMDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(_DAudioEditorEvents_SinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Takes the event source and only stores it; the connection point is not looked up until
		/// the first add_ call.
		/// </summary>
		public _DAudioEditorEvents_EventProvider(object connectionPointContainer)
		{
			// For a COM object this cast queries for IConnectionPointContainer and throws
			// InvalidCastException if the object does not provide it.
			m_ConnectionPointContainer = (global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)connectionPointContainer;
		}

		/// <summary>
		/// Looks up the connection point and creates an empty helper list. It is called only from
		/// add_ methods, under the instance lock, when m_ConnectionPoint is null.
		/// </summary>
		private void Init()
		{
			global::System.Runtime.InteropServices.ComTypes.IConnectionPoint ppCP = null;
			// Fixed 16-byte interface identifier passed to FindConnectionPoint to choose which
			// connection point the container returns.
			Guid riid = new Guid(new byte[16]
			{
				91,
				230,
				107,
				242,
				137,
				56,
				187,
				75,
				155,
				74,
				51,
				95,
				202,
				221,
				178,
				226
			});
			// A failing lookup surfaces as an exception here, leaving m_ConnectionPoint null, so
			// the calling add_ method exits through its finally block without creating a helper.
			m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
			m_ConnectionPoint = (global::System.Runtime.InteropServices.ComTypes.IConnectionPoint)ppCP;
			// A fresh list on each Init, so helpers from a released connection point are never
			// mixed with those of a new one.
			m_aEventSinkHelpers = new global::System.Collections.ArrayList();
		}

		/// <summary>
		/// Invokes the instance's Finalize method through reflection, then suppresses finalization
		/// so the runtime does not run it again later.
		/// </summary>
		public void Dispose()
		{
			// MethodInfo.Invoke dispatches virtually, so an override of Finalize on this class is
			// the method that runs, not the empty Object version.
			typeof(object).GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null);
			// Must follow the Finalize call; otherwise the garbage collector would run
			// finalization a second time on this instance.
			GC.SuppressFinalize(this);
		}
	}
}
