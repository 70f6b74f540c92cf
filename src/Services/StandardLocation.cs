namespace BRANODEX.Services
{
    /// <summary>
    /// Well-known folders; each is stored in the settings under its member's name.
    /// </summary>
    public enum StandardLocation
    {
        MachinePath,
        UserPath,
        ServerPath,
        LicensePath,
        ProgPath,
        ClassicPath,
        ReportPath,
        PmReportSjabloon,
        LogPath,
        DataPath,
        DocmakerPath
    }
}
