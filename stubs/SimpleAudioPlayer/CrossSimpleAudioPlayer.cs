// Stand-in for Plugin.SimpleAudioPlayer (Xam.Plugin.SimpleAudioPlayer, not served here): only the members the game calls.
// A player reads the stream it is given and plays nothing: there is no sound device here.
using System;
using System.IO;

namespace Plugin.SimpleAudioPlayer
{
	public interface ISimpleAudioPlayer : IDisposable
	{
		bool IsPlaying { get; }
		double Volume { get; set; }
		bool Loop { get; set; }
		bool Load(Stream audioStream);
		void Play();
		void Stop();
	}

	public static class CrossSimpleAudioPlayer
	{
		private static readonly Lazy<ISimpleAudioPlayer> current = new Lazy<ISimpleAudioPlayer>(CreateSimpleAudioPlayer);

		public static ISimpleAudioPlayer Current => current.Value;

		public static ISimpleAudioPlayer CreateSimpleAudioPlayer() => new SilentPlayer();
	}

	internal class SilentPlayer : ISimpleAudioPlayer
	{
		public bool IsPlaying => false;
		public double Volume { get; set; } = 1;
		public bool Loop { get; set; }

		public bool Load(Stream audioStream)
		{
			if (audioStream == null)
				throw new ArgumentNullException(nameof(audioStream));
			audioStream.CopyTo(Stream.Null);
			return true;
		}

		public void Play()
		{
		}

		public void Stop()
		{
		}

		public void Dispose()
		{
		}
	}
}
