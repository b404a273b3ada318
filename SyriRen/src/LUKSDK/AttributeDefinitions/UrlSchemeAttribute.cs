using System;

namespace SyriRen.LUKSDK.AttributeDefinitions
{
    /// <summary>
    /// The URL scheme (for example "http://") that goes with a protocol option.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class UrlSchemeAttribute : Attribute
    {
        public UrlSchemeAttribute(string urlScheme)
        {
            UrlScheme = urlScheme;
        }

        public string UrlScheme { get; private set; }
    }
}
