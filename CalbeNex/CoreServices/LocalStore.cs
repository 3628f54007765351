/*
 * Wraps Xamarin.Essentials Preferences in awaitable methods that run each set, load or clear call
 * on the thread pool through Task.Run.
 */
using System;
using System.Threading.Tasks;

namespace CalbeNex.CoreServices
{
    public static class LocalStore
    {
        public static async Task SetAsync(string key, string value)
        {
            await Task.Run(() =>
            {
                Xamarin.Essentials.Preferences.Set(key, value);
            });
          
        }


        public static async Task<bool> ClearAsync()
        {
            bool isCleared = false;
            await Task.Run(() =>
            {
                Xamarin.Essentials.Preferences.Clear();


            });

            // Reached only after Clear completes; an exception from Clear propagates through the
            // await instead.
            isCleared = true;
            return isCleared;
        }

        public static async Task<string> LoadAsync(string key)
        {
          
           string value =String.Empty;
               await Task.Run(() =>
            {
                // A key with no stored value returns String.Empty.
                value = Xamarin.Essentials.Preferences.Get(key,String.Empty);

            });
           return value;
        }
    }
}
