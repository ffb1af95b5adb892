/*
 * Builds the launcher window in code from the settings of the environment it is given. Four check
 * boxes share one IniFile and save each toggle at once. Link buttons are laid out left to right,
 * but only for links that have a URL. Play either reports a missing game executable or starts it
 * in the base folder and closes the window.
 */
using System.ComponentModel;
using System.Diagnostics;

namespace BriveDex;

/// <summary>
/// The launcher's only window, built in code with a fixed pixel layout: header, game options,
/// play button, link buttons and the local version.
/// </summary>
public sealed class LauncherForm : Form
{
    private readonly LauncherEnvironment _environment;
    private readonly ToolTip _toolTip = new();

    public LauncherForm(LauncherEnvironment environment)
    {
        _environment = environment;
        var settings = environment.Settings;
        var accent = ColorTranslator.FromHtml(settings.AccentColor);

        Text = settings.LauncherTitle;
        BackColor = Color.FromArgb(10, 10, 10);
        ForeColor = Color.White;
        ClientSize = new Size(520, 340);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        StartPosition = FormStartPosition.CenterScreen;

        Controls.Add(new PictureBox { Location = new Point(20, 16), Size = new Size(64, 64), SizeMode = PictureBoxSizeMode.Zoom, Image = LoadImage(settings.HeaderLogoPath) });
        Controls.Add(new Label { Location = new Point(96, 34), AutoSize = true, Text = settings.LauncherTitle, Font = new Font(Font.FontFamily, 16, FontStyle.Bold) });

        // One IniFile for all options, so a missing Configs.ini is created with its defaults first.
        var config = new IniFile(environment.ConfigPath);
        // Each entry is a section, a key and a label. Its index sets the row, 28 pixels apart from
        // y=100, so the fourth box sits at y=184.
        var options = new[]
        {
            ("Window", "WindowMode", "Modo ventana"),
            ("Window", "Borderless", "Sin bordes"),
            ("Sound", "EnableSound", "Sonido"),
            ("Sound", "EnableMusic", "Música")
        };
        for (var i = 0; i < options.Length; i++)
        {
            var (section, key, text) = options[i];
            // A box starts checked only when the stored value reads as exactly 1. A missing or
            // non-numeric value falls back to 0 and leaves it unchecked.
            var box = new AccentCheckBox
            {
                Location = new Point(20, 100 + i * 28),
                Width = 200,
                Text = text,
                ForeColor = Color.White,
                AccentColor = accent,
                Checked = config.ReadIntValue(section, key, 0) == 1
            };
            // The handler is attached after Checked is set, so loading the value does not write it
            // back. The lambda captures this iteration's section, key and box.
            box.CheckedChanged += (_, _) => config.WriteValue(section, key, box.Checked ? "1" : "0");
            Controls.Add(box);
        }

        var play = new Button
        {
            Location = new Point(300, 100),
            Size = new Size(200, 104),
            Text = settings.PlayButtonText,
            FlatStyle = FlatStyle.Flat,
            BackColor = accent,
            ForeColor = Color.White,
            Font = new Font(Font.FontFamily, 14, FontStyle.Bold),
            BackgroundImage = LoadImage(settings.PlayButtonImagePath),
            BackgroundImageLayout = ImageLayout.Stretch
        };
        play.FlatAppearance.BorderSize = 0;
        play.Click += (_, _) => Play();
        Controls.Add(play);

        // Each link button is 96 pixels wide with an 8-pixel gap, so x steps by 104: the fourth
        // button starts at 332 and ends at 428.
        var x = 20;
        // Links with a null or empty Url get no button and leave no gap.
        foreach (var link in settings.LinkButtons.Where(link => !string.IsNullOrEmpty(link.Url)))
        {
            var image = LoadImage(link.ImagePath);
            var button = new Button
            {
                Location = new Point(x, 224),
                Size = new Size(96, 40),
                FlatStyle = FlatStyle.Flat,
                BackColor = Color.FromArgb(26, 26, 26),
                ForeColor = Color.White,
                BackgroundImage = image,
                BackgroundImageLayout = ImageLayout.Zoom,
                Text = image == null ? link.Tooltip : string.Empty
            };
            _toolTip.SetToolTip(button, link.Tooltip);
            button.Click += (_, _) => OpenUrl(link.Url);
            Controls.Add(button);
            x += 104;
        }

        Controls.Add(new Label { Location = new Point(20, 304), AutoSize = true, ForeColor = Color.Gray, Text = "Versión: " + environment.LocalVersion });
    }

    private void Play()
    {
        // With no executable, the error names the configured file name and the window stays open.
        if (!File.Exists(_environment.MainExePath))
        {
            MessageBox.Show(this, "No se encontró " + _environment.Settings.MainExecutableName, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // The game runs with the base folder as its working directory, not the launcher's current
        // one. Closing the form afterwards ends Application.Run and with it the launcher.
        Process.Start(new ProcessStartInfo(_environment.MainExePath) { WorkingDirectory = _environment.BaseDirectory });
        Close();
    }

    private static void OpenUrl(string url)
    {
        try
        {
            // Shell execution hands the URL to the system's default handler. A Win32Exception
            // outside Unix, and any other exception, propagates.
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
        catch (Win32Exception) when (Environment.OSVersion.Platform == PlatformID.Unix)
        {
            // Mono 6.6 and later no longer hands a URL to the desktop's opener (mono/mono#19836).
            Process.Start("xdg-open", url);
        }
    }

    /// <summary>Image paths in the settings are relative to the base folder; unset or missing files give none.</summary>
    private Image LoadImage(string relativePath)
    {
        if (string.IsNullOrEmpty(relativePath))
        {
            return null;
        }

        // Path.Combine keeps a rooted relativePath as it is, so absolute paths in the settings
        // also work.
        var path = Path.Combine(_environment.BaseDirectory, relativePath);
        return File.Exists(path) ? Image.FromFile(path) : null;
    }
}
