/*
 * Gives tests isolated folders and hand-built environments without calling Load.
 */
namespace BriveDex.Tests;

/// <summary>A fresh folder under the temp path, and a LauncherEnvironment over it.</summary>
internal static class TempFolder
{
    public static string Create()
    {
        // A new GUID per call keeps folders from colliding between tests.
        var path = Path.Combine(Path.GetTempPath(), "BriveDexTests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }

    /// <summary>
    /// Paths come from the given settings' file names, and SettingsExists is set to true, so no
    /// settings file is needed.
    /// </summary>
    public static LauncherEnvironment Environment(string folder, LauncherSettings settings) => new()
    {
        BaseDirectory = folder,
        ConfigPath = Path.Combine(folder, settings.ConfigFileName),
        MainExePath = Path.Combine(folder, settings.MainExecutableName),
        SessionDirectory = folder,
        Settings = settings,
        SettingsExists = true
    };
}
