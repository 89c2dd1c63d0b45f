/*
 * Plays one network song at a time through the XNA media player and calls the stored callback when
 * the player reports Stopped. Playback starts on the UI thread, and while a song plays a 50 ms
 * timer keeps pumping the framework dispatcher. The list overload chains plays: the completion of
 * each song starts the next index until the array runs out.
 */
using System;
using System.Windows.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Phone.Framework.Threads;

namespace Phone.Framework
{
    /// <summary>
    /// 播放网络音频，播放结束后回调
    /// </summary>
    public class MediaPlayService : IMediaPlayService
    {
        private readonly DispatcherTimer _timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(50) };
        private System.Action _done;

        public MediaPlayService()
        {
            // Each tick pumps XNA's FrameworkDispatcher, which MediaPlayer needs in order to raise
            // its events while playing.
            _timer.Tick += (sender, e) => FrameworkDispatcher.Update();
            MediaPlayer.MediaStateChanged += MediaPlayer_MediaStateChanged;
        }

        public void Play(string url, System.Action done)
        {
            UIThread.Invoke(() =>
            {
                // An empty URL completes at once, so in a list it is skipped and the next one
                // plays.
                if (string.IsNullOrEmpty(url))
                {
                    Finish(done);
                    return;
                }
                // Only one callback is kept, so starting another song before the first stops
                // replaces the earlier callback.
                _done = done;
                // XNA needs one pump before a media call, ahead of the timer's first tick.
                FrameworkDispatcher.Update();
                MediaPlayer.Play(Song.FromUri(url, new Uri(url, UriKind.Absolute)));
                _timer.Start();
            });
        }

        public void Play(string[] urls, int index)
        {
            if (index < urls.Length)
            {
                // For two urls from index 0: urls[0] plays, its completion plays urls[1], and that
                // completion calls Play with index 2, which does nothing.
                Play(urls[index], () => Play(urls, index + 1));
            }
        }

        void MediaPlayer_MediaStateChanged(object sender, EventArgs e)
        {
            if (MediaPlayer.State == MediaState.Stopped)
            {
                _timer.Stop();
                // _done is cleared before the call so a later Stopped event cannot run the same
                // callback again, and so the callback can store a new one.
                var done = _done;
                _done = null;
                Finish(done);
            }
        }

        private static void Finish(System.Action done)
        {
            if (done != null)
            {
                done();
            }
        }
    }
}
