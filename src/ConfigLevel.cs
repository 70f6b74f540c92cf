namespace BRANODEX
{
    /// <summary>
    /// Settings layer a variable is read from or written to. Unknown searches user, then machine,
    /// then server settings.
    /// </summary>
    public enum ConfigLevel
    {
        Unknown,
        User,
        Machine,
        Server
    }
}
