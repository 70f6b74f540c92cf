namespace BRANODEX.Webservice.Base
{
    /// <summary>
    /// Environments of the downloads service; lower case, as the server setting is lowercased
    /// before it is parsed.
    /// </summary>
    public enum OtapEnvironments
    {
        development,
        test,
        acceptance,
        production
    }
}
