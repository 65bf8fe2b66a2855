/*
 * Runs the program's Main through reflection against the in-process office and checks its exit
 * codes, its printed messages and the PDF files it writes. The constructor writes an office
 * install's registry keys under the current user, pointing at the folder the tests run from, and
 * makes a fresh temporary folder that Dispose deletes with its contents. Each test writes
 * plain-text sources with write, calls run with command-line switches, then reads sPrinted. Page
 * counts follow from the office's 50 lines a page; the usage cases give -1 and other failures -2.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Xunit;

namespace OODoc2Pdf.Tests
{
    // one class: the tests share the office and the registry
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own random folder.
        /// </summary>
        private readonly string sDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// Console output of the latest run, kept even when Main throws.
        /// </summary>
        private string sPrinted;

        public ProgramTests()
        {
            // what an office installer leaves in the registry
            string sLocation = AppDomain.CurrentDomain.BaseDirectory;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\OpenOffice.org\Layers\URE\1"))
            {
                key.SetValue("UREINSTALLLOCATION", sLocation);
            }
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\OpenOffice.org\UNO\InstallPath"))
            {
                // An empty name sets the key's default value.
                key.SetValue("", sLocation);
            }
            Directory.CreateDirectory(sDir);
        }

        public void Dispose()
        {
            Directory.Delete(sDir, true);
        }

        /// <summary>
        /// The name may hold folders, which must already exist under sDir; it is returned unchanged
        /// so it can go straight into a -source switch.
        /// </summary>
        private string write(string sName, int nLines)
        {
            string[] lines = new string[nLines];
            for (int i = 0; i < nLines; i++)
            {
                lines[i] = sName + " line " + i;
            }
            File.WriteAllLines(Path.Combine(sDir, sName), lines);
            return sName;
        }

        private int run(params string[] args)
        {
            // Main is looked up as a non-public static method; the args array is wrapped in an
            // object array so it arrives as Main's single parameter, and an exception from Main
            // comes back wrapped in a TargetInvocationException.
            MethodInfo main = Assembly.Load("OODoc2Pdf").GetType("OODoc2Pdf.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                return (int)main.Invoke(null, new object[] { args });
            }
            finally
            {
                // Restored in finally, so a throwing Main does not leave later output captured.
                Console.SetOut(console);
                sPrinted = printed.ToString();
            }
        }

        [Fact]
        public void OneDocumentGivesItsPageCountAndAPdf()
        {
            string sOutput = Path.Combine(sDir, "out.pdf");

            // 120 lines at 50 a page: (120 + 49) / 50 = 3 pages.
            Assert.Equal(3, run("-source:" + write("a.txt", 120), "-sourcepath:" + sDir, "-output:" + sOutput));
            Assert.StartsWith("%PDF", File.ReadAllText(sOutput));

            // relative paths with a folder part start at the current directory
            Directory.CreateDirectory(Path.Combine(sDir, "sub", "docs"));
            write(Path.Combine("sub", "docs", "b.txt"), 60);
            string sCurrent = Environment.CurrentDirectory;
            // The current directory is process-wide, so it is restored in finally.
            Environment.CurrentDirectory = sDir;
            try
            {
                // 60 lines give 2 pages.
                Assert.Equal(2, run("-source:b.txt", "-sourcepath:" + Path.Combine("sub", "docs"), "-output:" + Path.Combine("sub", "out.pdf")));
            }
            finally
            {
                Environment.CurrentDirectory = sCurrent;
            }
            Assert.True(File.Exists(Path.Combine(sDir, "sub", "out.pdf")));
        }

        [Fact]
        public void SourcesUnderSourcePathAreMerged()
        {
            write("a.txt", 30);
            write("b.txt", 30);

            // Each file alone fits on one page, so 2 pages show that the 60 lines ended up in one
            // document.
            Assert.Equal(2, run("-source:a.txt|b.txt", "-sourcepath:" + sDir, "-output:" + Path.Combine(sDir, "out.pdf")));
        }

        [Fact]
        public void NoExitLeavesTheOfficeRunning()
        {
            string sSource = "-source:" + write("a.txt", 1);
            string sOutput = "-output:" + Path.Combine(sDir, "out.pdf");
            // bootstrap hands back the shared static office, the same one Main reaches; the office
            // still being the same shows that -noexit skipped terminate, and a new one after the
            // second run shows that terminate cleared it.
            object office = uno.util.Bootstrap.bootstrap();

            run(sSource, "-sourcepath:" + sDir, sOutput, "-noexit");
            Assert.Same(office, uno.util.Bootstrap.bootstrap());

            run(sSource, "-sourcepath:" + sDir, sOutput);
            Assert.NotSame(office, uno.util.Bootstrap.bootstrap());
        }

        [Fact]
        public void SourcePathAloneConvertsTheFilesOfThatFolder()
        {
            string sOutput = Path.Combine(sDir, "all.pdf");
            string sFolder = Path.Combine(sDir, "docs");
            Directory.CreateDirectory(sFolder);

            // An existing but empty folder is a failure (-2), not a usage case.
            Assert.Equal(-2, run("-sourcepath:" + sFolder, "-output:" + sOutput));
            Assert.Contains("No sources are defined.", sPrinted);

            write(Path.Combine("docs", "a.txt"), 30);
            write(Path.Combine("docs", "b.txt"), 30);
            // Two 30-line files, 60 lines, 2 pages.
            Assert.Equal(2, run("-sourcepath:" + sFolder, "-output:" + sOutput));
            Assert.StartsWith("%PDF", File.ReadAllText(sOutput));
        }

        [Fact]
        public void WithoutSourceTheUsageIsPrinted()
        {
            Assert.Equal(-1, run());
            Assert.Equal(-1, run("-output:" + Path.Combine(sDir, "out.pdf")));
            Assert.Equal(-1, run("-sourcepath:" + Path.Combine(sDir, "missing"), "-output:" + Path.Combine(sDir, "out.pdf")));
            // Only the output of the last run is checked.
            Assert.Contains("usage:", sPrinted);
        }

        [Fact]
        public void FailuresArePrintedAndGiveMinusTwo()
        {
            string sSourcePath = "-sourcepath:" + sDir;
            string sSource = "-source:" + write("a.txt", 1);

            Assert.Equal(-2, run(sSource, sSourcePath));
            Assert.Contains("No output is defined.", sPrinted);

            // The message names the missing source.
            Assert.Equal(-2, run("-source:missing.txt", sSourcePath, "-output:" + Path.Combine(sDir, "out.pdf")));
            Assert.Contains("missing.txt", sPrinted);

            // The folder does not exist, so the save fails.
            string sOutput = Path.Combine(sDir, "missing", "out.pdf");
            Assert.Equal(-2, run(sSource, sSourcePath, "-output:" + sOutput));
            Assert.Contains("The output file could not be saved: ", sPrinted);
            Assert.Contains(sOutput, sPrinted);
        }
    } //class ProgramTests
} //OODoc2Pdf.Tests
