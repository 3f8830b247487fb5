using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace GalriTra.Tests
{
    /// <summary>
    /// The dictionaries of GalriTra.Resource are read as XML beside the keys the sources name, since a missing
    /// key leaves a screen with empty text and a duplicate key stops the dictionary from loading.
    /// </summary>
    public class ResourceTests
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>
        /// Walks up from this source file, so the root is found wherever the build puts its output.
        /// </summary>
        private static string Root([CallerFilePath] string source = null)
        {
            var dir = new DirectoryInfo(Path.GetDirectoryName(source));
            while (!File.Exists(Path.Combine(dir.FullName, "GalriTra.sln")))
            {
                dir = dir.Parent;
            }
            return dir.FullName;
        }

        private static string Theme(string file) => Path.Combine(Root(), "GalriTra.Resource", "src", "Theme", "Default", file);

        private static List<string> KeysOf(string xaml, string element) =>
            XDocument.Load(xaml).Root.Elements().Where(e => e.Name.LocalName == element).Select(e => (string)e.Attribute(X + "Key")).ToList();

        private static IEnumerable<string> Matches(string text, string pattern) =>
            Regex.Matches(text, pattern).Select(m => m.Groups[1].Value);

        [Fact]
        public void EachLanguageHoldsEveryTextKeyTheCodeReads()
        {
            var root = Root();
            var read = new HashSet<string>(Matches(File.ReadAllText(Path.Combine(root, "GalriTra.Resource", "src", "Strings.cs")), "GetString\\(\"([^\"]+)\"\\)"));
            Assert.Equal(258, read.Count);
            foreach (var folder in new[] { "Enum", "Model" })
            {
                foreach (var file in Directory.GetFiles(Path.Combine(root, "GalriTra.Module.DAL", "src", folder), "*.cs", SearchOption.AllDirectories))
                {
                    // Text keys stand alone in a literal or as fields of a comma-separated description.
                    foreach (var literal in Matches(File.ReadAllText(file), "\"([^\"\\r\\n]*)\""))
                    {
                        read.UnionWith(Matches(literal, "\\b(txt_\\w+)"));
                    }
                }
            }

            Dictionary<string, string> english = null;
            foreach (var language in new[] { "en", "ch", "ru" })
            {
                var entries = XDocument.Load(Theme(Path.Combine("String", $"Strings_{language}.xaml"))).Root.Elements()
                    .Where(e => e.Name.LocalName == "String");
                // ToDictionary throws on a duplicate key, as loading the dictionary would.
                var texts = entries.ToDictionary(e => (string)e.Attribute(X + "Key"), e => e.Value);
                Assert.Empty(read.Except(texts.Keys));
                Assert.DoesNotContain(texts, t => string.IsNullOrWhiteSpace(t.Value));
                english ??= texts;
                // A text given to string.Format needs the same placeholders in every language.
                Assert.DoesNotContain(texts, t => Regex.Matches(t.Value, "\\{\\d+\\}").Count != Regex.Matches(english[t.Key], "\\{\\d+\\}").Count);
            }
            Assert.Contains("{0}", english["txt_setting_quick_setting_hot_key_duplicate_warnning"]);
        }

        [Fact]
        public void BrushAndImageDictionariesHoldEveryKeyTheCodeReads()
        {
            var root = Root();
            var src = Path.Combine(root, "GalriTra.Resource", "src");
            var dal = Path.Combine(root, "GalriTra.Module.DAL", "src");
            var brushes = Matches(File.ReadAllText(Path.Combine(src, "Brushes.cs")), "GetResource<Brush>\\(\"([^\"]+)\"\\)").ToList();
            var images = Matches(File.ReadAllText(Path.Combine(src, "Images.cs")), "GetResource<ImageSource>\\(\"([^\"]+)\"\\)")
                .Concat(Matches(File.ReadAllText(Path.Combine(dal, "Enum", "DeviceModelEnum.cs")), "Description\\(\"(img_\\w+)\"\\)"))
                .Concat(Matches(File.ReadAllText(Path.Combine(dal, "Model", "DataFactory.cs")), "IconKey\\s*=\\s*\"(\\w+)\"")).ToList();

            Assert.Equal(11, brushes.Count);
            Assert.Empty(brushes.Except(KeysOf(Theme("Brushes.xaml"), "SolidColorBrush")));
            Assert.Empty(images.Except(KeysOf(Theme("Images.xaml"), "DrawingImage")));
        }
    }
}
