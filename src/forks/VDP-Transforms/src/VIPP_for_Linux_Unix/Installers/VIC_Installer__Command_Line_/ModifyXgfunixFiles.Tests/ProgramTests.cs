/*
 * Integration tests that start the program as a separate `dotnet` process and then check three
 * things: its exit code, its console output, and the files it rewrote under a per-instance
 * temporary root. Each test first writes fixture files through `Write`, calls `Run`, and then
 * reads the files back. xUnit builds a new class instance for every test case, so each case gets
 * its own `root`. `Dispose` deletes that root afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

// Runs ModifyXgfunixFiles as the installer does: a child process whose environment
// points into a temporary print server tree.

namespace ModifyXgfunixFiles.Tests
{
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" form is 32 hex digits with no hyphens, so concurrent tests never share a
        /// tree. The trailing slash lets every path property below be built by plain string
        /// concatenation.
        /// </summary>
        string root = Path.Combine(Path.GetTempPath(), "xgfunix-" + Guid.NewGuid().ToString("N")) + "/";

        string Home     { get { return root + "home/"; } }
        string Data     { get { return root + "data/"; } }
        string VippHome { get { return root + "vipp/"; } }
        string VippData { get { return root + "vippdata/"; } }

        string Xgf        { get { return VippHome + "resources/xgf/src/xgf"; } }
        string XgfunixRun { get { return VippHome + "resources/xgf/src/xgfunix.run"; } }
        /// <summary>
        /// The startup file sits under `Data` plus a further "data/" segment. A copy of it under
        /// `Home` is expected to end up with identical contents.
        /// </summary>
        string Startup    { get { return Data + "data/ripService/ps/Startup/startupVIPP.ps"; } }
        string StartupInXpsHome { get { return Home + "data/ripService/ps/Startup/startupVIPP.ps"; } }
        /// <summary>
        /// On Unix a backslash is not a path separator, so this names one oddly named file directly
        /// inside the data directory. The test must spell it exactly as the program does to reach
        /// the same file.
        /// </summary>
        string ServerConfig     { get { return Data + "\\configuration\\server.config"; } }

        // The four places of vippconvert.joboptions, joined with backslashes as the program does.
        string[] JobOptions
        {
            get
            {
                return new[] { Home + "data\\xgfc\\xrxvpcf\\vippconvert.joboptions",
                               Data + "data\\xgfc\\xrxvpcf\\vippconvert.joboptions",
                               Home + "data\\ripService\\ps\\Settings\\vippconvert.joboptions",
                               Data + "data\\ripService\\ps\\Settings\\vippconvert.joboptions" };
            }
        }

        /// <summary>
        /// The recursive delete removes every fixture and backup the program produced, including
        /// any "_orig" copies.
        /// </summary>
        public void Dispose()
        {
            if (Directory.Exists(root))
            {
                Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// Parent directories are created first because `File.WriteAllLines` fails when the
        /// directory is missing. Each line is written with a trailing newline.
        /// </summary>
        static void Write(string path, params string[] lines)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, lines);
        }

        /// <summary>
        /// The tests vary only MajorVersion and "File System". The cases below show that "PSFS"
        /// selects the '%os%' path format and that the version decides how the job options are
        /// rewritten.
        /// </summary>
        void WriteServerConfig(string majorVersion, string fileSystem)
        {
            Write(ServerConfig, "[Product Name]", "Family: FreeFlow Print Server",
                  "[Product Version]", "MajorVersion: " + majorVersion,
                  "[PStoPDF]", "File System: " + fileSystem);
        }

        void WriteVippFiles()
        {
            // Both files hold hard-coded old locations such as /usr/xgf/. The first test expects
            // these to be replaced with paths under `VippHome` and `VippData`.
            Write(Xgf, "/XGFDIR (/usr/xgf/) def", "(C:/Old/resources/xgf/src/xgfdos.run) run");
            Write(XgfunixRun, "(/usr/xgf/src/xgf.ps) run", "/VPCDATA (/usr/xgfc/temp/) def",
                  "(/usr/vpcpfd/xrxvpcf/) run", "/SPOOL (/ps/mislib/xgfspool) def",
                  "/FONTS (/opt/fonts/) def", "% /var/spool/ was here");
            Write(Startup, "(/usr/xgf/src/xgf) run");
            Write(StartupInXpsHome, "(old) run");
        }

        (int exitCode, string output) Run(Dictionary<string, string> environment, params string[] args)
        {
            // Redirecting standard output requires `UseShellExecute` to be false.
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };

            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "ModifyXgfunixFiles.dll"));

            foreach (string arg in args)
            {
                start.ArgumentList.Add(arg);
            }

            // These variables are removed so that values inherited from the test runner cannot
            // leak in. The four base variables are then set, and per-test overrides are applied
            // last so they win.
            foreach (string name in new[] { "XPS_VIPP_HOME", "XPS_VIPP_DATA", "VIPP_XGF_DIRPATH", "VIPP_XGF_STARTUPFILE", "VIPP_XGF_SPOOLFILE" })
            {
                start.Environment.Remove(name);
            }

            start.Environment["XPS_HOME"]      = Home;
            start.Environment["XPS_DATA"]      = Data;
            start.Environment["XPS_VIPP_HOME"] = VippHome;
            start.Environment["XPS_VIPP_DATA"] = VippData;

            // A null environment is treated as "no overrides".
            foreach (var pair in environment ?? new Dictionary<string, string>())
            {
                start.Environment[pair.Key] = pair.Value;
            }

            using (Process process = Process.Start(start))
            {
                // Output is read to the end before `WaitForExit`. Waiting first could block
                // forever if the child fills the pipe buffer.
                string output = process.StandardOutput.ReadToEnd();

                process.WaitForExit();

                return (process.ExitCode, output);
            }
        }

        [Fact]
        public void DriveFormatRewritesVippPathsOnce()
        {
            WriteVippFiles();

            var (exitCode, output) = Run(null, "A4");

            Assert.Equal(0, exitCode);
            Assert.Contains("Using the 'Drive:' format", output);

            string xgf = File.ReadAllText(Xgf);
            Assert.Contains("/XGFDIR (" + VippHome + "resources/xgf/) def", xgf);
            Assert.Contains("(" + VippHome + "resources/xgf/src/xgfdos.run) run", xgf);

            string run = File.ReadAllText(XgfunixRun);
            Assert.Contains("(" + VippHome + "resources/xgf/src/xgf.ps) run", run);
            Assert.Contains("/VPCDATA (" + VippData + "data/xgfc/temp/) def", run);
            Assert.Contains("(" + VippData + "data/xgfc/vpcpfd/xrxvpcf/) run", run);
            Assert.Contains("/SPOOL (" + VippData + "data/xgfc/temp/xgfspool) def", run);
            // The FONTS line is kept but commented out with "% ".
            Assert.Contains("% /FONTS (/opt/fonts/) def", run);
            // The leading newline proves the already commented line still starts a line unchanged,
            // rather than gaining a second "% ".
            Assert.Contains("\n% /var/spool/ was here", run);

            string startup = File.ReadAllText(Startup);
            Assert.Contains("(" + VippHome + "resources/xgf/src/xgf) run", startup);
            // The startup file under the XPS home must receive the same rewritten contents as the
            // one under XPS data.
            Assert.Equal(startup, File.ReadAllText(StartupInXpsHome));

            // A second run must be a no-op. Each file is reported as unmodified and its contents
            // stay byte-for-byte equal, which shows the rewrite does not re-apply to its own
            // output.
            var (secondExitCode, secondOutput) = Run(null, "A4");

            Assert.Equal(0, secondExitCode);
            Assert.Contains("No modifications made to: " + Xgf, secondOutput);
            Assert.Contains("No modifications made to: " + XgfunixRun, secondOutput);
            Assert.Contains("No modifications made to: " + Startup, secondOutput);
            Assert.Equal(xgf, File.ReadAllText(Xgf));
            Assert.Equal(run, File.ReadAllText(XgfunixRun));
        }

        [Fact]
        public void OsFormatFromServerConfigDropsTheDriveColon()
        {
            WriteVippFiles();
            WriteServerConfig("22.1", "PSFS");

            // The files still sit at `Xgf` and the other real paths, located through
            // VIPP_XGF_DIRPATH, while the written paths come from the drive-style variables. For
            // example, "D:\VIPPDATA\" becomes "%os%/D/VIPPDATA/", and "data/xgfc/temp/" is
            // appended for VPCDATA.
            var environment = new Dictionary<string, string>
            {
                { "XPS_VIPP_HOME", "C:/VIPP/" },
                { "XPS_VIPP_DATA", "D:\\VIPPDATA\\" },
                { "VIPP_XGF_DIRPATH", VippHome + "resources/xgf/" },
            };

            var (exitCode, output) = Run(environment);

            Assert.Equal(0, exitCode);
            Assert.Contains("Using the '%os%' format", output);
            Assert.Contains("/XGFDIR (%os%/C/VIPP/resources/xgf/) def", File.ReadAllText(Xgf));

            string run = File.ReadAllText(XgfunixRun);
            Assert.Contains("/VPCDATA (%os%/D/VIPPDATA/data/xgfc/temp/) def", run);
            Assert.Contains("/SPOOL (%os%/D/VIPPDATA/data/xgfc/temp/xgfspool) def", run);
            Assert.Contains("(%os%/C/VIPP/resources/xgf/src/xgf) run", File.ReadAllText(Startup));
        }

        /// <summary>
        /// Version 20.1 turns "xeroxresolution" into a literal [2400 2400] and drops the colorants
        /// line. Version 22.1 does the reverse and inserts the colorants line after the resolution.
        /// </summary>
        [Theory]
        [InlineData("20.1", "/HWResolution xeroxresolution", "  /SeparationColorNames xeroxcolorants",
                    "  /HWResolution [2400 2400]", false)]
        [InlineData("22.1", "/HWResolution [2400 2400]", null,
                    "  /HWResolution xeroxresolution", true)]
        public void JobOptionsFollowTheServerVersion(string majorVersion, string resolution, string colorants,
                                                     string expectedResolution, bool expectColorants)
        {
            WriteServerConfig(majorVersion, "Windows");

            // The fixture lines are "<<" at index 0, PageSize at 1, resolution at 2, the optional
            // colorants line, and then ">> setpagedevice". The index checks below rely on this
            // order.
            var original = new List<string> { "<<", "  /PageSize [595.276 841.890]", "  " + resolution };
            if (colorants != null)
            {
                original.Add(colorants);
            }
            original.Add(">> setpagedevice");

            foreach (string path in JobOptions)
            {
                Write(path, original.ToArray());
            }

            var (exitCode, output) = Run(null);

            Assert.Equal(0, exitCode);
            Assert.Contains("FFPS must be manually restarted", output);

            foreach (string path in JobOptions)
            {
                string[] lines = File.ReadAllLines(path);

                // The page size is replaced with xeroxdefaultpagesize for both versions.
                Assert.Equal("  /PageSize xeroxdefaultpagesize", lines[1]);
                Assert.Equal(expectedResolution, lines[2]);
                if (expectColorants)
                {
                    // `lines[3..]` is everything after the resolution line, so this also checks
                    // that no other lines were added or lost.
                    Assert.Equal(new[] { "  /SeparationColorNames xeroxcolorants", ">> setpagedevice" }, lines[3..]);
                }
                else
                {
                    Assert.Equal(new[] { ">> setpagedevice" }, lines[3..]);
                }
                // Before rewriting, the program keeps the untouched original beside each file with
                // an "_orig" suffix.
                Assert.Equal(original, File.ReadAllLines(path + "_orig"));
            }
        }

        [Fact]
        public void FilesHeldByAnotherProcessAreRefused()
        {
            WriteVippFiles();
            WriteServerConfig("22.1", "Windows");

            // The open stream with `FileShare.None` stands in for a running print server holding
            // the config file. The program must refuse with exit code 255 and ask for the server
            // to be stopped.
            using (new FileStream(ServerConfig, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                var (exitCode, output) = Run(null);

                Assert.Equal(255, exitCode);
                Assert.Contains("FFPS must be stopped", output);
            }

            // A locked xgf file is a different failure: exit code 254 with a message naming the
            // file.
            using (new FileStream(Xgf, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                var (exitCode, output) = Run(null);

                Assert.Equal(254, exitCode);
                Assert.Contains("Problem updating " + Xgf, output);
            }
        }

        [Fact]
        public void ArgumentsChoosePaperSizeAndSilence()
        {
            // No fixture files exist here, so both lookups report "cannot be found", yet the exit
            // code is still 0.
            var (exitCode, output) = Run(null, "A4");

            Assert.Equal(0, exitCode);
            Assert.Contains("The 'A4' paper size was specified.", output);
            Assert.Contains("The xgf file cannot be found in:", output);
            Assert.Contains("The vippconvert.joboptions file cannot be found in:", output);

            Assert.Contains("No paper size was specified; 'USLetter' is the default", Run(null).output);
            // "Letter" is reported as 'USLetter', the same name used as the default when no
            // argument is given.
            Assert.Contains("The 'USLetter' paper size was specified.", Run(null, "Letter").output);
            // A second argument of "false" suppresses all output while the exit code stays 0.
            Assert.Equal((0, ""), Run(null, "A4", "false"));
        }
    }
}
