// Stand-in for XNA on Windows Phone (Microsoft.Xna.Framework.Media): the phone's media player.
// No sound comes out here: it reports on the console what it plays, then finishes.
using System;

namespace Microsoft.Xna.Framework.Media
{
    public enum MediaState
    {
        Stopped,
        Playing
    }

    public class Song
    {
        private Song(string name, Uri uri)
        {
            Name = name;
            Uri = uri;
        }

        public string Name { get; private set; }

        public Uri Uri { get; private set; }

        public static Song FromUri(string name, Uri uri)
        {
            return new Song(name, uri);
        }
    }

    public static class MediaPlayer
    {
        public static MediaState State { get; private set; }

        public static event EventHandler<EventArgs> MediaStateChanged;

        public static void Play(Song song)
        {
            Console.WriteLine("playing: " + song.Uri);
            State = MediaState.Playing;
            FrameworkDispatcher.Post(() => OnMediaStateChanged(MediaState.Playing));
            // Handlers see Playing and then at once Stopped, whereas XNA stays Playing for the
            // song's length.
            FrameworkDispatcher.Post(() => OnMediaStateChanged(MediaState.Stopped));
        }

        private static void OnMediaStateChanged(MediaState state)
        {
            State = state;
            var handler = MediaStateChanged;
            if (handler != null)
            {
                handler(null, EventArgs.Empty);
            }
        }
    }
}
