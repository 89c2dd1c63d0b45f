/*
 * Keeps one static, locked dictionary of values that pages share. GetAppState returns default(T)
 * when the key is missing or the stored value is not a T, so a type mismatch reads as absent
 * instead of throwing.
 */
using System.Collections.Generic;

namespace Phone.Framework
{
    /// <summary>
    /// 页面之间传递的应用状态
    /// </summary>
    public class PhoneStateManager
    {
        private static readonly Dictionary<string, object> _state = new Dictionary<string, object>();

        public static void SetAppState(string key, object value)
        {
            lock (_state)
            {
                _state[key] = value;
            }
        }

        public static T GetAppState<T>(string key)
        {
            lock (_state)
            {
                object value;
                return _state.TryGetValue(key, out value) && value is T ? (T)value : default(T);
            }
        }
    }
}
