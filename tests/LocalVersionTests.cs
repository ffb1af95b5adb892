/*
 * Checks the order LocalVersion follows: the text of version.dat, else the first eight hex digits
 * of the executable's SHA-256, else 0.0.0. The value is re-evaluated on each read.
 */
using System.Security.Cryptography;
using Xunit;

namespace BriveDex.Tests;

public sealed class LocalVersionTests
{
    [Fact]
    public void VersionFileWinsOverTheExecutableHashWhichWinsOverZero()
    {
        var folder = TempFolder.Create();
        var environment = TempFolder.Environment(folder, new LauncherSettings());
        Assert.Equal("0.0.0", environment.LocalVersion);

        var bytes = new byte[] { 1, 2, 3, 4, 5 };
        File.WriteAllBytes(environment.MainExePath, bytes);
        using (var sha = SHA256.Create())
        {
            // BitConverter gives uppercase hex pairs joined by dashes, which are removed before
            // the first eight characters are taken.
            Assert.Equal(BitConverter.ToString(sha.ComputeHash(bytes)).Replace("-", string.Empty).Substring(0, 8), environment.LocalVersion);
        }

        Directory.CreateDirectory(Path.Combine(folder, "Data", "Launcher"));
        // Surrounding spaces and the line break must be trimmed from version.dat.
        File.WriteAllText(Path.Combine(folder, "Data", "Launcher", "version.dat"), "  1.4.2\r\n");
        Assert.Equal("1.4.2", environment.LocalVersion);
    }
}
