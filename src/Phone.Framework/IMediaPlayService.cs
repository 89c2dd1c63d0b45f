/*
 * Plays one URL with a completion callback, or a list starting at an index.
 */
namespace Phone.Framework
{
    public interface IMediaPlayService
    {
        void Play(string url, System.Action done);
        void Play(string[] urls, int index);
    }
}
