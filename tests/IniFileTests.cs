/*
 * Checks IniFile against real files in fresh temp folders. It covers creation with defaults,
 * case-insensitive reads and writes that rewrite keys in place, integer parsing with fallbacks,
 * and bare file names resolved against the working folder.
 */
using Xunit;

namespace BriveDex.Tests;

public sealed class IniFileTests
{
    [Fact]
    public void MissingFileIsCreatedWithTheDefaultsInItsFolder()
    {
        // The sub folder does not exist yet, so the constructor must create the folder path as
        // well as the file.
        var path = Path.Combine(TempFolder.Create(), "sub", "Configs.ini");

        var ini = new IniFile(path);

        Assert.True(File.Exists(path));
        Assert.Equal("1", ini.ReadValue("Window", "WindowMode"));
        Assert.Equal("Spn", ini.ReadValue("Language", "LangSelection"));
        Assert.Equal("@Yu Gothic", ini.ReadValue("Font", "FontName"));
    }

    [Fact]
    public void WritesAreReadBackByAnyCaseAndLeaveTheOtherSections()
    {
        var path = Path.Combine(TempFolder.Create(), "Configs.ini");
        var ini = new IniFile(path);

        ini.WriteValue("window", "WINDOWMODE", "0");
        ini.WriteValue("Extra", "Key", "value");

        var reread = new IniFile(path);
        Assert.Equal("0", reread.ReadValue("Window", "WindowMode"));
        Assert.Equal("value", reread.ReadValue("EXTRA", "key"));
        Assert.Equal("1", reread.ReadValue("Sound", "EnableSound"));
        Assert.Equal(string.Empty, reread.ReadValue("Sound", "Missing"));
        // Writing an existing key must replace its line rather than add a second WindowMode entry.
        Assert.Single(File.ReadAllLines(path), line => line.StartsWith("WindowMode="));
    }

    [Fact]
    public void IntReadsFallBackOnEmptyMissingOrNonNumericValues()
    {
        var path = Path.Combine(TempFolder.Create(), "Configs.ini");
        // Top=3 comes before any section and is read with an empty section name. Spaces around =
        // are trimmed, and neither the comment nor the line with no key may break parsing.
        File.WriteAllText(path, "Top=3\n; comment\n[A]\nNumber = 5\nEmpty=\nText=abc\n=orphan\n");
        var ini = new IniFile(path);

        Assert.Equal(5, ini.ReadIntValue("A", "Number", -1));
        Assert.Equal(3, ini.ReadIntValue(string.Empty, "Top", -1));
        Assert.Equal(-1, ini.ReadIntValue("A", "Empty", -1));
        Assert.Equal(-1, ini.ReadIntValue("A", "Text", -1));
        Assert.Equal(-1, ini.ReadIntValue("B", "Number", -1));
    }

    [Fact]
    public void BareFileNameIsCreatedInTheWorkingFolder()
    {
        // CurrentDirectory is process-wide, so it is restored in finally, and test parallelism is
        // turned off for the whole assembly.
        var previous = Environment.CurrentDirectory;
        var folder = TempFolder.Create();
        Environment.CurrentDirectory = folder;
        try
        {
            var ini = new IniFile("Configs.ini");

            Assert.True(File.Exists(Path.Combine(folder, "Configs.ini")));
            Assert.Equal(1, ini.ReadIntValue("Sound", "EnableMusic", 0));
        }
        finally
        {
            Environment.CurrentDirectory = previous;
        }
    }
}
