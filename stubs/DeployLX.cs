// Stand-in for the DeployLX licensing library and the licence server behind it.
// As a licence server's stand-in it always refuses: it grants no licence, registers no serial
// number and offers no version.
using System;
using System.ComponentModel;

namespace DeployLX.Licensing.v5
{
    public class SecureLicenseManager : LicenseProvider
    {
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            if (allowExceptions)
            {
                throw new LicenseException(type, instance, "The licence server refused the licence.");
            }
            return null;
        }

        public static SecureLicense Register(Type type, string serialNumber)
        {
            throw new LicenseException(type, null, "The licence server refused the serial number.");
        }

        public static Version GetLatestVersion(string product)
        {
            throw new LicenseException(typeof(SecureLicenseManager), null, "The licence server refused the version check.");
        }
    }

    /// <summary>A licence granted by the server; the stand-in never grants one.</summary>
    public sealed class SecureLicense : License
    {
        private SecureLicense()
        {
        }

        public bool IsTrial { get; }
        public bool IsDemo { get; }
        public override string LicenseKey { get { return null; } }

        public override void Dispose()
        {
        }
    }
}
