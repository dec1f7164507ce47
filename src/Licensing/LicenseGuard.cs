using System;
using BovadaHandConverter;
using DeployLX.Licensing.v5;

namespace Licensing
{
    /// <summary>
    /// Asks the licence server whether a version newer than the running one is offered.
    /// </summary>
    internal static class LicenseGuard
    {
        /// <summary>
        /// False when nothing newer is offered, or when the server refuses or can't be reached.
        /// </summary>
        internal static bool CheckForUpdate(string product, bool manualCheck)
        {
            try
            {
                return SecureLicenseManager.GetLatestVersion(product) > frmMain.Instance.CurrentVersion;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
