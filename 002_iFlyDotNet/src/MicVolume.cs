/*
 * Captures microphone audio as 16 kHz 16-bit mono in 50 ms buffers and turns each buffer into a
 * level. The constructor sets up capture, vol_start and vol_stop run it, and each buffer updates
 * volume and raises volume_fresh.
 */
using System;
using NAudio.Wave;

namespace iFlyDotNet
{
	public class MicVolume
	{
		public WaveIn wis_back;

		public class DataArrivedEventArgs : EventArgs
		{
			public float vol;

			public DataArrivedEventArgs(float rs)
			{
				vol = rs;
			}
		}

		public event EventHandler<DataArrivedEventArgs> volume_fresh;

		public float volume = 0f;

		public MicVolume()
		{
			int sampleRate = 16000;
			int bitDepth = 16;
			int channelCount = 1;
			WaveFormat format = new WaveFormat(sampleRate, bitDepth, channelCount);
			wis_back = new WaveIn();
			wis_back.DeviceNumber = 0;
			wis_back.WaveFormat = format;
			wis_back.BufferMilliseconds = 50;
			wis_back.DataAvailable += wis_back_DataAvailable;
		}

		public void vol_start()
		{
			wis_back.StartRecording();
		}

		public void vol_stop()
		{
			wis_back.StopRecording();
		}

		private void wis_back_DataAvailable(object sender, WaveInEventArgs e)
		{

			// The loudest sample of the whole buffer feeds the level.
			Int64 vol_top = 0;
			// Steps two bytes per sample; the i + 1 bound skips a trailing odd byte.
			for (int i = 0; i + 1 < e.BytesRecorded; i += 2)
			{
				vol_top = Math.Max(vol_top, Math.Abs((Int64)BitConverter.ToInt16(e.Buffer, i)));
			}

			Int64 max_200 = 4;
			// Integer division runs first, so a peak of 4002 gives 1000.
			float vol = Math.Abs(vol_top / max_200);

			if (vol > 1500)
			{
				vol = 1500;
			}
			if (vol < 50)
			{
				vol = 50;
			}

			// The clamped range of 50 to 1500 maps to about 3.3 to 100.
			volume = vol / 15.0f;
			EventHandler<DataArrivedEventArgs> handler = volume_fresh;
			if (handler != null)
			{
				handler(this, new DataArrivedEventArgs(volume));
			}
		}
	}
}
