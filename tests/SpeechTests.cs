/*
 * Tests iFlyISR speech recognition on speech made by espeak-ng and resampled by sox. Audio comes
 * either from files through Audio2Txt and Audio2TxtAsync or from the microphone, fed by the
 * WAVEIN_STANDIN_FILE environment variable. Recognizer builds the recognizer on the shared Windows
 * Forms thread and records every event it raises, so tests can check text, heartbeat messages,
 * endpoint states, how often ISREnd fired and on which thread. Live dictation calls iatStart,
 * iatStop and StopRecoding on that same thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using iFlyDotNet;
using Xunit;

namespace Tests
{
    public class SpeechTests
    {
        const string Sentence = "hello world, this is a simple test of speech recognition";
        /// <summary>
        /// Session parameters given to every new iFlyISR here: English dictation at 16 kHz with
        /// plain-text results.
        /// </summary>
        const string SessionParams = "sub = iat, language = en_us, sample_rate = 16000, result_type = plain";

        static void Run(string file, string args)
        {
            // UseShellExecute is false so the tool runs directly and its exit code can be read;
            // any nonzero code fails the test.
            Process p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false });
            p.WaitForExit();
            Assert.Equal(0, p.ExitCode);
        }

        // Speech from espeak-ng at 16 kHz mono 16-bit, with the given seconds of silence before and after.
        public static string Speech(string dir, double before, double after)
        {
            // The output name carries the padding, such as speech0.3-0.5.wav, so differently
            // padded files in one directory do not overwrite each other; espeak.wav is rewritten
            // on each call.
            string raw = Path.Combine(dir, "espeak.wav"), wav = Path.Combine(dir, "speech" + before + "-" + after + ".wav");
            Run("espeak-ng", "-w \"" + raw + "\" \"" + Sentence + "\"");
            // sox converts to 16 kHz, one channel and 16 bits, and pads the given seconds of
            // silence at the start and end.
            Run("sox", "\"" + raw + "\" -r 16000 -c 1 -b 16 \"" + wav + "\" pad " + before + " " + after);
            return wav;
        }

        // An iFlyISR made on the Windows Forms thread, recording what its events report.
        class Recognizer
        {
            public iFlyISR Isr;
            public List<string> Texts = new List<string>();
            public List<string> Beats = new List<string>();
            public List<bool> EpStates = new List<bool>();
            public ManualResetEvent Ended = new ManualResetEvent(false);
            /// <summary>
            /// EndThread and TextThread hold the managed thread id of the latest ISREnd and
            /// DataArrived handler call.
            /// </summary>
            public int EndCount, EndThread, TextThread;

            public Recognizer()
            {
                // Run creates the object on the Windows Forms thread and returns it to the caller.
                Isr = WinFormsThread.Shared.Run(() => new iFlyISR("appid = test", SessionParams));
                // Handlers may run on other threads, so list updates are locked, EndCount is
                // raised with Interlocked and Ended lets a test wait for the end.
                Isr.DataArrived += (s, e) => { lock (Texts) Texts.Add(e.result); TextThread = Thread.CurrentThread.ManagedThreadId; };
                Isr.RecRunning += (s, e) => { lock (Beats) Beats.Add(e.result); };
                Isr.RecEpStates += (s, e) => { lock (EpStates) EpStates.Add(e); };
                Isr.ISREnd += (s, e) => { Interlocked.Increment(ref EndCount); EndThread = Thread.CurrentThread.ManagedThreadId; Ended.Set(); };
            }

            /// <summary>
            /// Joins all result pieces in arrival order into one string.
            /// </summary>
            public string Text { get { lock (Texts) return string.Concat(Texts); } }
        }

        static void AssertWords(string text)
        {
            // Recognised wording may vary, so only the presence of a lowercase word is required.
            Assert.Matches("[a-z]+", text);
        }

        [Fact]
        public void ConstructorListsTheStandInMicrophoneAndInitialisesTheEngine()
        {
            // Console output is captured for the constructor only and restored in finally even if
            // it throws.
            TextWriter old = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try { new Recognizer(); }
            finally { Console.SetOut(old); }
            // The constructor is expected to print the device list, with the file-fed microphone
            // as device 0.
            Assert.Contains("Device 0: Stand-in microphone (file), 2 channels", output.ToString());
        }

        [Fact]
        public void Audio2TxtRecognisesAWavAndAPcmFile()
        {
            string dir = TestSupport.TempDir();
            string wav = Speech(dir, 0.3, 0.5);
            string pcm = Path.Combine(dir, "speech.pcm");
            // Dropping the first 44 bytes, the WAV header, leaves the raw PCM samples.
            File.WriteAllBytes(pcm, File.ReadAllBytes(wav).Skip(44).ToArray());
            // One recognizer for both files: the engine is ready again after each file.
            Recognizer r = new Recognizer();
            foreach (string input in new[] { wav, pcm })
            {
                // Texts are cleared per file so Text holds only this file's result, while EndCount
                // keeps counting: 1 after the wav, 2 after the pcm.
                lock (r.Texts) r.Texts.Clear();
                string outFile = input + ".txt";
                r.Isr.Audio2Txt(input, outFile);
                AssertWords(r.Text);
                // The written file must hold exactly the text raised through DataArrived.
                Assert.Equal(r.Text, File.ReadAllText(outFile));
                Assert.Equal(input == wav ? 1 : 2, r.EndCount);
            }
        }

        [Fact]
        public void Audio2TxtEndsWithoutWordsForSilenceAMissingFileOrAnotherExtension()
        {
            string dir = TestSupport.TempDir();
            // Two seconds of zero samples from the tone writer.
            string silence = MicVolumeTests.WriteTone(Path.Combine(dir, "silence.wav"), 2, 0);
            Recognizer r = new Recognizer();
            r.Isr.Audio2Txt(silence, silence + ".txt");
            Assert.Empty(r.Texts);
            Assert.Equal("", File.ReadAllText(silence + ".txt"));

            string mp3 = Path.Combine(dir, "speech.mp3");
            File.WriteAllBytes(mp3, new byte[100]);
            // Each bad input gets a fresh Recognizer so EndCount starts at 0; ISREnd must still
            // fire once, and no output file may be written.
            foreach (string input in new[] { Path.Combine(dir, "missing.wav"), mp3 })
            {
                r = new Recognizer();
                TextWriter old = Console.Out;
                StringWriter output = new StringWriter();
                Console.SetOut(output);
                try { r.Isr.Audio2Txt(input, input + ".txt"); }
                finally { Console.SetOut(old); }
                // A .mp3 name must print one fixed message and the missing .wav another.
                Assert.Contains(input.EndsWith(".mp3") ? "音频文件格式不对！" : "不存在！", output.ToString());
                Assert.Equal(1, r.EndCount);
                Assert.False(File.Exists(input + ".txt"));
            }
        }

        [Fact]
        public void Audio2TxtAsyncRecognisesOffTheCallersThread()
        {
            string wav = Speech(TestSupport.TempDir(), 0.3, 0.5);
            Recognizer r = new Recognizer();
            // Audio2TxtAsync returns at once; the test waits up to 60 s for ISREnd.
            r.Isr.Audio2TxtAsync(wav, wav + ".txt");
            Assert.True(r.Ended.WaitOne(60000));
            AssertWords(r.Text);
            Assert.Equal(r.Text, File.ReadAllText(wav + ".txt"));
            // Both the end event and the text events must come from a thread other than the
            // test's.
            Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, r.EndThread);
            Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, r.TextThread);
        }

        /// <summary>
        /// Polls every 100 ms until the condition holds or ms milliseconds pass; it returns either
        /// way, and the asserts after it decide.
        /// </summary>
        static void WaitFor(Func<bool> condition, int ms)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!condition() && sw.ElapsedMilliseconds < ms)
                Thread.Sleep(100);
        }

        [Fact]
        public void DictationFromTheMicrophoneGivesTextAfterTheSpeakerStops()
        {
            // Speech begins after three seconds, so loading the model in iatStart loses none of it.
            Environment.SetEnvironmentVariable("WAVEIN_STANDIN_FILE", Speech(TestSupport.TempDir(), 3, 4));
            Recognizer r = new Recognizer();
            WinFormsThread.Shared.Run(r.Isr.iatStart);
            // Waits up to 30 s for the first result, then one second more for further pieces
            // before stopping.
            WaitFor(() => r.Texts.Count > 0, 30000);
            Thread.Sleep(1000);
            WinFormsThread.Shared.Run(r.Isr.iatStop);

            AssertWords(r.Text);
            Assert.Equal(1, r.EndCount);
            lock (r.EpStates)
            {
                // The endpoint states must contain a false and, somewhere after it, a true.
                int looking = r.EpStates.IndexOf(false);
                Assert.True(looking >= 0 && r.EpStates.Skip(looking).Contains(true));
            }
            string[] sessions;
            // Each heartbeat message carries ssid: followed by the session id, so the distinct ids
            // show how many sessions ran.
            lock (r.Beats)
                sessions = r.Beats.Select(b => Regex.Match(b, "ssid:(\\S*)").Groups[1].Value).Distinct().ToArray();
            Assert.True(r.Beats.Count >= 5);
            Assert.True(sessions.Length >= 2, "a new session begins after the result");
        }

        [Fact]
        public void StopRecodingGivesTheFinalTextAndEnds()
        {
            Environment.SetEnvironmentVariable("WAVEIN_STANDIN_FILE", Speech(TestSupport.TempDir(), 3, 4));
            Recognizer r = new Recognizer();
            WinFormsThread.Shared.Run(r.Isr.iatStart);
            // The speech runs from 3 s to about 7 s: stop in the middle of it.
            Thread.Sleep(5000);
            // At 5 s the speech is still going, so no result may have arrived yet.
            Assert.Empty(r.Texts);
            // StopRecoding runs on the Windows Forms thread and returns with the final text
            // already raised.
            WinFormsThread.Shared.Run(r.Isr.StopRecoding);
            AssertWords(r.Text);
            Assert.Equal(1, r.EndCount);
            // StopRecoding ends the state-check thread and leaves the engine ready for a new start.
            Assert.False(r.Isr.voice_flag);
            int beats;
            // No heartbeats may arrive in the second after stopping.
            lock (r.Beats) beats = r.Beats.Count;
            Thread.Sleep(1000);
            lock (r.Beats) Assert.Equal(beats, r.Beats.Count);
            // A second start on the same object sets voice_flag again, and iatStop ends that
            // session, giving the second ISREnd.
            WinFormsThread.Shared.Run(r.Isr.iatStart);
            Assert.True(r.Isr.voice_flag);
            WinFormsThread.Shared.Run(r.Isr.iatStop);
            Assert.Equal(2, r.EndCount);

            // Live recognition needs no event handlers.
            iFlyISR bare = WinFormsThread.Shared.Run(() => new iFlyISR("appid = test", SessionParams));
            // bare has no handlers attached, so starting and stopping must work with no subscriber
            // at all.
            WinFormsThread.Shared.Run(bare.iatStart);
            Thread.Sleep(1000);
            WinFormsThread.Shared.Run(bare.iatStop);
            Assert.False(bare.voice_flag);
        }
    }
}
