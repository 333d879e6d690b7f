using System;
using System.Threading;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// A thread with a Windows Forms synchronization context and message loop, as NAudio's
    /// window-callback WaveIn needs; Run executes code on it. There is one for the whole run: under
    /// Mono a second message loop started after the first has ended never ends.
    /// </summary>
    sealed class WinFormsThread
    {
        public static readonly WinFormsThread Shared = new WinFormsThread();

        readonly Thread thread;
        Control control;

        WinFormsThread()
        {
            ManualResetEvent ready = new ManualResetEvent(false);
            thread = new Thread(() =>
            {
                control = new Control();
                control.CreateControl();
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
        }

        public T Run<T>(Func<T> f)
        {
            return (T)control.Invoke(f);
        }

        public void Run(Action a)
        {
            control.Invoke(a);
        }
    }
}
