/*
 * Keeps key=value settings in a sectioned text file with no caching: every ReadValue or WriteValue
 * call re-reads the whole file through Parse, and WriteValue then rewrites it through Save from
 * the parsed dictionaries. Section and key lookups ignore case. The constructor creates the file
 * with a default layout when it is absent, so later reads can assume it exists.
 */
namespace BriveDex;

public sealed class IniFile
{
    private readonly string _path;

    public IniFile(string path)
    {
        _path = path;
        EnsureFileExists();
    }

    public string ReadValue(string sectionName, string key)
    {
        var data = Parse();
        // A missing section or key yields an empty string, never null.
        return data.TryGetValue(sectionName, out var section) && section.TryGetValue(key, out var value)
            ? value
            : string.Empty;
    }

    public int ReadIntValue(string sectionName, string key, int defaultValue)
    {
        // Empty or non-numeric text, such as that of a missing key, falls back to defaultValue.
        return int.TryParse(ReadValue(sectionName, key), out var value) ? value : defaultValue;
    }

    public void WriteValue(string sectionName, string key, string value)
    {
        var data = Parse();
        if (!data.TryGetValue(sectionName, out var section))
        {
            section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            data[sectionName] = section;
        }

        section[key] = value;
        Save(data);
    }

    private Dictionary<string, Dictionary<string, string>> Parse()
    {
        var data = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
        // Keys that appear before any header are stored under the empty section name.
        var currentSection = string.Empty;

        foreach (var rawLine in File.ReadAllLines(_path))
        {
            var line = rawLine.Trim();
            if (string.IsNullOrWhiteSpace(line) || line.StartsWith(';'))
            {
                continue;
            }

            if (line.StartsWith('[') && line.EndsWith(']'))
            {
                // "[Window]" becomes section "Window"; a repeated header reuses the existing
                // dictionary, so its keys merge.
                currentSection = line[1..^1];
                if (!data.ContainsKey(currentSection))
                {
                    data[currentSection] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                }

                continue;
            }

            var separatorIndex = line.IndexOf('=');
            // Lines with no '=' or starting with '=' (index 0) have no key and are skipped.
            if (separatorIndex <= 0)
            {
                continue;
            }

            var key = line[..separatorIndex].Trim();
            // "  Alpha = 10" gives key "Alpha" and value "10"; only the first '=' splits, so later
            // ones stay in the value, and a repeated key keeps its last value.
            var value = line[(separatorIndex + 1)..].Trim();
            if (!data.ContainsKey(currentSection))
            {
                data[currentSection] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            }

            data[currentSection][key] = value;
        }

        return data;
    }

    private void Save(Dictionary<string, Dictionary<string, string>> data)
    {
        var content = new System.Text.StringBuilder();
        foreach (var section in data)
        {
            if (!string.IsNullOrEmpty(section.Key))
            {
                content.AppendLine($"[{section.Key}]");
            }

            foreach (var pair in section.Value)
            {
                content.AppendLine($"{pair.Key}={pair.Value}");
            }

            content.AppendLine();
        }

        // TrimEnd drops the blank line after the last section, and a single newline ends the file;
        // comment lines skipped by Parse are not written back.
        File.WriteAllText(_path, content.ToString().TrimEnd() + Environment.NewLine);
    }

    private void EnsureFileExists()
    {
        if (File.Exists(_path))
        {
            return;
        }

        // The full path gives a bare file name the working folder as its directory part.
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path))!);
        File.WriteAllText(_path,
            "[Window]\nWindowMode=1\nBorderless=0\nResolution=7\n[Antilag]\nDeleteWings=0\nDeleteShadows=0\nDeleteObjects=0\nDeleteFloor=0\nDeleteSkills=0\nDeleteStaticEffects=0\nDeleteDynamicEffects=0\nDeleteInterface=0\nDeleteHealthBar=0\n[Sound]\nEnableSound=1\nSoundLevel=0\nEnableMusic=1\nMusicLevel=0\n[User]\nUsername=\n[Language]\nLangSelection=Spn\n[MiniMap]\nAlpha=10\nZoomLevel=0\n[Font]\nFontName=@Yu Gothic\nFontHeight=16\nFontBold=1\nFontItalic=0\nFontCharset=1\nFontWidth=0\nFontUnderline=0\nFontQuality=3\nFontStrikeOut=0");
    }
}
