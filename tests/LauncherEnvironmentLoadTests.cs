/*
 * Exercises LauncherEnvironment.Load against the settings file in the test output folder. One test
 * covers a first start that writes the defaults. The other covers a hand-edited file whose
 * properties bind whatever their case, while absent ones keep their defaults.
 */
using BriveDex;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BriveDex.Tests;

/// <summary>
/// Load resolves the test output folder as the base folder, so every test that calls it lives here
/// and removes the settings file it leaves behind.
/// </summary>
public sealed class LauncherEnvironmentLoadTests : IDisposable
{
    /// <summary>
    /// Tests in the assembly run one at a time because these tests share this single file and
    /// another test changes the working folder.
    /// </summary>
    private static readonly string SettingsPath = Path.Combine(AppContext.BaseDirectory, "launcher-settings.json");

    /// <summary>
    /// xUnit builds a new instance per test and disposes it afterwards, so each test starts and
    /// ends without the file. File.Delete ignores a missing file.
    /// </summary>
    public LauncherEnvironmentLoadTests() => File.Delete(SettingsPath);

    public void Dispose() => File.Delete(SettingsPath);

    [Fact]
    public void FirstStartWritesTheDefaultSettings()
    {
        var environment = LauncherEnvironment.Load();

        Assert.False(environment.SettingsExists);
        Assert.True(File.Exists(Path.Combine(environment.BaseDirectory, "launcher-settings.json")));
        var written = System.Text.Json.JsonSerializer.Deserialize<LauncherSettings>(File.ReadAllText(SettingsPath), JsonDefaults.Options);
        Assert.Equal("GAME LAUNCHER", written.LauncherTitle);
        Assert.Equal(Path.Combine(environment.BaseDirectory, "Configs.ini"), environment.ConfigPath);
        Assert.Equal(Path.Combine(environment.BaseDirectory, "Main.exe"), environment.MainExePath);
    }

    [Fact]
    public void HandEditedSettingsBindWhateverTheCaseAndKeepDefaultLinks()
    {
        File.WriteAllText(SettingsPath, "{\"launchertitle\":\"MI SERVIDOR\",\"ACCENTCOLOR\":\"#00FF00\",\"playButtonText\":\"ENTRAR\"}");

        var environment = LauncherEnvironment.Load();

        Assert.True(environment.SettingsExists);
        Assert.Equal(Path.GetFullPath(AppContext.BaseDirectory), environment.BaseDirectory);
        Assert.Equal("MI SERVIDOR", environment.Settings.LauncherTitle);
        Assert.Equal("#00FF00", environment.Settings.AccentColor);
        Assert.Equal("ENTRAR", environment.Settings.PlayButtonText);
        // The file names no LinkButtons, so the default list of four links remains.
        Assert.Equal(4, environment.Settings.LinkButtons.Count);
        Assert.Equal("https://game.example", environment.Settings.LinkButtons[0].Url);
    }
}
