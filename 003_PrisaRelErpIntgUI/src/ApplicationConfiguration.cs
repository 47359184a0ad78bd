namespace PrisaRel.ErpIntg.UI
{
    /// <summary>
    /// What the Windows Forms source generator of .NET 6+ writes, which net48 does not have: visual styles on and GDI+
    /// text rendering, set before the first window is made.
    /// </summary>
    internal static class ApplicationConfiguration
    {
        public static void Initialize()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }
    }
}
