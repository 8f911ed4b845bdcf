/*
 * Tests of rule parsing and helpers. They cover the defaults and fallbacks of RangeInt32, the
 * round trip of the other range types under a culture that writes decimals with a comma,
 * CommonHelper.RelativePath and Seek, and how Settings works out the client targets from the
 * SteClient template and from project type GUIDs. Settings.SettingsInfo is static and shared, so
 * tests that depend on it assign a new instance before checking. Parallel runs are switched off
 * for the assembly in Sample.cs, because these tests change the thread culture and this static
 * state.
 */
using System;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace SelfTrackingEntityGenerator.EFExtension.Tests
{
    public class RulesTests
    {
        private static readonly XNamespace Ste = "http://selftrackingentity.codeplex.com/EFExtension/2012/05";
        private static readonly XNamespace Pem = "http://schemas.microsoft.com/PEM/2009/01";

        [Fact]
        public void RangeKeepsTheDefaultForAMissingBoundAndReadsAnUnreadableOneAsZero()
        {
            // Three cases: an unreadable MinimumValue such as "abc" gives 0, a missing
            // MaximumValue keeps the default 10, and an element that is not a Range gives null
            // instead of a rule.
            RangeInt32 range = RangeInt32.ParseXElement(new XElement(Ste + "Range", new XAttribute("MinimumValue", "abc")));
            Assert.Equal(0, range.MinimumValue);
            Assert.Equal(10, range.MaximumValue);
            Assert.Null(RangeInt32.ParseXElement(new XElement(Ste + "Required")));
        }

        [Fact]
        public void RangeBoundsReadBackAsWrittenOnACommaDecimalMachine()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as the decimal separator, so "10.5" read with the current culture
            // would not come back as 10.5; the round trips below therefore show that the invariant
            // format is used both ways.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // The PEM form writes its bounds with a dot, whatever culture the machine uses.
                XElement pem = new XElement(Pem + "Range", new XAttribute("MinimumValue", "0.5"), new XAttribute("MaximumValue", "10.5"));
                Assert.Equal(10.5m, RangeDecimal.ParseXElement(new RangeDecimal { MaximumValue = 10.5m }.ToXElement()).MaximumValue);
                Assert.Equal(10.5d, RangeDouble.ParseXElement(new RangeDouble { MaximumValue = 10.5d }.ToXElement()).MaximumValue);
                Assert.Equal(10.5f, RangeSingle.ParseXElement(new RangeSingle { MaximumValue = 10.5f }.ToXElement()).MaximumValue);
                Assert.Equal(0.5d, RangeDouble.ParsePemXElement(pem).MinimumValue);
                Assert.Equal(10.5m, RangeDecimal.ParsePemXElement(pem).MaximumValue);
                Assert.Equal(10.5f, RangeSingle.ParsePemXElement(pem).MaximumValue);
            }
            finally
            {
                // The previous culture is restored in finally, so a failed assertion does not
                // leave other tests running under de-DE.
                Thread.CurrentThread.CurrentCulture = culture;
            }

            RangeTimeSpan time = RangeTimeSpan.ParseXElement(new RangeTimeSpan { MinimumValue = TimeSpan.FromHours(1), MaximumValue = TimeSpan.FromMinutes(150) }.ToXElement());
            Assert.Equal(TimeSpan.FromHours(1), time.MinimumValue);
            Assert.Equal(TimeSpan.FromMinutes(150), time.MaximumValue);
        }

        [Fact]
        public void RelativePathGivesFoldersAndFilesBelowOrBesideTheBase()
        {
            // The base folder has no trailing backslash but is still taken as a folder, while a
            // trailing backslash on the target is kept in the result. A target on another drive
            // has no relative path and throws.
            Assert.Equal(@"Res\", CommonHelper.RelativePath(@"C:\Proj", @"C:\Proj\Res\"));
            Assert.Equal(@"Res\A.resx", CommonHelper.RelativePath(@"C:\Proj", @"C:\Proj\Res\A.resx"));
            Assert.Equal(@"..\Other\A.resx", CommonHelper.RelativePath(@"C:\Proj", @"C:\Other\A.resx"));
            Assert.Throws<ArgumentException>(() => CommonHelper.RelativePath(@"C:\Proj", @"D:\Proj\A.resx"));
        }

        [Fact]
        public void SeekFindsAMatchThatBeginsInsideAFailedPartialMatch()
        {
            // In "sstring a" the first 's' matches, then the second 's' fails against 't', and the
            // real match begins at index 1. A search that went on after the failed character would
            // miss it; "aab" and "aaab" are the same case, and -1 means there is no match.
            Assert.Equal(1, Seek("sstring a", "string a"));
            Assert.Equal(1, Seek("aab", "ab"));
            Assert.Equal(1, Seek("aaab", "aab"));
            Assert.Equal(-1, Seek("abc", "abd"));
        }

        [Fact]
        public void TemplateDecidesTheTargetsAndTheirVersions()
        {
            Sample sample = new Sample();
            // With the WPF target in the template replaced by "None", only Silverlight5 remains,
            // so the option becomes Silverlight and the WPF version becomes empty.
            sample.Replace(@"Model/Model.SteClient.tt", "@\"WPF4\"", "@\"None\"");
            Assert.True(Settings.VerifyModelClass(sample.Open().Designer.Dte.As<EnvDTE.DTE>()));
            Assert.Equal(SteSettingsEditorEnum.Silverlight, Settings.SettingsInfo.EditorOption);
            Assert.Equal("Silverlight5", Settings.SettingsInfo.SilverlightVersion);
            Assert.Equal(string.Empty, Settings.SettingsInfo.WPFVersion);

            // The file already lost its WPF target, and now the Silverlight target goes too.
            // SettingsInfo is reset because it is static and still holds the result of the first
            // open.
            sample.Replace(@"Model/Model.SteClient.tt", "@\"Silverlight5\"", "@\"None\"");
            Settings.SettingsInfo = new SettingsInfo();
            Assert.True(Settings.VerifyModelClass(sample.Open().Designer.Dte.As<EnvDTE.DTE>()));
            Assert.NotEqual(SteSettingsEditorEnum.WPF, Settings.SettingsInfo.EditorOption);
            Assert.NotEqual(SteSettingsEditorEnum.Silverlight, Settings.SettingsInfo.EditorOption);
            Assert.NotEqual(SteSettingsEditorEnum.Both, Settings.SettingsInfo.EditorOption);
        }

        [Fact]
        public void ProjectTypeGuidsDecideWpfAndSilverlight()
        {
            Sample sample = new Sample();
            // The Wpf project gets an explicit ProjectTypeGuids list and the Silverlight project
            // gets one more GUID. The asserts expect Wpf still to count as WPF and Silverlight to
            // drop out of the Silverlight list.
            sample.Replace(@"Wpf/Wpf.csproj", "<OutputType>", "<ProjectTypeGuids>{60DC8134-EBA5-43B8-BCC9-BB4BC16C2548};{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}</ProjectTypeGuids><OutputType>");
            sample.Replace(@"Silverlight/Silverlight.csproj", "{A1591282-1198-4647-A2B1-27E5FF5F6F3B};", "{A1591282-1198-4647-A2B1-27E5FF5F6F3B};{F2A71F9B-5D33-465A-A702-920D77279786};");
            EnvDTE.DTE dte = sample.Open().Designer.Dte.As<EnvDTE.DTE>();
            Settings.SettingsInfo = new SettingsInfo();
            Settings.VerifyModelClass(dte);
            // Setting Both makes UpdateSettingsInfo fill the WPF list and the Silverlight list
            // together.
            Settings.SettingsInfo.EditorOption = SteSettingsEditorEnum.Both;

            Settings.UpdateSettingsInfo(dte);

            Assert.Equal(new[] { "Wpf" }, Settings.SettingsInfo.ProjectListWPF.Select(n => n.Name));
            Assert.Empty(Settings.SettingsInfo.ProjectListSL);
        }

        /// <summary>
        /// Seek works on a stream, so the text is written to a temporary file and read back from
        /// there.
        /// </summary>
        private static long Seek(string text, string searchString)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            using (FileStream fs = File.OpenRead(path))
            {
                return CommonHelper.Seek(fs, searchString);
            }
        }
    }
}
