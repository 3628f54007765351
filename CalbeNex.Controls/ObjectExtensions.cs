using System;

namespace CalbeNex.Controls
{
    /// <summary>
    /// Also runs a block on an object and hands the same object back, so a view built inside a
    /// collection initializer can be set up in place.
    /// </summary>
    internal static class ObjectExtensions
    {
        public static T Also<T>(this T self, Action<T> block)
        {
            block(self);
            return self;
        }
    }
}
