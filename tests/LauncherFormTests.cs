/*
 * Drives LauncherForm and AccentCheckBox on real controls. The tests cover the pixel colours of
 * the drawn box, an option toggle reaching Configs.ini, which links get buttons, and Play starting
 * a script and closing the form. The last two use shell scripts made executable with chmod and
 * read back, through WaitForFile, what the launched process wrote.
 */
using System.Diagnostics;
using Xunit;

namespace BriveDex.Tests;

public sealed class LauncherFormTests
{
    [Fact]
    public void CheckBoxIsDrawnInTheAccentColourOnlyWhenChecked()
    {
        using var box = new AccentCheckBox { Width = 120, AccentColor = Color.FromArgb(0, 200, 0), BoxColor = Color.FromArgb(0, 0, 200) };
        using var bitmap = new Bitmap(box.Width, box.Height);

        box.DrawToBitmap(bitmap, new Rectangle(Point.Empty, box.Size));
        // Pixel (6,6) lies inside the drawn box: it shows BoxColor while unchecked and AccentColor
        // once checked.
        Assert.Equal(box.BoxColor.ToArgb(), bitmap.GetPixel(6, 6).ToArgb());

        box.Checked = true;
        box.DrawToBitmap(bitmap, new Rectangle(Point.Empty, box.Size));
        Assert.Equal(box.AccentColor.ToArgb(), bitmap.GetPixel(6, 6).ToArgb());
    }

    [Fact]
    public void ToggledOptionIsWrittenToConfigsIni()
    {
        var environment = TempFolder.Environment(TempFolder.Create(), new LauncherSettings());
        using var form = new LauncherForm(environment);
        form.Show();

        var windowMode = form.Controls.OfType<AccentCheckBox>().Single(box => box.Text == "Modo ventana");
        // The default Configs.ini that IniFile creates has WindowMode=1, so the box starts
        // checked, and unchecking it writes 0 at once.
        Assert.True(windowMode.Checked);
        Assert.Equal(ColorTranslator.FromHtml("#9B1C1C"), windowMode.AccentColor);
        windowMode.Checked = false;

        // A fresh IniFile rereads the file, showing that the change reached disk.
        Assert.Equal("0", new IniFile(environment.ConfigPath).ReadValue("Window", "WindowMode"));
        Assert.Equal("GAME LAUNCHER", form.Text);
    }

    [Fact]
    public void OnlyLinksWithAUrlGetButtonsThatOpenTheUrl()
    {
        var folder = TempFolder.Create();
        var browser = Path.Combine(folder, "browser.sh");
        // The script writes the argument it gets into opened.txt beside itself, so the test can
        // see which URL was opened.
        File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" > \"$(dirname \"$0\")/opened.txt\"\n");
        Process.Start("chmod", "+x " + browser).WaitForExit();
        System.Environment.SetEnvironmentVariable("BROWSER", browser);
        var settings = new LauncherSettings
        {
            LinkButtons =
            [
                new LauncherLinkButtonSettings { Url = "https://a.example", Tooltip = "Foro" },
                new LauncherLinkButtonSettings { Tooltip = "Sin enlace" },
                new LauncherLinkButtonSettings { Url = "https://b.example", Tooltip = "Tienda", ImagePath = "missing.png" }
            ]
        };
        using var form = new LauncherForm(TempFolder.Environment(folder, settings));
        form.Show();

        // The Play button is excluded by its text. The link without a Url gets no button, and the
        // missing image leaves Tienda's text visible.
        var links = form.Controls.OfType<Button>().Where(button => button.Text != settings.PlayButtonText).ToList();
        Assert.Equal(["Foro", "Tienda"], links.Select(button => button.Text));

        links[0].PerformClick();
        Assert.Equal("https://a.example", WaitForFile(Path.Combine(folder, "opened.txt")));
    }

    [Fact]
    public void PlayStartsTheGameInItsFolderAndClosesTheLauncher()
    {
        var folder = TempFolder.Create();
        var environment = TempFolder.Environment(folder, new LauncherSettings { MainExecutableName = "start.sh" });
        // The script writes its working directory to started.txt, which is then compared with the
        // temp folder.
        File.WriteAllText(environment.MainExePath, "#!/bin/sh\npwd > started.txt\n");
        Process.Start("chmod", "+x " + environment.MainExePath).WaitForExit();
        var form = new LauncherForm(environment);
        form.Show();

        form.Controls.OfType<Button>().Single(button => button.Text == "JUGAR").PerformClick();

        Assert.True(form.IsDisposed);
        Assert.Equal(folder, WaitForFile(Path.Combine(folder, "started.txt")));
    }

    /// <summary>
    /// Polls every 100 ms for up to ten seconds, then waits another 100 ms so the writer can finish
    /// before the trimmed text is read.
    /// </summary>
    private static string WaitForFile(string path)
    {
        for (var i = 0; i < 100 && !File.Exists(path); i++)
        {
            Thread.Sleep(100);
        }

        Thread.Sleep(100);
        return File.ReadAllText(path).Trim();
    }
}
