// Stand-in for Syncfusion.Licensing, which the package registry does not serve. It keeps the key
// that the app registers; no key is valid here, so the first Syncfusion control created reports
// once, on the console, that the build is unlicensed, and the controls go on working.
using System;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        static string registeredKey;
        static bool reported;

        public static void RegisterLicense(string licenseKey)
        {
            registeredKey = licenseKey;
        }

        /// <summary>
        /// Called by every Syncfusion control as it is created; always false.
        /// </summary>
        public static bool ValidateLicense()
        {
            if (!reported)
            {
                reported = true;
                Console.WriteLine(registeredKey == null
                    ? "Syncfusion: no license key was registered; this is an unlicensed build."
                    : "Syncfusion: the registered license key is not valid; this is an unlicensed build.");
            }
            return false;
        }
    }
}
