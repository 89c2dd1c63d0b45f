/*
 * Two audio states: stopped, or recording.
 */
namespace Phone.Framework.Media
{
    public enum AudioState
    {
        Stop,
        Record
    }
}
