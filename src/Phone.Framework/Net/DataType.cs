/*
 * Chooses how WebUtils parses a response body: as XML or as JSON.
 */
namespace Phone.Framework.Net
{
    public enum DataType
    {
        XML,
        JSON
    }
}
