/*
 * Tests the generated COM event interop for the audio editor without a real COM object. The first
 * test calls a sink helper directly through the event interface. The second test drives an event
 * provider against hand-written connection point fakes, which record the requested interface, hand
 * out cookies and track advised and unadvised sinks.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;
using AUDIOEDITORLib;
using Xunit;

namespace Tests
{
    public class AudioEditorInteropTests
    {
        [Fact]
        public void SinkHelperForwardsEachEventToItsDelegate()
        {
            _DAudioEditorEvents_SinkHelper sink = new _DAudioEditorEvents_SinkHelper();
            List<string> seen = new List<string>();
            short k = 10;
            // No delegate is set yet, so this call must return without throwing and must leave k
            // at 10.
            sink.KeyDown(ref k, 0);
            Assert.Equal(10, k);
            sink.m_EndPlayDelegate = () => seen.Add("EndPlay");
            sink.m_ChangeSelPosDelegate = (a, b) => seen.Add("ChangeSelPos " + a + " " + b);
            sink.m_MouseUpDelegate = (b, s, x, y) => seen.Add("MouseUp " + b + s + x + y);
            sink.m_MessageDelegate = t => seen.Add("Message " + t);
            sink.m_ProgressIndicatorDelegate = (p, s, t) => seen.Add("Progress " + p + s + t);
            sink.m_ValidShowRangeDelegate = (a, b) => seen.Add("Range " + a + " " + b);
            sink.m_NewDataComingDelegate = n => seen.Add("NewData " + n);
            sink.m_IsPCMDelegate = () => seen.Add("IsPCM");
            // The ref parameters let a delegate write back to the caller's variable. With k at 10
            // and a shift of 5, KeyDown below gives 15; KeyPress then sets 0 and KeyUp sets 99.
            sink.m_KeyDownDelegate = (ref short c, short s) => c = (short)(c + s);
            sink.m_KeyPressDelegate = (ref short a) => a = 0;
            sink.m_KeyUpDelegate = (ref short c, short s) => c = 99;
            // The sink is reached through the event interface, the same way an event source calls
            // it.
            _DAudioEditorEvents events = sink;
            events.EndPlay();
            events.ChangeSelPos(1, 2);
            events.MouseUp(1, 2, 3, 4);
            events.Message("m");
            events.ProgressIndicator(1, 2, 3);
            events.ValidShowRange(0.5f, 1f);
            events.NewDataComing(4);
            events.IsPCM();
            Assert.Equal(new[] { "EndPlay", "ChangeSelPos 1 2", "MouseUp 1234", "Message m", "Progress 123", "Range 0.5 1", "NewData 4", "IsPCM" }, seen);
            events.KeyDown(ref k, 5);
            Assert.Equal(15, k);
            events.KeyPress(ref k);
            Assert.Equal(0, k);
            events.KeyUp(ref k, 0);
            Assert.Equal(99, k);
        }

        /// <summary>
        /// Fake connection point: cookies start at 100 and go up by one per Advise. Each cookie
        /// maps to the sink it was given until Unadvise removes it.
        /// </summary>
        class Point : IConnectionPoint
        {
            public Guid Asked;
            public Dictionary<int, object> Sinks = new Dictionary<int, object>();
            public List<int> Unadvised = new List<int>();
            int next = 100;
            public void Advise(object pUnkSink, out int pdwCookie) { pdwCookie = next++; Sinks[pdwCookie] = pUnkSink; }
            public void Unadvise(int dwCookie) { Unadvised.Add(dwCookie); Sinks.Remove(dwCookie); }
            public void GetConnectionInterface(out Guid pIID) { pIID = Asked; }
            public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { ppCPC = null; }
            public void EnumConnections(out IEnumConnections ppEnum) { ppEnum = null; }
        }

        class Container : IConnectionPointContainer
        {
            public Point Point = new Point();
            public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { ppEnum = null; }
            /// <summary>
            /// Records the requested interface ID so the test can check which event interface the
            /// provider asked for.
            /// </summary>
            public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { Point.Asked = riid; ppCP = Point; }
        }

        [Fact]
        public void EventProviderAdvisesASinkPerHandlerAndUnadvisesItsCookie()
        {
            Container container = new Container();
            _DAudioEditorEvents_Event provider = new _DAudioEditorEvents_EventProvider(container);
            int ends = 0;
            string message = null;
            _DAudioEditorEvents_EndPlayEventHandler onEnd = () => ends++;
            provider.EndPlay += onEnd;
            provider.Message += t => message = t;
            Assert.Equal(typeof(_DAudioEditorEvents).GUID, container.Point.Asked);
            // There is one advised sink per added handler: EndPlay got cookie 100 and Message got
            // cookie 101.
            Assert.Equal(2, container.Point.Sinks.Count);
            // Both events are raised on every sink. ends staying at 1 shows that each sink
            // forwards only the event whose handler created it.
            foreach (object sink in container.Point.Sinks.Values)
            {
                ((_DAudioEditorEvents)sink).EndPlay();
                ((_DAudioEditorEvents)sink).Message("hi");
            }
            Assert.Equal(1, ends);
            Assert.Equal("hi", message);
            // Removing the EndPlay handler must unadvise cookie 100 and leave the Message sink,
            // cookie 101, in place.
            provider.EndPlay -= onEnd;
            Assert.Equal(new[] { 100 }, container.Point.Unadvised);
            Assert.Equal(new[] { 101 }, container.Point.Sinks.Keys);
        }
    }
}
