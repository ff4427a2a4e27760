/*
 * Looks up one value in an ini-style text file by section and key, matching both without regard to
 * case. It returns the given default when the file, the section or the key is missing. Every line
 * is trimmed, and the first matching key in a matching section wins.
 */
using System;
using System.IO;

namespace WpfClock
{
    /// <summary>
    /// 读取ini配置文件
    /// </summary>
    public static class OperateIniFile
    {
        public static string read(string section, string key, string def, string filePath)
        {
            if (!File.Exists(filePath))
                return def;

            string current = null;
            foreach (string raw in File.ReadAllLines(filePath))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // A header such as "[ColorIn]" sets current to "ColorIn"; lines before any
                    // header leave current null, so they never match.
                    current = line.Substring(1, line.Length - 2).Trim();
                }
                else if (string.Equals(current, section, StringComparison.OrdinalIgnoreCase))
                {
                    int eq = line.IndexOf('=');
                    // eq > 0 skips lines that have no '=' or an empty key; the value is everything
                    // after the first '=', so "a=b=c" gives "b=c".
                    if (eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                        return line.Substring(eq + 1).Trim();
                }
            }
            return def;
        }
    }
}
