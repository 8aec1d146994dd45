/*
 * Provides degree/radian conversions for several numeric types and a first-element lookup that
 * falls back to a supplied value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valvonix.WheelPickerCore
{
    public static class MathExtensions
    {
        public static double ToRadians(this double val)
        {
            // For example, 180 becomes Math.PI and 90 becomes about 1.5708.
            return val * Math.PI / 180;
        }

        public static double ToRadians(this float val)
        {
            return val * Math.PI / 180;
        }

        /// <summary>
        /// The product is computed in double and only then narrowed to float.
        /// </summary>
        public static float ToDegrees(this float val)
        {
            return (float)(val * 180 / Math.PI);
        }

        public static double ToRadians(this int val)
        {
            return val * Math.PI / 180;
        }

        /// <summary>
        /// Returns defaultValue when First throws, as it does on an empty or null sequence;
        /// exceptions raised while enumerating are swallowed too.
        /// </summary>
        public static T FirstOrDefaultValue<T>(this IEnumerable<T> list, T defaultValue)
        {
            try
            {
                return list.First();
            }
            catch
            {
                return defaultValue;
            }
        }
    }
}
