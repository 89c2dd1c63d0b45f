// Stand-in for XNA on Windows Phone (Microsoft.Xna.Framework.Audio): the microphone and sound effects.
// The microphone is a device: no sound comes in here. A sound effect reports on the console what it plays.
using System;

namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioChannels
    {
        Mono = 1,
        Stereo = 2
    }

    public enum MicrophoneState
    {
        Stopped,
        Started
    }

    public class Microphone
    {
        private static readonly Microphone _default = new Microphone();

        private Microphone()
        {
            BufferDuration = TimeSpan.FromSeconds(1);
            // Fixed at 16000 here, while XNA reports the device's own rate.
            SampleRate = 16000;
        }

        public static Microphone Default
        {
            get { return _default; }
        }

        public TimeSpan BufferDuration { get; set; }

        public int SampleRate { get; private set; }

        public MicrophoneState State { get; private set; }

        public event EventHandler<EventArgs> BufferReady;

        /// <summary>
        /// Only the state changes here. XNA's microphone starts capturing and raises BufferReady
        /// after each buffer duration, which this stub never raises.
        /// </summary>
        public void Start()
        {
            State = MicrophoneState.Started;
        }

        public void Stop()
        {
            State = MicrophoneState.Stopped;
        }

        public int GetSampleSizeInBytes(TimeSpan duration)
        {
            return (int)(duration.TotalSeconds * SampleRate) * 2;
        }

        public TimeSpan GetSampleDuration(int sizeInBytes)
        {
            return TimeSpan.FromSeconds(sizeInBytes / 2.0 / SampleRate);
        }

        public int GetData(byte[] buffer)
        {
            return 0;
        }
    }

    public class SoundEffect
    {
        private readonly byte[] _buffer;
        private readonly int _sampleRate;
        private readonly AudioChannels _channels;

        public SoundEffect(byte[] buffer, int sampleRate, AudioChannels channels)
        {
            _buffer = buffer;
            _sampleRate = sampleRate;
            _channels = channels;
        }

        internal TimeSpan Duration
        {
            get { return TimeSpan.FromSeconds(_buffer.Length / 2.0 / (int)_channels / _sampleRate); }
        }

        public SoundEffectInstance CreateInstance()
        {
            return new SoundEffectInstance(this);
        }
    }

    public class SoundEffectInstance
    {
        private readonly SoundEffect _effect;

        internal SoundEffectInstance(SoundEffect effect)
        {
            _effect = effect;
        }

        public void Play()
        {
            Console.WriteLine("playing: a recording of " + _effect.Duration.TotalSeconds + " s");
        }
    }
}
