/*
 * Contract for entities identified by a settable Name string.
 */
namespace ElviLia.Phone.Entity
{
    public interface IWord
    {
        string Name { get; set; }
    }
}
