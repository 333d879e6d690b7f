/*
 * Checks MicVolume's level meter by feeding it generated 16 kHz WAV files through the
 * WAVEIN_STANDIN_FILE environment variable and recording each volume_fresh event with its time.
 * Levels builds the meter on the shared Windows Forms thread, lets it run for 1.5 s, stops it,
 * waits 0.4 s more to count any late events, then disposes wis_back on that thread. The test
 * expects a steady 50 ms beat, full level for a loud tone, one fixed level for silence and the
 * same level for one amplitude at two pitches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using iFlyDotNet;
using Xunit;

namespace Tests
{
    public class MicVolumeTests
    {
        // A 16 kHz mono 16-bit WAV: a tone of the given amplitude (1 kHz unless told).
        public static string WriteTone(string path, double seconds, int amplitude, double frequency = 1000)
        {
            // Sample count at 16 kHz: 3 s gives 48000 samples and 96000 data bytes.
            int n = (int)(16000 * seconds);
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                // The RIFF size is 36 plus the data bytes: the 4-byte WAVE tag, the 24-byte fmt
                // chunk and the 8-byte data header come before the samples.
                w.Write("RIFF".ToCharArray()); w.Write(36 + n * 2); w.Write("WAVEfmt ".ToCharArray());
                // fmt chunk: size 16, PCM format 1, one channel, 16000 Hz, byte rate 32000 (16000
                // samples times 2 bytes), block align 2 and 16 bits per sample.
                w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(16000); w.Write(32000); w.Write((short)2); w.Write((short)16);
                w.Write("data".ToCharArray()); w.Write(n * 2);
                // Amplitude must stay within a short; 30000 is near full scale and 0 writes pure
                // silence.
                for (int i = 0; i < n; i++)
                    w.Write((short)(amplitude * Math.Sin(2 * Math.PI * frequency * i / 16000.0)));
            }
            return path;
        }

        static List<float> Levels(string file, out double meanInterval, out int afterStop)
        {
            // Set before the MicVolume is made, so this run's audio comes from the given file.
            Environment.SetEnvironmentVariable("WAVEIN_STANDIN_FILE", file);
            List<float> levels = new List<float>();
            List<DateTime> times = new List<DateTime>();
            WinFormsThread ui = WinFormsThread.Shared;
            MicVolume mic = ui.Run(() => new MicVolume());
            // Events may arrive on another thread, so both lists are updated together under one
            // lock.
            mic.volume_fresh += (s, e) => { lock (levels) { levels.Add(e.vol); times.Add(DateTime.UtcNow); } };
            ui.Run(mic.vol_start);
            Thread.Sleep(1500);
            ui.Run(mic.vol_stop);
            int stopped;
            // The count at stop is read under the lock, so afterStop counts only events raised
            // after vol_stop returned.
            lock (levels) stopped = levels.Count;
            Thread.Sleep(400);
            lock (levels) afterStop = levels.Count - stopped;
            ui.Run(() => mic.wis_back.Dispose());
            // Mean gap between the first and last event; this needs at least two events, since one
            // event divides by zero and none makes times[0] throw.
            meanInterval = (times[times.Count - 1] - times[0]).TotalMilliseconds / (times.Count - 1);
            return levels;
        }

        [Fact]
        public void LevelMeterBeatsEvery50msHigherForAToneThanForSilenceAndStops()
        {
            string dir = TestSupport.TempDir();
            double interval;
            int afterStop;
            List<float> tone = Levels(WriteTone(Path.Combine(dir, "tone.wav"), 3, 30000), out interval, out afterStop);
            // 1.5 s at one event per 50 ms gives about 30 events, accepted between 20 and 40.
            Assert.InRange(tone.Count, 20, 40);
            Assert.InRange(interval, 40, 60);
            Assert.Equal(0, afterStop);
            // A near-full-scale tone reaches the top level of 100.
            Assert.Equal(100f, tone.Max());

            List<float> silence = Levels(WriteTone(Path.Combine(dir, "silence.wav"), 3, 0), out interval, out afterStop);
            Assert.InRange(silence.Count, 20, 40);
            // Every silence event must carry the exact same level, 50/15, not zero.
            Assert.All(silence, v => Assert.Equal(50 / 15.0f, v));

            // The level follows the loudest sample of each buffer, whatever the pitch.
            foreach (int hz in new[] { 1000, 500 })
                Assert.All(Levels(WriteTone(Path.Combine(dir, hz + ".wav"), 3, 4000, hz), out interval, out afterStop), v => Assert.Equal(1000 / 15.0f, v));
        }
    }
}
