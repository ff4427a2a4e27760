/*
 * Checks OperateIniFile.read against temporary ini files. It confirms that section and key names
 * match whatever their case, that a key is read only from its own section, and that the default
 * comes back for a missing file, section or key.
 */
using System.IO;
using WpfClock;
using Xunit;

namespace WpfClock.Tests
{
    public class OperateIniFileTests
    {
        [Fact]
        public void ReadsEachKeyFromItsOwnSectionWhateverTheCase()
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, new[]
            {
                "[Color]",
                " acolor = #FF112233 ",
                "[ColorIn]",
                "acolor=#FF445566",
            });

            // The spaces around " acolor = #FF112233 " are trimmed, and the same key under
            // [ColorIn] is not picked up.
            Assert.Equal("#FF112233", OperateIniFile.read("color", "ACOLOR", "def", path));
            Assert.Equal("#FF445566", OperateIniFile.read("COLORIN", "AColor", "def", path));
            File.Delete(path);
        }

        [Fact]
        public void GivesTheDefaultForMissingFileSectionOrKey()
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, new[] { "[TimeInfo]", "TimeZone=Tokyo Standard Time" });

            Assert.Equal("def", OperateIniFile.read("TimeInfo", "TimeZone", "def", path + ".missing"));
            // The key exists only under TimeInfo, so a lookup in Color must miss.
            Assert.Equal("def", OperateIniFile.read("Color", "TimeZone", "def", path));
            Assert.Equal("def", OperateIniFile.read("TimeInfo", "acolor", "def", path));
            File.Delete(path);
        }
    }
}
