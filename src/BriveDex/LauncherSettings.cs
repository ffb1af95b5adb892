/*
 * Holds the launcher's JSON-backed settings with defaults for most properties, plus the
 * link-button entries and the shared serializer options used to read and write the settings file.
 */
namespace BriveDex;

public sealed class LauncherSettings
{
    public string ManifestUrl { get; set; } = "https://game.example/Update/manifest.json";
    public string MainExecutableName { get; set; } = "Main.exe";
    public string ConfigFileName { get; set; } = "Configs.ini";
    public string LocalVersionFileName { get; set; } = "Data/Launcher/version.dat";
    public string LauncherTitle { get; set; } = "GAME LAUNCHER";
    public string AccentColor { get; set; } = "#9B1C1C";
    public string HeaderLogoPath { get; set; } = "Data/Launcher/logo.png";
    public string PlayButtonText { get; set; } = "JUGAR";
    /// <summary>
    /// No initializer, so this stays null unless the settings file sets it.
    /// </summary>
    public string PlayButtonImagePath { get; set; }
    public List<LauncherLinkButtonSettings> LinkButtons { get; set; } = LauncherLinkButtonSettings.CreateDefault();

    public static LauncherSettings CreateDefault() => new();
}

public sealed class LauncherLinkButtonSettings
{
    public string ImagePath { get; set; }
    public string Url { get; set; }
    public string Tooltip { get; set; } = "Abrir enlace";

    /// <summary>
    /// Four entries: only the first has an image and URL; the other three carry just the default
    /// tooltip.
    /// </summary>
    public static List<LauncherLinkButtonSettings> CreateDefault()
    {
        return
        [
            new LauncherLinkButtonSettings { ImagePath = "Data/Launcher/logo.png", Url = "https://game.example", Tooltip = "Sitio web" },
            new LauncherLinkButtonSettings(),
            new LauncherLinkButtonSettings(),
            new LauncherLinkButtonSettings()
        ];
    }
}

public static class JsonDefaults
{
    /// <summary>
    /// Case-insensitive names let the settings file use any casing for property names; the indented
    /// variant is used when writing the default file.
    /// </summary>
    public static System.Text.Json.JsonSerializerOptions Options { get; } = new()
    {
        PropertyNameCaseInsensitive = true,
        WriteIndented = false
    };

    public static System.Text.Json.JsonSerializerOptions OptionsIndented { get; } = new()
    {
        PropertyNameCaseInsensitive = true,
        WriteIndented = true
    };
}
