/*
 * Stores a recording as raw bytes in an isolated storage file named by Filename. SaveContent
 * overwrites that file with the whole buffer of the stream, whatever its position. GetContent
 * reads the file back into a mono sound effect at the default microphone's sample rate, so the
 * bytes are expected to come from that microphone.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using Microsoft.Xna.Framework.Audio;

namespace Phone.Framework.Media
{
    /// <summary>
    /// 一段录音，保存在独立存储中
    /// </summary>
    public class Recording
    {
        public string Filename { get; set; }

        public DateTimeOffset TimeStamp { get; set; }

        public void SaveContent(MemoryStream stream)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var file = store.CreateFile(Filename))
            {
                stream.WriteTo(file);
            }
        }

        public SoundEffect GetContent()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var file = store.OpenFile(Filename, FileMode.Open))
            using (var content = new MemoryStream())
            {
                file.CopyTo(content);
                return new SoundEffect(content.ToArray(), Microphone.Default.SampleRate, AudioChannels.Mono);
            }
        }
    }
}
