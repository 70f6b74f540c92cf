using System;
using System.Security.Cryptography;
using System.Text;

namespace BRANODEX.UpdateManager
{
    /// <summary>
    /// Encrypts a setting for the current user with the platform's data protection.
    /// </summary>
    public static class EncryptionService
    {
        public static string EncryptString(string text)
        {
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(text), null, DataProtectionScope.CurrentUser));
        }

        public static string DecryptString(string text)
        {
            return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(text), null, DataProtectionScope.CurrentUser));
        }

        /// <summary>
        /// False for text that is not an encrypted value, such as a password typed into the file.
        /// </summary>
        public static bool CanDecryptString(string text)
        {
            try
            {
                DecryptString(text);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
