using System.Globalization;
using System.Threading;

namespace LocaleSettings
{
    /// <summary>
    /// Holds one fixed culture over a conversion run, so the dates and amounts it parses do not
    /// depend on the machine's regional settings, and then puts the user's culture back.
    /// </summary>
    internal static class LocaleSync
    {
        private static string capturedName;

        internal static void CaptureLocaleName()
        {
            capturedName = Thread.CurrentThread.CurrentCulture.Name;
        }

        internal static void ApplyLocaleOverride()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
        }

        internal static void RestoreLocale()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo(capturedName);
        }
    }
}
