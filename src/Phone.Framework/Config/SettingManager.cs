/*
 * Settings live in one static dictionary, so every instance reads and writes the same values, and
 * each access locks it. Get returns the default for a missing key and casts a stored value, which
 * throws when that value is not a T.
 */
using System.Collections.Generic;

namespace Phone.Framework.Config
{
    /// <summary>
    /// 应用设置，整个应用共用一份
    /// </summary>
    public class SettingManager
    {
        private static readonly Dictionary<string, object> _settings = new Dictionary<string, object>();

        public T Get<T>(string key, T defaultValue)
        {
            lock (_settings)
            {
                object value;
                return _settings.TryGetValue(key, out value) ? (T)value : defaultValue;
            }
        }

        public void Set(string key, object value)
        {
            lock (_settings)
            {
                _settings[key] = value;
            }
        }
    }
}
