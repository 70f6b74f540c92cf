namespace BRANODEX
{
    /// <summary>
    /// Credentials represent the authentication information like username/password
    /// </summary>
    public class Credentials
    {
        /// <summary>
        /// Plain fields without validation; PersoonId stays null unless assigned.
        /// </summary>
        public int? PersoonId;
        public string PersoneelsId;
        public string Gebruikersnaam;
        public string Wachtwoord;
    }
}
