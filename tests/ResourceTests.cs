/*
 * Checks where the program's assets are kept: the three PNG images must be built into the
 * assembly's WPF resource bundle, and the icon and the three sound files must sit as loose files
 * in the test run's base directory.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Resources;
using WpfClock;
using Xunit;

namespace WpfClock.Tests
{
    public class ResourceTests
    {
        [Fact]
        public void ImagesAreBuiltInAndIconAndSoundsStandBesideTheProgram()
        {
            var assembly = typeof(OperateIniFile).Assembly;
            using (var reader = new ResourceReader(assembly.GetManifestResourceStream("WpfClock.g.resources")))
            {
                // Each entry key is a resource path, and the asserts below compare them in
                // lowercase.
                var names = reader.Cast<DictionaryEntry>().Select(e => (string)e.Key).ToList();
                Assert.Contains("images/alarm1.png", names);
                Assert.Contains("images/alarm2.png", names);
                Assert.Contains("tu/222.png", names);
            }

            string dir = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string file in new[] { "Images/16.ico", "sounds/success.wav", "sounds/fail.wav", "sounds/ddd.wav" })
            {
                Assert.True(File.Exists(Path.Combine(dir, file)), file);
            }
        }
    }
}
