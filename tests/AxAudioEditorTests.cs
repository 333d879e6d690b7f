/*
 * Checks that the Windows Forms wrapper of the audio editor turns each control callback into a
 * .NET event. A multicaster built over the editor plays the part of the ActiveX control and calls
 * the callbacks directly. Handlers receive the editor as sender and the callback arguments in
 * event-args objects. Changes that key handlers make to those objects flow back to the caller
 * through ref parameters. The last test shows that members touching the control fail while no
 * ActiveX instance stands behind the wrapper.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AxAUDIOEDITORLib;
using Xunit;

namespace Tests
{
    public class AxAudioEditorTests
    {
        [Fact]
        public void ChangeSelPosCallbackReachesHandlerWithControlAsSender()
        {
            using (AxAudioEditor editor = new AxAudioEditor())
            {
                object sender = null;
                _DAudioEditorEvents_ChangeSelPosEvent args = null;
                editor.ChangeSelPos += (s, e) => { sender = s; args = e; };
                // Calling the multicaster directly stands in for the control firing ChangeSelPos.
                new AxAudioEditorEventMulticaster(editor).ChangeSelPos(10, 250);
                Assert.Same(editor, sender);
                Assert.Equal(10, args.lStart);
                Assert.Equal(250, args.lEnd);
            }
        }

        [Fact]
        public void EveryCallbackReachesItsEventWithTheCallbackArguments()
        {
            using (AxAudioEditor editor = new AxAudioEditor())
            {
                List<string> seen = new List<string>();
                // EndPlay and IsPCM carry no data, so only the sender is checked for them.
                editor.EndPlay += (s, e) => seen.Add("EndPlay " + (s == editor));
                editor.ChangeShowPos += (s, e) => seen.Add("ChangeShowPos " + e.lStart + " " + e.lEnd);
                editor.MouseDownEvent += (s, e) => seen.Add("MouseDown " + e.button + " " + e.shift + " " + e.x + " " + e.y);
                editor.MouseMoveEvent += (s, e) => seen.Add("MouseMove " + e.button + " " + e.shift + " " + e.x + " " + e.y);
                editor.MouseUpEvent += (s, e) => seen.Add("MouseUp " + e.button + " " + e.shift + " " + e.x + " " + e.y);
                editor.Message += (s, e) => seen.Add("Message " + e.pMessage);
                editor.ProgressIndicator += (s, e) => seen.Add("ProgressIndicator " + e.lPos + " " + e.lStep + " " + e.lTotal);
                editor.ValidShowRange += (s, e) => seen.Add("ValidShowRange " + e.fStartPer + " " + e.fEndPer);
                editor.NewDataComing += (s, e) => seen.Add("NewDataComing " + e.bufNum);
                editor.IsPCM += (s, e) => seen.Add("IsPCM " + (s == editor));
                AxAudioEditorEventMulticaster m = new AxAudioEditorEventMulticaster(editor);
                m.EndPlay();
                m.ChangeShowPos(3, 4);
                m.MouseDown(1, 2, 30, 40);
                m.MouseMove(0, 1, 31, 41);
                m.MouseUp(2, 0, 32, 42);
                m.Message("hello");
                m.ProgressIndicator(5, 1, 10);
                m.ValidShowRange(0.25f, 0.75f);
                m.NewDataComing(7);
                m.IsPCM();
                // The list order matches the call order, so each callback has raised its event
                // before the next call starts.
                Assert.Equal(new[] { "EndPlay True", "ChangeShowPos 3 4", "MouseDown 1 2 30 40", "MouseMove 0 1 31 41",
                    "MouseUp 2 0 32 42", "Message hello", "ProgressIndicator 5 1 10", "ValidShowRange 0.25 0.75",
                    "NewDataComing 7", "IsPCM True" }, seen);
            }
        }

        [Fact]
        public void KeyHandlersChangeTheKeyGivenBackToTheCaller()
        {
            using (AxAudioEditor editor = new AxAudioEditor())
            {
                AxAudioEditorEventMulticaster m = new AxAudioEditorEventMulticaster(editor);
                // With no handler attached, the key value is passed back unchanged.
                short key = 65;
                m.KeyDown(ref key, 0);
                Assert.Equal(65, key);
                editor.KeyDownEvent += (s, e) => { Assert.Equal(1, e.shift); e.keyCode = 0; };
                editor.KeyPressEvent += (s, e) => e.keyAscii = (short)(e.keyAscii + 1);
                editor.KeyUpEvent += (s, e) => e.keyCode = 13;
                // Handlers edit the event args, and the multicaster copies keyCode or keyAscii
                // back into key. KeyDown sets it to 0, KeyPress turns 97 into 98, and KeyUp sets
                // it to 13.
                m.KeyDown(ref key, 1);
                Assert.Equal(0, key);
                key = 97;
                m.KeyPress(ref key);
                Assert.Equal(98, key);
                m.KeyUp(ref key, 0);
                Assert.Equal(13, key);
            }
        }

        [Fact]
        public void RemovedHandlerNoLongerRunsAndNoHandlerDoesNothing()
        {
            using (AxAudioEditor editor = new AxAudioEditor())
            {
                int calls = 0;
                EventHandler h = (s, e) => calls++;
                AxAudioEditorEventMulticaster m = new AxAudioEditorEventMulticaster(editor);
                // This first call runs with no handler and must not throw. Only the second call,
                // made while h is attached, counts.
                m.EndPlay();
                editor.EndPlay += h;
                m.EndPlay();
                editor.EndPlay -= h;
                m.EndPlay();
                Assert.Equal(1, calls);
            }
        }

        [Fact]
        public void MembersThrowInvalidActiveXStateBeforeTheControlIsAttached()
        {
            // The editor is only constructed and never placed on a form, so no ActiveX instance
            // exists behind it.
            using (AxAudioEditor editor = new AxAudioEditor())
            {
                AxHost.InvalidActiveXStateException get = Assert.Throws<AxHost.InvalidActiveXStateException>(() => editor.Volume);
                // The exception text names the member that was touched: here the Volume getter,
                // and below OpenFile. Property setters throw as well.
                Assert.Contains("Volume", get.ToString());
                Assert.Throws<AxHost.InvalidActiveXStateException>(() => editor.clrWavForm = System.Drawing.Color.Red);
                AxHost.InvalidActiveXStateException call = Assert.Throws<AxHost.InvalidActiveXStateException>(() => editor.OpenFile("a.wav"));
                Assert.Contains("OpenFile", call.ToString());
            }
        }
    }
}
