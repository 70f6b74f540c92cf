/*
 * Extension methods that read, store and remove a user's credentials as four entries of an
 * ISettingAccessor, each under a fixed key. GetCredentials and SetCredentials work as a pair: the
 * password is encrypted with EncryptionService when stored and decrypted when read back. The
 * person id entry alone decides whether any credentials exist. Each method rejects a null settings
 * object, and the two writing methods return the same accessor so calls can be chained.
 */
using System;
using System.Collections.Generic;
using BRANODEX.UpdateManager;

namespace BRANODEX.Services
{
    public static class AuthenticationExtensions
    {
        /// <summary>
        /// The four setting keys; GetCredentials, SetCredentials and RemoveCredentials must use the
        /// same names, or stored credentials can no longer be found or removed.
        /// </summary>
        private static readonly string employeeIdKey = "PersoonId";
        private static readonly string employeeCodeKey = "PersooneelsId";
        private static readonly string usernameKey = "GebruikersNaam";
        private static readonly string passwordKey = "Wachtwoord";

        /// <summary>
        /// Haalt de gebruikersgegevens op uit de instellingen.
        /// </summary>
        /// <param name="settings">De instellingen</param>
        /// <returns>De gebruikersgegegevens, of null als deze niet gevonden kunnen worden.</returns>
        public static Credentials GetCredentials(this ISettingAccessor settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            // The person id marks that credentials are stored: without it null is returned and the
            // other three keys are not read, even if they hold values.
            int? id = settings.ValueOf<int?>(employeeIdKey);

            if (!id.HasValue)
            {
                return null; //Default
            }

            string code = settings.ValueOf(employeeCodeKey, (string)null);
            string username = settings.ValueOf(usernameKey, (string)null);
            string password = settings.ValueOf(passwordKey, (string)null);

            // Only a value EncryptionService reports it can decrypt is decrypted; any other stored
            // value is handed back exactly as it was stored.
            if (password != null && EncryptionService.CanDecryptString(password))
            {
                password = EncryptionService.DecryptString(password);
            }

            Credentials credentials = new Credentials
            {
                PersoonId = id,
                PersoneelsId = code,
                Gebruikersnaam = username,
                Wachtwoord = password
            };

            return credentials;
        }

        /// <summary>
        /// Verwijdert de gebruikersgegevens uit de instellingen.
        /// </summary>
        /// <param name="settings">De instellingen.</param>
        /// <returns>De gewijzigde instellingen.</returns>
        public static ISettingAccessor RemoveCredentials(this ISettingAccessor settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            // All four keys go, so a later GetCredentials finds no person id and returns null.
            settings.Remove(employeeIdKey);
            settings.Remove(employeeCodeKey);
            settings.Remove(usernameKey);
            settings.Remove(passwordKey);

            return settings;
        }

        /// <summary>
        /// Slaat de gebruikersgegevens op in de instellingen.
        /// </summary>
        /// <param name="settings">De instellingen</param>
        /// <param name="credentials">De gebruikersgegevens</param>
        /// <returns>De gewijzigde instellingen.</returns>
        public static ISettingAccessor SetCredentials(this ISettingAccessor settings, Credentials credentials)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }

            // Each field is written only when it has a value; otherwise its key is removed, so
            // saving credentials with an empty field clears what was stored before instead of
            // keeping it. For the three text fields an empty string counts as missing.
            if (credentials.PersoonId.HasValue)
            {
                settings.SetValueOf(employeeIdKey, credentials.PersoonId);
            }
            else
            {
                settings.Remove(employeeIdKey);
            }

            if (!string.IsNullOrEmpty(credentials.PersoneelsId))
            {
                settings.SetValueOf(employeeCodeKey, credentials.PersoneelsId);
            }
            else
            {
                settings.Remove(employeeCodeKey);
            }

            if (!string.IsNullOrEmpty(credentials.Gebruikersnaam))
            {
                settings.SetValueOf(usernameKey, credentials.Gebruikersnaam);
            }
            else
            {
                settings.Remove(usernameKey);
            }

            // The password is stored only in the form EncryptionService.EncryptString returns;
            // GetCredentials reverses this when reading.
            if (!string.IsNullOrEmpty(credentials.Wachtwoord))
            {
                string value = EncryptionService.EncryptString(credentials.Wachtwoord);
                settings.SetValueOf(passwordKey, value);
            }
            else
            {
                settings.Remove(passwordKey);
            }

            return settings;
        }
    }
}
