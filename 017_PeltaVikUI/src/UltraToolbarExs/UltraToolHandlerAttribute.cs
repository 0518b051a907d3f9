/*
 * Method attribute carrying one string key, set by the constructor and read-only afterwards.
 */
using System;

namespace PeltaVik.UI.UltraToolbarExs
{
    [AttributeUsage(AttributeTargets.Method)]
    public class UltraToolHandlerAttribute : Attribute
    {
        public UltraToolHandlerAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; } = string.Empty;
    }
}
