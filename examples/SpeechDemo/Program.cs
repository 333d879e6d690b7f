/*
 * Console demo that either recognizes one audio file or dictates from the microphone for a given
 * number of seconds while printing the volume. It runs a Windows Forms message loop around a
 * hidden control on a background thread. After that control exists, it creates the recognizer and
 * the volume meter and calls their start and stop methods through Control.Invoke, so all of them
 * run on that thread.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using iFlyDotNet;

namespace SpeechDemo
{
    /// <summary>
    /// 示例：SpeechDemo file.wav 识别文件；SpeechDemo --live N 从麦克风听写N秒，同时显示音量
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length < 1 || (args[0] == "--live" && args.Length < 2))
            {
                Console.WriteLine("用法: SpeechDemo file.wav|file.pcm  或  SpeechDemo --live 秒数");
                return;
            }
            // WaveIn 需要一个有消息循环的 Windows Forms 线程
            Control ui = null;
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(() => { ui = new Control(); ui.CreateControl(); ready.Set(); Application.Run(); });
            thread.IsBackground = true;
            thread.Start();
            // WaitOne holds Main until the thread has set ui; calling ui.Invoke before then would
            // use a null reference.
            ready.WaitOne();

            iFlyISR isr = (iFlyISR)ui.Invoke(new Func<iFlyISR>(() => new iFlyISR("appid = demo", "sub = iat, sample_rate = 16000")));
            isr.DataArrived += (s, e) => Console.WriteLine("识别结果: " + e.result);
            isr.RecRunning += (s, e) => { };
            isr.RecEpStates += (s, e) => { };
            isr.ISREnd += (s, e) => Console.WriteLine("识别结束");
            if (args[0] != "--live")
            {
                isr.Audio2Txt(args[0]);
                return;
            }
            MicVolume mic = (MicVolume)ui.Invoke(new Func<MicVolume>(() => new MicVolume()));
            int n = 0;
            // n counts volume updates, so only the first one and every tenth one after it are
            // printed.
            mic.volume_fresh += (s, e) => { if (n++ % 10 == 0) Console.WriteLine("音量: " + e.vol.ToString("0.0")); };
            ui.Invoke(new Action(mic.vol_start));
            ui.Invoke(new Action(isr.iatStart));
            Thread.Sleep(int.Parse(args[1]) * 1000);
            ui.Invoke(new Action(isr.iatStop));
            ui.Invoke(new Action(mic.vol_stop));
        }
    }
}
