// Stand-in for Caliburn.Micro (not served by NuGet): the service locator the bootstrapper points at its container.
using System;
using System.Collections.Generic;

namespace Caliburn.Micro
{
    public static class IoC
    {
        public static Func<Type, string, object> GetInstance;
        public static Func<Type, IEnumerable<object>> GetAllInstances;
        public static Action<object> BuildUp;

        public static T Get<T>(string key = null)
        {
            // When GetInstance is unset this throws NullReferenceException, unlike
            // Caliburn.Micro's InvalidOperationException.
            return (T)GetInstance(typeof(T), key);
        }
    }
}
