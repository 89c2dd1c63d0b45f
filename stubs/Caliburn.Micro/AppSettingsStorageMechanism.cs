// Stand-in for Caliburn.Micro (not served by NuGet): the storage mechanism the app registers under a key.
// The built code only registers and resolves it.
namespace Caliburn.Micro
{
    public interface IStorageMechanism
    {
    }

    public class AppSettingsStorageMechanism : IStorageMechanism
    {
    }
}
