internal static class ApplicationConfiguration
{
    public static void Initialize()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
#if NET
        // SystemAware scales the whole window by the primary monitor's DPI, so the fixed pixel
        // sizes in custom-drawn controls stay proportionate.
        Application.SetHighDpiMode(HighDpiMode.SystemAware);
#endif
    }
}
