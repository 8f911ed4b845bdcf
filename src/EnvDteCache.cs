namespace SelfTrackingEntityGenerator.EFExtension
{
    /// <summary>
    /// The DTE of the designer's project, kept by the factories for the editors, which get no
    /// designer context of their own.
    /// </summary>
    public static class EnvDteCache
    {
        public static EnvDTE.DTE Dte;
    }
}
