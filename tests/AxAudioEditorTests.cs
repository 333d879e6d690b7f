using System;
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
                new AxAudioEditorEventMulticaster(editor).ChangeSelPos(10, 250);
                Assert.Same(editor, sender);
                Assert.Equal(10, args.lStart);
                Assert.Equal(250, args.lEnd);
            }
        }
    }
}
