/*
 * Looks up the app's shared IStorageMechanism by a fixed registration key through Caliburn.Micro's
 * IoC container.
 */
using Caliburn.Micro;
using Phone.Framework.Data;

namespace ElviLia
{
    public class GlobalServices
    {
        #region Methods


        public static IStorageMechanism GetStorageMechanism()
        {
            return IoC.Get<IStorageMechanism>("AppSettingsStorageMechanism");
        }
        #endregion
    }
}
