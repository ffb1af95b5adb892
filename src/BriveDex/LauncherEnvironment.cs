/*
 * Builds the launcher's paths and settings once through Load: it finds the base folder, reads the
 * settings JSON there or writes a default one, and derives the game config and executable paths
 * from the settings. It also creates a temporary session folder and the Data/Launcher folder.
 * LocalVersion is recomputed on every read, from a version file or a hash of the executable.
 */
using System.Security.Cryptography;

namespace BriveDex;

public sealed class LauncherEnvironment
{
    private const string SettingsFileName = "launcher-settings.json";

    public required string BaseDirectory { get; init; }
    public required string ConfigPath { get; init; }
    public required string MainExePath { get; init; }
    public required string SessionDirectory { get; init; }
    public required LauncherSettings Settings { get; init; }
    public required bool SettingsExists { get; init; }
    public string LocalVersion => ResolveLocalVersion();

    public static LauncherEnvironment Load()
    {
        var baseDirectory = ResolveBaseDirectory();
        var settingsPath = Path.Combine(baseDirectory, SettingsFileName);
        var settingsExists = File.Exists(settingsPath);
        // A settings file holding the JSON literal null deserializes to null and is replaced by
        // defaults.
        var settings = settingsExists
            ? System.Text.Json.JsonSerializer.Deserialize<LauncherSettings>(File.ReadAllText(settingsPath), JsonDefaults.Options) ?? LauncherSettings.CreateDefault()
            : LauncherSettings.CreateDefault();

        if (!settingsExists)
        {
            // Only a missing file is written; an existing one is not rewritten here, even if it
            // lacks some properties.
            File.WriteAllText(settingsPath, System.Text.Json.JsonSerializer.Serialize(settings, JsonDefaults.OptionsIndented));
        }

        var configPath = Path.Combine(baseDirectory, settings.ConfigFileName);
        var mainExePath = Path.Combine(baseDirectory, settings.MainExecutableName);
        var sessionDirectory = Path.Combine(Path.GetTempPath(), "VelteViaLauncher");
        Directory.CreateDirectory(sessionDirectory);
        Directory.CreateDirectory(Path.Combine(baseDirectory, "Data", "Launcher"));

        return new LauncherEnvironment
        {
            BaseDirectory = baseDirectory,
            ConfigPath = configPath,
            MainExePath = mainExePath,
            SessionDirectory = sessionDirectory,
            Settings = settings,
            SettingsExists = settingsExists
        };
    }

    private static string ResolveBaseDirectory()
    {
        // Candidates are tried in this order, and null or blank ones are dropped.
        var starts = new[]
        {
            AppContext.BaseDirectory,
            Path.GetDirectoryName(Environment.ProcessPath ?? string.Empty),
            Environment.CurrentDirectory
        }.Where(path => !string.IsNullOrWhiteSpace(path));

        foreach (var start in starts)
        {
            var full = Path.GetFullPath(start!);
            // The first candidate holding the settings file or Main.exe wins; the check uses that
            // fixed name, not MainExecutableName. With no match, the application base folder is
            // used.
            if (File.Exists(Path.Combine(full, SettingsFileName)) || File.Exists(Path.Combine(full, "Main.exe")))
            {
                return full;
            }
        }

        return Path.GetFullPath(AppContext.BaseDirectory);
    }

    private string ResolveLocalVersion()
    {
        var versionPath = Path.Combine(BaseDirectory, Settings.LocalVersionFileName);
        if (File.Exists(versionPath))
        {
            return File.ReadAllText(versionPath).Trim();
        }

        if (!File.Exists(MainExePath))
        {
            return "0.0.0";
        }

        using var stream = File.OpenRead(MainExePath);
        // The first 8 of the 64 uppercase hex digits of the SHA-256 digest serve as the version.
        return Convert.ToHexString(SHA256.HashData(stream))[..8];
    }
}
