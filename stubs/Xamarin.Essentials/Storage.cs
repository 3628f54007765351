// Stands in for Xamarin.Essentials' SecureStorage and Preferences: both keep their values in memory
// for the life of the process; a host that keeps the phone's stored data between starts keeps SecureStorage's with it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        /// <summary>The device's keystore: a host sets it at each start, with Saved, which runs after each change.</summary>
        public static IDictionary<string, string> Values = new ConcurrentDictionary<string, string>();
        public static Action Saved;

        /// <summary>Null when nothing is stored under the key.</summary>
        public static Task<string> GetAsync(string key) => Task.FromResult(Values.TryGetValue(key, out var value) ? value : null);

        public static Task SetAsync(string key, string value)
        {
            Values[key] = value;
            Saved?.Invoke();
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            bool removed = Values.Remove(key);
            Saved?.Invoke();
            return removed;
        }
    }

    public static class Preferences
    {
        static readonly ConcurrentDictionary<string, string> values = new ConcurrentDictionary<string, string>();

        public static string Get(string key, string defaultValue) => values.TryGetValue(key, out var value) ? value : defaultValue;

        public static void Set(string key, string value) => values[key] = value;

        public static void Clear() => values.Clear();
    }
}
