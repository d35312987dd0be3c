/*
 * Rewrites installed script and job-option files so their embedded paths and page-device settings
 * match this machine. It is driven by environment variables, two optional command-line arguments
 * and a server.config file. Main resolves and normalizes the directories, then calls
 * GetServerDotConfigInfo to pick a '%os%'-prefixed or drive-letter path form and the custom
 * settings to enable. It then calls ModifyXgfFile, ModifyXgfunixRunFile, ModifyStartupVIPPFile and
 * ModifyVippConvertJobOptions in that order. Each modifier rebuilds its file line by line and
 * writes it back only when something changed. Main returns -1 if the configuration cannot be read,
 * -2 on the first failed modifier, otherwise 0.
 */
using System;

// This C# program updates the xgf, xgfunix.run, startupVIPP.ps files.

namespace ModifyXgfunixFiles
{
    /// <summary>
    /// All members are static; displayMessages is the only state shared between methods, written
    /// once in Main and read by WriteConsoleMessage.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Starts true so messages show by default; only a second argument equal to "false" turns
        /// them off, and then errors are silenced too.
        /// </summary>
        static bool displayMessages = true;
        /// <summary>
        /// Compared against the first argument with exact, case-sensitive equality, so "a4" does
        /// not select A4.
        /// </summary>
        static string mediaA4 = "A4";

        /// <summary>
        /// Width and height in points, written exactly as they appear inside a /PageSize [...]
        /// entry; ModifyVippConvertJobOptions both matches and writes this text, so the spacing and
        /// decimals must stay as they are.
        /// </summary>
        static string pageSizeA4       = "595.276 841.890";
        /// <summary>
        /// Same role as pageSizeA4; because it also serves as the default in Main, any page size
        /// that is not A4 is written as this value.
        /// </summary>
        static string pageSizeUSLetter = "612.000 792.000";

        static int Main(string[] args)
        {
            string xpsVippHome      = Environment.GetEnvironmentVariable("XPS_VIPP_HOME");
            string xpsHome          = Environment.GetEnvironmentVariable("XPS_HOME");
            string xpsVippData      = Environment.GetEnvironmentVariable("XPS_VIPP_DATA");
            string xpsData          = Environment.GetEnvironmentVariable("XPS_DATA");
            string vippXgfStartup   = Environment.GetEnvironmentVariable("VIPP_XGF_STARTUPFILE");
            string vippXgfSpoolFile = Environment.GetEnvironmentVariable("VIPP_XGF_SPOOLFILE");
            string vippXgfDirPath   = Environment.GetEnvironmentVariable("VIPP_XGF_DIRPATH");

            // Holds one of the two page-size strings by reference; ModifyVippConvertJobOptions
            // compares against the same static strings to decide which value to write.
            string vippConvertPageSize = pageSizeUSLetter;
            
            // Receives the 0 or 1 result of each ModifyVippConvertJobOptions call; the total below
            // is summed over all four candidate files.
            int jobOptionsFileModifiedCounter = 0;
            int jobOptionsFileModifiedTotal   = 0;

            if (args.Length > 0)
            {
                // The second argument is read only when a first one exists, so silencing messages
                // always requires passing a paper size first.
                if ((args.Length > 1) && (args[1] == "false"))
                {
                    displayMessages = false;
                }

                // The installer script selects "4" if all other choices are not chosen, so
                // that "USLetter" is the default if "A4" is not chosen.
                if (args[0] == mediaA4)
                {
                    // Every other first argument, including an empty string, leaves the USLetter
                    // default in place.
                    vippConvertPageSize = pageSizeA4;

                    WriteConsoleMessage("\n\n The 'A4' paper size was specified.\n");
                }
                else
                {
                    WriteConsoleMessage("\n\n The 'USLetter' paper size was specified.\n");
                }
            }
            else
            {
                WriteConsoleMessage("\n\n No paper size was specified; 'USLetter' is the default paper size.\n");
            }

            if (xpsVippHome == null)
            {
                // This default value may work for non-installer VIPP builds.
                xpsVippHome = "C:/Program Files (x86)/Obrefen-PS/";

                // From here on the home path is always non-null, which the later path building
                // relies on.
                WriteConsoleMessage(string.Format(" XPS_VIPP_HOME environment variable does not exist. Using default value:\n  {0}", xpsVippHome));
            }

            // Another program will check for backslashes and make sure the floating point
            // constants, such as 76.956796, have the decimal point.  Just make sure there
            // are no double slashes.
            xpsVippHome = xpsVippHome.Replace("\\", "/");
            // Example: "C:\Apps\Home" becomes "C:/Apps/Home", and the check below adds the
            // trailing slash to give "C:/Apps/Home/".
            xpsVippHome = xpsVippHome.Replace("//", "/");

            // Later code appends relative parts such as "resources/xgf/" directly, so every
            // directory string must end with exactly one slash.
            if (!xpsVippHome.EndsWith("/"))
            {
                xpsVippHome += "/";
            }

            if (xpsVippData == null)
            {
                // This default value may work for non-installer VIPP builds.
                xpsVippData = xpsData;

                // The fallback is the raw data directory value, which the two Replace calls below
                // then normalize.
                WriteConsoleMessage(string.Format(" XPS_DATA environment variable does not exist. Using default value:\n  {0}", xpsVippData));
            }

            // Another program will check for backslashes and make sure the floating point
            // constants, such as 76.956796, have the decimal point.  Just make sure there
            // are no double slashes.
            xpsVippData = xpsVippData.Replace("\\", "/");
            // Example: "D:\Data\\" becomes "D:/Data//" and then "D:/Data/".
            xpsVippData = xpsVippData.Replace("//", "/");

            if (!xpsVippData.EndsWith("/"))
            {
                xpsVippData += "/";
            }

            if (vippXgfDirPath == null)
            {
                // Don't want to bring in %xgf_dir% and other environment variables to PS.
                vippXgfDirPath = xpsVippHome + "resources/xgf/";

                // The default is built from the already normalized home path, so it only needs its
                // trailing slash checked.
                WriteConsoleMessage(string.Format(" VIPP_XGF_DIRPATH environment variable does not exist.  Using default value:\n  {0}", vippXgfDirPath));
            }

            // Another program will check for backslashes and make sure the floating point
            // constants, such as 76.956796, have the decimal point.  Just make sure there
            // are no double slashes.
            vippXgfDirPath = vippXgfDirPath.Replace("\\", "/");
            // An environment-supplied value may use backslashes; this normalizing applies to it as
            // well as to the default.
            vippXgfDirPath = vippXgfDirPath.Replace("//", "/");

            if (!vippXgfDirPath.EndsWith("/"))
            {
                vippXgfDirPath += "/";
            }

            // A slash-normalized copy of the raw home path, so the check below also catches a
            // startup value that was written with forward slashes.
            string xpsHomeBS = xpsHome;
            xpsHomeBS = xpsHomeBS.Replace("\\", "/");
            xpsHomeBS = xpsHomeBS.Replace("//", "/");
            // A startup path that points inside the home directory is replaced as well, so the
            // edit targets the copy under the data directory; the copy under the home directory is
            // handled separately through vippXgfStartupInXPS_HOME.
            if ((vippXgfStartup == null) || vippXgfStartup.Contains(xpsHome) ||
                                            vippXgfStartup.Contains(xpsHomeBS))
            {
                // Don't want to bring in %xgf_dir% and other environment variables to PS.
                vippXgfStartup = xpsData + "data/ripService/ps/Startup/startupVIPP.ps";

                // The raw data directory is concatenated here and the result is normalized only
                // afterward, so a missing trailing separator on that directory would run the two
                // names together.
                WriteConsoleMessage(string.Format(" VIPP_XGF_STARTUPFILE environment variable does not exist.  Using default value:\n  {0}", vippXgfStartup));
            }

            // Another program will check for backslashes and make sure the floating point
            // constants, such as 76.956796, have the decimal point.  Just make sure there
            // are no double slashes.
            vippXgfStartup = vippXgfStartup.Replace("\\", "/");
            vippXgfStartup = vippXgfStartup.Replace("//", "/");

            // This second copy of the startup file is rewritten only when the primary copy
            // changes, and it receives the same text as the primary.
            string vippXgfStartupInXPS_HOME = xpsHome + "data/ripService/ps/Startup/startupVIPP.ps";

            vippXgfStartupInXPS_HOME = vippXgfStartupInXPS_HOME.Replace("\\", "/");
            vippXgfStartupInXPS_HOME = vippXgfStartupInXPS_HOME.Replace("//", "/");

            if (vippXgfSpoolFile == null)
            {
                // Don't want to bring in %xgf_spool% and other environment variables to PS.
                vippXgfSpoolFile = xpsVippData + "data/xgfc/temp/xgfspool";

                // The spool file keeps its file name with no trailing slash, unlike the
                // directories above.
                WriteConsoleMessage(string.Format(" VIPP_XGF_SPOOLFILE environment variable does not exist.  Using default value:\n  {0}", vippXgfSpoolFile));
            }
            
            // Another program will check for backslashes and make sure the floating point
            // constants, such as 76.956796, have the decimal point.  Just make sure there
            // are no double slashes.
            vippXgfSpoolFile = vippXgfSpoolFile.Replace("\\", "/");
            vippXgfSpoolFile = vippXgfSpoolFile.Replace("//", "/");

            // Both files live under the normalized xgf directory, so these paths always use
            // forward slashes.
            string xgfFilePath    = vippXgfDirPath + "src/xgf";
            string xgfunixRunPath = vippXgfDirPath + "src/xgfunix.run";

            // The vippconvert.joboptions can be in one of 4 locations.
            string vippConvertPath      = xpsHome     + "data\\xgfc\\xrxvpcf\\vippconvert.joboptions";
            // These four joboptions paths keep backslashes and are not normalized; each one that
            // is missing is skipped with a message, not treated as an error.
            string vippConvertPathAlt   = xpsData     + "data\\xgfc\\xrxvpcf\\vippconvert.joboptions";
            string vippConvertPathR     = xpsHome     + "data\\ripService\\ps\\Settings\\vippconvert.joboptions";
            string vippConvertPathAltR  = xpsData     + "data\\ripService\\ps\\Settings\\vippconvert.joboptions";

            // The messages that follow are diagnostic only; none of the values shown depends on
            // them.
            WriteConsoleMessage("\n Note that the following values may be different from the environment variables of the same name.\n");
            WriteConsoleMessage(" A common difference is that back slashes may have been changed to forward slashes.\n");

            WriteConsoleMessage(string.Format(" XPS_VIPP_HOME:\n  {0}",            xpsVippHome));
            WriteConsoleMessage(string.Format(" XPS_HOME:\n  {0}",                xpsHome));
            WriteConsoleMessage(string.Format(" XPS_VIPP_DATA:\n  {0}",            xpsVippData));
            WriteConsoleMessage(string.Format(" XPS_DATA:\n  {0}",                 xpsData));
            WriteConsoleMessage(string.Format(" VIPP_XGF_DIRPATH:\n  {0}",         vippXgfDirPath));
            WriteConsoleMessage(string.Format(" VIPP_XGF_STARTUPFILE:\n  {0}",     vippXgfStartup));
            WriteConsoleMessage(string.Format(" VIPP startup file in XPS_HOME:\n  {0}",   vippXgfStartupInXPS_HOME));
            WriteConsoleMessage(string.Format(" VIPP_XGF_SPOOLFILE:\n  {0}",       vippXgfSpoolFile));
            WriteConsoleMessage(string.Format(" xgf file path:\n  {0}",            xgfFilePath));
            WriteConsoleMessage(string.Format(" xgfunix.run file path:\n  {0}",    xgfunixRunPath));

            // Prefix for the '%os%' path form; it is combined with RemoveColon so that
            // "C:/Apps/Home/" becomes "%os%/C/Apps/Home/".
            const string percentOS = "%os%/";

            // All four are out parameters and are overwritten by GetServerDotConfigInfo; the
            // initial values here are never read.
            bool isOsFormat             = false;
            bool useCustomPagesize      = false;
            bool useCustomResolution    = false;
            bool useCustomColorant      = false;

            // Returns true only when reading server.config throws an IOException; a missing config
            // file is not an error and leaves the defaults in place.
            bool error = GetServerDotConfigInfo(xpsData, out isOsFormat, out useCustomPagesize, 
                                                out useCustomResolution, out useCustomColorant);
            if (error == true)
            {
                WriteConsoleMessage("\n\n ERROR! FFPS must be stopped before running this installer!");
                WriteConsoleMessage("\n Because FFPS was not stopped, the installer was unable to read the FFPS configuration file, default settings were applied, and VIC may not have installed properly!");
                WriteConsoleMessage("\n Please stop FFPS and restart the installation.\n");

                WriteConsoleMessage("\n");

                // Returning before any modifier runs means that no file is touched when the
                // configuration could not be read.
                return -1;
            }
            // Use the %os% format, which is the newer format, if the server.config file has a
            // filesystem path that contains the string 'PSFS<version><revision>'. Otherwise,
            // use the Windows 'Drive:' format.

            if (isOsFormat == true)
            {
                // Example: "C:/Apps/Home/" becomes "C/Apps/Home/" in RemoveColon, then
                // "%os%/C/Apps/Home/" with the prefix.
                string xpsHomeSS      = percentOS + RemoveColon(xpsVippHome);
                string xpsDataSS      = percentOS + RemoveColon(xpsVippData);
                string xgfSpoolFileSS = percentOS + RemoveColon(vippXgfSpoolFile);

                WriteConsoleMessage(string.Format("\n Using the '%os%' format:\n  {0}\n  {1}\n  {2}",
                    xpsHomeSS, xpsDataSS, xgfSpoolFileSS));

                // Each modifier returns true only on an IOException; a missing file returns false,
                // so the remaining steps still run.
                error = ModifyXgfFile(xgfFilePath, xpsHomeSS);

                if (error == true)
                    return -2;

                error = ModifyXgfunixRunFile(xgfunixRunPath, xpsHomeSS, xpsDataSS, xgfSpoolFileSS);

                if (error == true)
                    return -2;

                // The startup file is compared against the home path only, not the data path.
                error = ModifyStartupVIPPFile(vippXgfStartup, vippXgfStartupInXPS_HOME, xpsHomeSS);

                if (error == true)
                    return -2;

                // The same page size and flags are applied to each of the four candidate files, in
                // this fixed order.
                error = ModifyVippConvertJobOptions(vippConvertPath, vippConvertPageSize, useCustomPagesize, 
                             useCustomResolution, useCustomColorant, out jobOptionsFileModifiedCounter);

                if (error == true)
                    return -2;

                // Assignment rather than addition on the first call, so the total begins from this
                // file's 0 or 1.
                jobOptionsFileModifiedTotal = jobOptionsFileModifiedCounter;

                error = ModifyVippConvertJobOptions(vippConvertPathAlt, vippConvertPageSize, useCustomPagesize, 
                            useCustomResolution, useCustomColorant, out jobOptionsFileModifiedCounter);

                if (error == true)
                    return -2;

                jobOptionsFileModifiedTotal += jobOptionsFileModifiedCounter;

                error = ModifyVippConvertJobOptions(vippConvertPathR, vippConvertPageSize, useCustomPagesize, 
                            useCustomResolution, useCustomColorant, out jobOptionsFileModifiedCounter);

                if (error == true)
                    return -2;

                jobOptionsFileModifiedTotal += jobOptionsFileModifiedCounter;

                error = ModifyVippConvertJobOptions(vippConvertPathAltR, vippConvertPageSize, 
                           useCustomPagesize, useCustomResolution, useCustomColorant, 
                           out jobOptionsFileModifiedCounter);

                if (error == true)
                    return -2;

                jobOptionsFileModifiedTotal += jobOptionsFileModifiedCounter;

                // The total counts files that changed, from 0 to 4; a missing file adds 0.
                if (jobOptionsFileModifiedTotal > 0)
                {
                    WriteConsoleMessage("\n\n NOTE: Windows FFPS must be manually restarted for modifications to vippconvert.joboptions to take effect!");
                }
            }
            else
            {
                // In the drive-letter form the normalized paths pass through unchanged, keeping
                // their "C:/" prefix.
                string xpsHomeSS      = xpsVippHome;
                string xpsDataSS      = xpsVippData;
                string xgfSpoolFileSS = vippXgfSpoolFile;

                WriteConsoleMessage(string.Format("\n Using the 'Drive:' format:\n  {0}\n  {1}\n  {2}",
                    xpsHomeSS, xpsDataSS, xgfSpoolFileSS));

                // This branch makes the same calls in the same order as the '%os%' branch; only
                // the path strings differ.
                error = ModifyXgfFile(xgfFilePath, xpsHomeSS);

                if (error == true)
                    return -2;

                error = ModifyXgfunixRunFile(xgfunixRunPath, xpsHomeSS, xpsDataSS, xgfSpoolFileSS);

                if (error == true)
                    return -2;

                error = ModifyStartupVIPPFile(vippXgfStartup, vippXgfStartupInXPS_HOME, xpsHomeSS);

                if (error == true)
                    return -2;

                error = ModifyVippConvertJobOptions(vippConvertPath, vippConvertPageSize, useCustomPagesize, 
                            useCustomResolution, useCustomColorant, out jobOptionsFileModifiedCounter);

                if (error == true)
                    return -2;

                // As in the other branch, the total restarts from the first file's result.
                jobOptionsFileModifiedTotal = jobOptionsFileModifiedCounter;

                error = ModifyVippConvertJobOptions(vippConvertPathAlt, vippConvertPageSize, 
                            useCustomPagesize, useCustomResolution, useCustomColorant,
                            out jobOptionsFileModifiedCounter);

                if (error == true)
                    return -2;

                jobOptionsFileModifiedTotal += jobOptionsFileModifiedCounter;

                error = ModifyVippConvertJobOptions(vippConvertPathR, vippConvertPageSize, useCustomPagesize, 
                            useCustomResolution, useCustomColorant, out jobOptionsFileModifiedCounter);

                if (error == true)
                    return -2;

                jobOptionsFileModifiedTotal += jobOptionsFileModifiedCounter;

                error = ModifyVippConvertJobOptions(vippConvertPathAltR, vippConvertPageSize, 
                           useCustomPagesize, useCustomResolution, useCustomColorant, 
                           out jobOptionsFileModifiedCounter);

                if (error == true)
                    return -2;

                jobOptionsFileModifiedTotal += jobOptionsFileModifiedCounter;

                // Shown only when at least one joboptions file was rewritten.
                if (jobOptionsFileModifiedTotal > 0)
                {
                    WriteConsoleMessage("\n\n NOTE: Windows FFPS must be manually restarted for modifications to vippconvert.joboptions to take effect!");
                }
            }

            // Reaching this point means every modifier returned false, including the cases where
            // its file was absent.
            WriteConsoleMessage("\n");

            return 0;
        }

        /// <summary>
        /// Scans server.config for the major and minor version, the product family name and the
        /// file-system entry of the [PStoPDF] section, then derives the path form and the three
        /// custom-setting flags. It returns true only when an IOException occurs while reading.
        /// </summary>
        private static bool GetServerDotConfigInfo(string xpsDataFFPS, out bool isOsFormat, out bool useCustomPagesize,
                                                   out bool useCustomResolution, out bool useCustomColorant)
        {
            bool hasImproperInstall = false;

            // Defaults used when server.config is missing: drive-letter path form with all three
            // custom settings enabled.
            isOsFormat = false;

            // Default is the best we can do until we know the actual version of the server.config.
            useCustomPagesize   = true;
            useCustomResolution = true;
            useCustomColorant   = true;

            // Main passes the raw data directory, so this method joins paths with backslashes
            // itself, unlike the normalized paths used elsewhere.
            if (!xpsDataFFPS.EndsWith("\\"))
            {
                xpsDataFFPS += "\\";
            }

            string serverDotConfigPath = xpsDataFFPS + "configuration\\server.config";

            // For FFPS installations, the user might be running the installation
            // before VIPP was installed and FFPS is configured.
            if (System.IO.File.Exists(serverDotConfigPath))
            {
                // Stays empty when no Family line is read; the messages below then print an empty
                // name.
                string productName = string.Empty;

                int versionMajor = 0;
                int versionMinor = 0;

                // The section flags form a small state machine: a header line sets its flag, and
                // the first later line containing the key is read as that key and clears the flag,
                // so later occurrences are ignored.
                bool inVersionSection       = false;
                bool inPStoPDFSection       = false;
                bool inProductNameSection   = false;

                bool retrievedMajor         = false;
                bool retrievedFamily        = false;
                bool retrievedFileSystem    = false;

                bool fileSystemIsPsfs       = false;

                try
                {
                    // FileShare.ReadWrite allows reading while another process has the file open
                    // for writing; the IOException handler below covers the case where opening or
                    // reading still fails.
                    System.IO.FileStream fileStream = new System.IO.FileStream(serverDotConfigPath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                    System.IO.StreamReader streamReader = new System.IO.StreamReader(fileStream);

                    string Line;
                    while ((Line = streamReader.ReadLine()) != null)
                    {
                        // Stops early once all three values are known; otherwise the whole file is
                        // read.
                        if ((retrievedMajor == true) &&
                            (retrievedFamily == true) &&
                            (retrievedFileSystem == true))
                        {
                            break;
                        }

                        // Minor and major versions are in the [Product Version] section.
                        if ((inVersionSection == true) &&
                            Line.Contains("MajorVersion"))
                        {
                            // Example: "MajorVersion: 22.1" gives a start just after ": " and the
                            // first "." as the end, so the major part is "22" and the minor part
                            // is "1".
                            int startPosition = Line.IndexOf(": ") + 2;
                            int endPosition = Line.IndexOf(".");

                            int length = endPosition - startPosition;

                            string versionMajorString = Line.Substring(startPosition, length);

                            WriteConsoleMessage(string.Format("\n The major version is: {0}", versionMajorString));

                            versionMajor = int.Parse(versionMajorString);

                            int startPositionMinor = endPosition + 1;
                            // The minor part is everything after the first dot to the end of the
                            // line, so "22." yields an empty string and the branch below sets the
                            // minor version to 0.
                            int lengthMinor = Line.Length - startPositionMinor;

                            string versionMinorString = Line.Substring(startPositionMinor, lengthMinor);

                            if (versionMinorString == string.Empty)
                            {
                                versionMinor = 0;

                                WriteConsoleMessage("\n There is no minor version number.");
                            }
                            else
                            {
                                versionMinor = int.Parse(versionMinorString);

                                WriteConsoleMessage(string.Format("\n The minor version is: {0}", versionMinorString));
                            }

                            retrievedMajor = true;
                            // Clearing the flag means that a second MajorVersion line in the same
                            // section is not parsed again.
                            inVersionSection = false;
                        }
                        else if (Line.Contains("[Product Version]"))
                        {
                            inVersionSection = true;
                        }
                        else if ((inProductNameSection == true) &&
                                 Line.Contains("Family"))
                        {
                            int startPosition = Line.IndexOf(": ") + 2;

                            // Takes the rest of the line after ": " with no trimming; the value is
                            // used only in messages.
                            productName = Line.Substring(startPosition);

                            WriteConsoleMessage(string.Format("\n The product name is: {0}", productName));

                            retrievedFamily = true;

                            inProductNameSection = false;
                        }
                        else if (Line.Contains("[Product Name]"))
                        {
                            inProductNameSection = true;
                        }
                        else if ((inPStoPDFSection == true) &&
                                 Line.Contains("File System"))
                        {
                            // A File System value containing neither word still counts as
                            // retrieved but leaves fileSystemIsPsfs false, which results in the
                            // drive-letter form.
                            if (Line.Contains("Windows"))
                            {
                                WriteConsoleMessage("\n The PStoPDF entry was found and is set to 'Windows'.");
                            }
                            else if (Line.Contains("PSFS"))
                            {
                                fileSystemIsPsfs = true;

                                WriteConsoleMessage("\n The PStoPDF entry was found and is set to 'PSFS'.");
                            }

                            retrievedFileSystem = true;

                            inPStoPDFSection = false;
                        }
                        else if (Line.Contains("[PStoPDF]"))
                        {
                            inPStoPDFSection = true;
                        }
                    }

                    // When no MajorVersion line was found, versionMajor stays 0 and this branch
                    // applies, giving the '%os%' form with only the custom page size enabled.
                    if (versionMajor < 21)
                    {
                        isOsFormat = true;

                        WriteConsoleMessage(string.Format("\n {0}: use the '%os%' path format.", productName));

                        // May work for Windows but can't test that!
                        useCustomResolution = false;
                        useCustomColorant   = false;

                        WriteConsoleMessage(string.Format("\n {0}: useCustomPagesize = {1}, useCustomResolution = {2}, useCustomColorant = {3}",
                                            productName, useCustomPagesize, useCustomResolution, useCustomColorant));
                    }
                    else
                    {
                        // Example: 21.5 and 22.0 turn colorants off, while 22.1 and 23.0 keep them
                        // on.
                        if ((versionMajor < 22) || ((versionMajor == 22) && (versionMinor < 1)))
                        {
                            useCustomColorant = false;
                        }

                        // Without a File System entry, isOsFormat keeps its false default, so the
                        // drive-letter form is used.
                        if (retrievedFileSystem == true)
                        {
                            if (fileSystemIsPsfs == true)
                            {
                                isOsFormat = true;

                                WriteConsoleMessage(string.Format("\n {0}: use the '%os%' path format.", productName));
                            }
                            else
                            {
                                isOsFormat = false;

                                WriteConsoleMessage(string.Format("\n {0}: use the 'Drive:' path format.", productName));
                            }
                        }

                        WriteConsoleMessage(string.Format("\n {0}: useCustomPagesize = {1}, useCustomResolution = {2}, useCustomColorant = {3}",
                                            productName, useCustomPagesize, useCustomResolution, useCustomColorant));
                    }
                }
                catch (System.IO.IOException ioException)
                {
                    // The out flags keep whatever values they had when the exception occurred;
                    // Main stops on this result without using them.
                    hasImproperInstall = true;

                    WriteConsoleMessage(string.Format("\n\n ERROR! FFPS was not stopped before running this installer!\nIOException: {0}.\n", ioException));
                }
            }
            else
            {
                // A missing file is only reported, and the method returns false with the defaults
                // set above.
                WriteConsoleMessage(string.Format("\n The server.config file cannot be found in:\n  {0}", serverDotConfigPath));
            }

            // True only when an IOException was caught.
            return hasImproperInstall;
        }

        /// <summary>
        /// Rewrites resource paths in the startup file to point at xpsHomeSS and, when anything
        /// changed, writes the same text to the second copy under the home directory. It returns
        /// true only on an IOException.
        /// </summary>
        static bool ModifyStartupVIPPFile(string startupVIPPFilePath, string startupVIPPFilePathInXPS_HOME,
                                          string xpsHomeSS)
        {
            bool hasImproperInstall = false;

            // Becomes true after the first rewritten line; it controls both the early stop below
            // and whether anything is written.
            bool lineChanged = false;

            // This can be called more than once, so guard against it.
            if (!System.IO.File.Exists(startupVIPPFilePath))
            {
                WriteConsoleMessage(string.Format("\n The startupVIPP.ps file cannot be found in:\n  {0}", startupVIPPFilePath));
                
                return false;
            }

            try
            {
                var sb = new System.Text.StringBuilder();

                string[] lines = System.IO.File.ReadAllLines(startupVIPPFilePath);

                // The target path form; a line that already contains it needs no change.
                string pathCheck = xpsHomeSS + "resources/xgf/";

                WriteConsoleMessage(string.Format("\n\n Check for path: \"{0}\"", pathCheck));

                foreach (string line in lines)
                {
                    int startPositionOpenParenthesis     = 0;
                    int startPositionFirstPathCharacter  = 0;

                    string begLine = "";
                    string endLine = "";
                    string newLine = "";

                    // If this line comes before any rewrite, the loop stops and nothing is
                    // written, so a file already converted at its first path line is left alone
                    // even when later lines still differ.
                    if (line.Contains(pathCheck))
                    {
                        // The file already holds the expected path.
                        if (lineChanged == false)
                        {
                            break;
                        }

                        // After a rewrite has happened, lines already in the target form are
                        // copied as they are.
                        sb.AppendFormat("{0}\r\n", line);
                    }
                    else if (line.Contains("/resources/xgf/") || line.Contains("/usr/xgf/"))
                    {
                        string appendXpsHomeSS = xpsHomeSS;

                        // The text up to and including the first "(" is kept; a line with no "("
                        // gives 0 here, which keeps nothing before the new path.
                        startPositionOpenParenthesis = line.IndexOf("(") + 1;

                        if (line.Contains("/resources/xgf/"))
                        {
                            // The +1 skips the leading slash so the kept tail begins
                            // "resources/xgf/...", which follows the slash-terminated xpsHomeSS.
                            startPositionFirstPathCharacter = line.IndexOf("/resources/xgf/") + 1;
                        }
                        else
                        {
                            // The +5 skips "/usr/" so the tail begins "xgf/...", and "resources/"
                            // is added to the prefix. Example: "(/usr/xgf/src/a.ps) run" with
                            // "D:/Home/" becomes "(D:/Home/resources/xgf/src/a.ps) run".
                            startPositionFirstPathCharacter = line.IndexOf("/usr/xgf/") + 5;

                            appendXpsHomeSS += "resources/";
                        }

                        begLine = line.Substring(0, startPositionOpenParenthesis);
                        endLine = line.Substring(startPositionFirstPathCharacter, line.Length - startPositionFirstPathCharacter);

                        newLine = begLine + appendXpsHomeSS + endLine;

                        // Every output line ends with "\r\n", whatever line ending the input used.
                        sb.AppendFormat("{0}\r\n", newLine);

                        lineChanged = true;
                    }
                    else
                    {
                        sb.AppendFormat("{0}\r\n", line);
                    }
                }
    
                if (lineChanged == true)
                {
                    // Only the primary file is checked for existence up front; the home-directory
                    // copy is written only if it already exists.
                    System.IO.File.WriteAllText(startupVIPPFilePath, sb.ToString());

                    WriteConsoleMessage(string.Format("\n Modified: {0}", startupVIPPFilePath));

                    if (System.IO.File.Exists(startupVIPPFilePathInXPS_HOME))
                    {
                        // The content comes from the primary file, so any differences the second
                        // copy had are replaced.
                        System.IO.File.WriteAllText(startupVIPPFilePathInXPS_HOME, sb.ToString());

                        WriteConsoleMessage(string.Format("\n Modified: {0}", startupVIPPFilePathInXPS_HOME));
                    }
                    else
                    {
                        // A missing second copy is reported but does not count as a failure.
                        WriteConsoleMessage(string.Format(" The startupVIPP.ps file cannot be found in:\n  {0}", startupVIPPFilePathInXPS_HOME));
                    }
                }
                else
                {
                    WriteConsoleMessage(string.Format("\n No modifications made to: {0}", startupVIPPFilePath));
                }
            }
            catch (System.IO.IOException ioException)
            {
                hasImproperInstall = true;

                WriteConsoleMessage(string.Format("\n\n ERROR! Problem updating {0}\nIOException: {1}.\n",
                                                  startupVIPPFilePath, ioException));
            }

            return hasImproperInstall;
        }

        /// <summary>
        /// Edits page size, resolution and colorant entries in one joboptions file according to the
        /// three flags, and sets jobOptionsFileModified to 1 when anything changed. Before the
        /// first overwrite it copies the file to a "_orig" backup, and it returns true only on an
        /// IOException.
        /// </summary>
        static bool ModifyVippConvertJobOptions(string jobOptionsFilePath, string pageSize,
                                               bool useCustomPagesize, bool useCustomResolution,
                                               bool useCustomColorant, out int jobOptionsFileModified)
        {
            bool hasImproperInstall = false;

            // Set once an existing colorants line is seen, so the insertion branch below does not
            // add a second one.
            bool hasColorantBeenFound = false;

            // The caller will need this information, so they only has to gather it once.
            jobOptionsFileModified = 0;

            // The line inserted when custom colorants are enabled, including its two-space indent.
            string colorantsLine = "  /SeparationColorNames xeroxcolorants";

            string xeroxdefaultpagesize   = "xeroxdefaultpagesize";
            string xeroxresolution        = "xeroxresolution";
            // The fixed resolution written when custom resolution is off; it is also the text
            // searched for when custom resolution is turned back on.
            string xeroxresolutionBracket = "[2400 2400]";

            if (!System.IO.File.Exists(jobOptionsFilePath))
            {
                WriteConsoleMessage(string.Format("\n The vippconvert.joboptions file cannot be found in:\n  {0}", jobOptionsFilePath));

                // A missing file leaves the counter at 0 and is not a failure, so the caller moves
                // on to the next candidate.
                return false;
            }

            try
            {
                var sb = new System.Text.StringBuilder();

                string[] lines = System.IO.File.ReadAllLines(jobOptionsFilePath);

                foreach (string line in lines)
                {
                    string begLine = "";
                    string endLine = "";
                    string newLine = "";

                    int startPositionOpenBracket           = 0;
                    int startPositionClosedBracket         = 0;
                    int startPositionXeroxResolutionString = 0;

                    // The branches form an if/else chain, so each line matches at most one rule,
                    // checked in this order: page size, resolution, colorants, then insertion
                    // before setpagedevice.
                    if (!useCustomPagesize && line.Contains("/PageSize ["))
                    {
                        // A line that already holds the requested size is copied unchanged and
                        // does not count as a modification.
                        if (line.Contains(pageSizeA4) && (pageSize == pageSizeA4))
                        {
                            sb.AppendFormat("{0}\r\n", line);

                            WriteConsoleMessage(string.Format("\n No update of {0} was necessary. /PageSize is already set to [{1}].",
                                                              jobOptionsFilePath, pageSizeA4));
                        }
                        else if (line.Contains(pageSizeUSLetter) && (pageSize == pageSizeUSLetter))
                        {
                            sb.AppendFormat("{0}\r\n", line);

                            WriteConsoleMessage(string.Format("\n No update of {0} was necessary. /PageSize is already set to [{1}].",
                                                    jobOptionsFilePath, pageSizeUSLetter));
                        }
                        else
                        {
                            // The text between "[" and "]" is replaced. Example: "  /PageSize
                            // [612.000 792.000]" with A4 becomes "  /PageSize [595.276 841.890]".
                            startPositionOpenBracket      = line.IndexOf("[") + 1;
                            startPositionClosedBracket    = line.IndexOf("]");

                            begLine = line.Substring(0, startPositionOpenBracket);

                            endLine = line.Substring(startPositionClosedBracket, line.Length - startPositionClosedBracket);

                            if (pageSize == pageSizeA4)
                            {
                                newLine = begLine + pageSizeA4 + endLine;
                            }
                            else
                            {
                                newLine = begLine + pageSizeUSLetter + endLine;
                            }

                            sb.AppendFormat("{0}\r\n", newLine);

                            WriteConsoleMessage(string.Format("\n Modified: {0}, /PageSize = [{1}]", jobOptionsFilePath, pageSize));

                            jobOptionsFileModified = 1;
                        }
                    }
                    else if (useCustomPagesize && line.Contains("/PageSize ["))
                    {
                        // The xeroxdefaultpagesize has been added to the colors dictionary that
                        // is on the operand stack before the setpagedeice operator is called.
                        startPositionOpenBracket = line.IndexOf("[");
                        // Everything from "[" onward is dropped, including anything after the
                        // closing bracket. Once converted, the line no longer contains "/PageSize
                        // [", so later runs leave it alone.
                        begLine = line.Substring(0, startPositionOpenBracket);

                        newLine = begLine + xeroxdefaultpagesize;

                        sb.AppendFormat("{0}\r\n", newLine);

                        WriteConsoleMessage(string.Format("\n Modified: {0}, set /PageSize to {1}", jobOptionsFilePath, xeroxdefaultpagesize));

                        jobOptionsFileModified = 1;
                    }
                    else if (!useCustomResolution && line.Contains("/HWResolution xeroxresolution"))
                    {
                        // The line is cut at the resolution name and ends with the fixed bracketed
                        // value, so any text after the name is dropped.
                        startPositionXeroxResolutionString = line.IndexOf(xeroxresolution);

                        begLine = line.Substring(0, startPositionXeroxResolutionString);

                        newLine = begLine + xeroxresolutionBracket;

                        sb.AppendFormat("{0}\r\n", newLine);

                        WriteConsoleMessage(string.Format("\n Modified: {0}, Set /HWResolution to {1}", jobOptionsFilePath, xeroxresolutionBracket));

                        jobOptionsFileModified = 1;
                    }
                    else if (useCustomResolution && line.Contains("/HWResolution ["))
                    {
                        // The line is cut where "[2400 2400]" begins; the name replaces it and the
                        // rest of the line is dropped.
                        startPositionOpenBracket = line.IndexOf(xeroxresolutionBracket);
                        begLine = line.Substring(0, startPositionOpenBracket);

                        newLine = begLine + xeroxresolution;

                        sb.AppendFormat("{0}\r\n", newLine);

                        WriteConsoleMessage(string.Format("\n Modified: {0}, Set /HWResolution to {1}", jobOptionsFilePath, xeroxresolution));

                        jobOptionsFileModified = 1;
                    }
                    else if (line.Contains("/SeparationColorNames") && line.Contains("xeroxcolorants"))
                    {
                        // Both words must appear on the same line for it to count as the colorants
                        // entry.
                        hasColorantBeenFound = true;

                        if (useCustomColorant == true)
                        {
                            sb.AppendFormat("{0}\r\n", line);
                        }
                        else
                        {
                            // Omitting the line from the builder is what removes it from the
                            // output.
                            WriteConsoleMessage(string.Format("\n Removed: {0}", line));

                            jobOptionsFileModified = 1;
                        }
                    }
                    else if (useCustomColorant && !hasColorantBeenFound && line.Contains(">> setpagedevice"))
                    {
                        // The separation colors dictionary is on the operand stack before the setpagedeice opeator
                        // is called.

                        sb.AppendFormat("{0}\r\n", colorantsLine);
                        // The colorants line is inserted directly before the first ">>
                        // setpagedevice" line. Once it is present, later runs find it through the
                        // branch above and add nothing.
                        sb.AppendFormat("{0}\r\n", line);

                        WriteConsoleMessage(string.Format("\n Added: {0}", colorantsLine));

                        jobOptionsFileModified = 1;
                    }
                    else
                    {
                        sb.AppendFormat("{0}\r\n", line);
                    }
                }

                if (jobOptionsFileModified == 1)
                {
                    // The backup is made once, before the first overwrite, so later runs keep the
                    // oldest saved contents rather than replacing them.
                    if (!System.IO.File.Exists(jobOptionsFilePath + "_orig"))
                    {
                        System.IO.File.Copy(jobOptionsFilePath, jobOptionsFilePath + "_orig");
                    }

                    // The rebuilt text replaces the file, and every line now ends with "\r\n".
                    System.IO.File.WriteAllText(jobOptionsFilePath, sb.ToString());
                }
                else
                {
                    WriteConsoleMessage(string.Format("\n No modifications made to: {0}", jobOptionsFilePath));
                }
            }
            catch (System.IO.IOException ioException)
            {
                // An IOException thrown after the backup copy can leave the backup in place with
                // the original file unchanged.
                hasImproperInstall = true;

                WriteConsoleMessage(string.Format("\n\n ERROR! Problem updating {0}\nIOException: {1}.\n",
                                                  jobOptionsFilePath, ioException));
            }

            return hasImproperInstall;
        }

        /// <summary>
        /// Rewrites resource paths in the xgf file to start with xpsHomeSS, using the same line
        /// rules and early stop as ModifyStartupVIPPFile, and returns true only on an IOException.
        /// </summary>
        static bool ModifyXgfFile(string xgfFilePath, string xpsHomeSS)
        {
            bool hasImproperInstall = false;

            bool lineChanged = false;

            if (!System.IO.File.Exists(xgfFilePath))
            {
                WriteConsoleMessage(string.Format("\n The xgf file cannot be found in:\n  {0}", xgfFilePath));

                // Not finding the file is reported but is not an error, so Main goes on to the
                // next file.
                return false;
            }

            try
            {
                var sb = new System.Text.StringBuilder();

                string[] lines = System.IO.File.ReadAllLines(xgfFilePath);

                string pathCheck = xpsHomeSS + "resources/xgf/";

                WriteConsoleMessage(string.Format("\n\n Check for path: \"{0}\"", pathCheck));

                foreach (string line in lines)
                {
                    int startPositionOpenParenthesis     = 0;
                    int startPositionFirstPathCharacter  = 0;

                    string begLine = "";
                    string endLine = "";
                    string newLine = "";

                    // A target-form line met before any rewrite stops the scan and prevents any
                    // write; one met after a rewrite is copied unchanged.
                    if (line.Contains(pathCheck))
                    {
                        // The file already holds the expected path.
                        if (lineChanged == false)
                        {
                            break;
                        }

                        sb.AppendFormat("{0}\r\n", line);
                    }
                    else if (line.Contains("/resources/xgf/") || line.Contains("/usr/xgf/"))
                    {
                        string appendXpsHomeSS = xpsHomeSS;

                        // The prefix through the first "(" is kept, and the new home path is
                        // inserted right after it.
                        startPositionOpenParenthesis = line.IndexOf("(") + 1;

                        if (line.Contains("/resources/xgf/"))
                        {
                            startPositionFirstPathCharacter = line.IndexOf("/resources/xgf/") + 1;
                        }
                        else
                        {
                            // Skipping "/usr/" keeps "xgf/..." in the tail, and adding
                            // "resources/" to the prefix maps the old location onto the home's
                            // resources directory.
                            startPositionFirstPathCharacter = line.IndexOf("/usr/xgf/") + 5;

                            appendXpsHomeSS += "resources/";
                        }

                        begLine = line.Substring(0, startPositionOpenParenthesis);
                        // The tail keeps the file name and the rest of the line, including the
                        // closing parenthesis.
                        endLine = line.Substring(startPositionFirstPathCharacter, line.Length - startPositionFirstPathCharacter);

                        newLine = begLine + appendXpsHomeSS + endLine;

                        sb.AppendFormat("{0}\r\n", newLine);

                        lineChanged = true;
                    }
                    else
                    {
                        sb.AppendFormat("{0}\r\n", line);
                    }
                }
    
                if (lineChanged == true)
                {
                    // Written only when at least one line was rewritten; otherwise the file on
                    // disk is untouched.
                    System.IO.File.WriteAllText(xgfFilePath, sb.ToString());

                    WriteConsoleMessage(string.Format("\n Modified: {0}", xgfFilePath));
                }
                else
                {
                    WriteConsoleMessage(string.Format("\n No modifications made to: {0}", xgfFilePath));
                }
            }
            catch (System.IO.IOException ioException)
            {
                hasImproperInstall = true;

                WriteConsoleMessage(string.Format("\n\n ERROR! Problem updating {0}\nIOException: {1}.\n",
                                                  xgfFilePath, ioException));
            }

            return hasImproperInstall;
        }

        /// <summary>
        /// Rewrites the xgfunix.run script: resource paths get the home prefix, xgfc paths get the
        /// data prefix, the spool entry gets the spool file, and some uncommented system paths are
        /// turned into comments. It returns true only on an IOException.
        /// </summary>
        static bool ModifyXgfunixRunFile(string xgfunixrunFilePath, string xpsHomeSS, string xpsDataSS, string xgfSpoolFile)
        {
            bool hasImproperInstall = false;

            bool lineChanged = false;

            if (!System.IO.File.Exists(xgfunixrunFilePath))
            {
                WriteConsoleMessage(string.Format("\n The xgfunix.run file cannot be found in:\n  {0}", xgfunixrunFilePath));

                return false;
            }

            try
            {
                var sb = new System.Text.StringBuilder();

                string[] lines = System.IO.File.ReadAllLines(xgfunixrunFilePath);

                string pathCheck = xpsHomeSS + "resources/xgf/";

                WriteConsoleMessage(string.Format("\n\n Check for path: \"{0}\"", pathCheck));

                // A second target form; a line containing either target form before any rewrite
                // also stops the scan.
                string pathCheck2 = xpsDataSS + "data/xgfc/";

                WriteConsoleMessage(string.Format("\n Check for data path: \"{0}\"", pathCheck2));

                foreach (string line in lines)
                {
                    int startPositionOpenParenthesis     = 0;
                    int startPositionFirstPathCharacter  = 0;

                    string begLine = "";
                    string endLine = "";
                    string newLine = "";

                    // As in the other modifiers, this early stop means a file is left unwritten if
                    // its first matching line is already converted.
                    if (line.Contains(pathCheck) || line.Contains(pathCheck2))
                    {
                        // The file already holds the expected path.
                        if (lineChanged == false)
                        {
                            break;
                        }

                        sb.AppendFormat("{0}\r\n", line);
                    }
                    else if (line.Contains("/resources/xgf/") || line.Contains("/usr/xgf/"))
                    {
                        string appendXpsHomeSS = xpsHomeSS;

                        startPositionOpenParenthesis = line.IndexOf("(") + 1;

                        if (line.Contains("/resources/xgf/"))
                        {
                            startPositionFirstPathCharacter = line.IndexOf("/resources/xgf/") + 1;
                        }
                        else
                        {
                            startPositionFirstPathCharacter = line.IndexOf("/usr/xgf/") + 5;

                            appendXpsHomeSS += "resources/";
                        }

                        begLine = line.Substring(0, startPositionOpenParenthesis);
                        endLine = line.Substring(startPositionFirstPathCharacter, line.Length - startPositionFirstPathCharacter);

                        newLine = begLine + appendXpsHomeSS + endLine;

                        sb.AppendFormat("{0}\r\n", newLine);

                        lineChanged = true;
                    }
                    else if (line.Contains("/data/xgfc/") || line.Contains("/usr/xgfc/"))
                    {
                        string appendXpsDataSS = xpsDataSS;

                        startPositionOpenParenthesis = line.IndexOf("(") + 1;

                        if (line.Contains("/data/xgfc/"))
                        {
                            startPositionFirstPathCharacter = line.IndexOf("/data/xgfc/") + 1;
                        }
                        else
                        {
                            // The +5 skips "/usr/" so the tail begins "xgfc/...", and the prefix
                            // gains "data/". Example: "(/usr/xgfc/x.ps)" with "D:/Data/" becomes
                            // "(D:/Data/data/xgfc/x.ps)".
                            startPositionFirstPathCharacter = line.IndexOf("/usr/xgfc/") + 5;

                            appendXpsDataSS += "data/";
                        }

                        begLine = line.Substring(0, startPositionOpenParenthesis);
                        endLine = line.Substring(startPositionFirstPathCharacter, line.Length - startPositionFirstPathCharacter);

                        newLine = begLine + appendXpsDataSS + endLine;

                        sb.AppendFormat("{0}\r\n", newLine);

                        lineChanged = true;
                    }
                    else if (line.Contains("/vpcpfd/"))
                    {
                        startPositionOpenParenthesis = line.IndexOf("(") + 1;
                        // The tail starts at "vpcpfd" without its slash and is placed under the
                        // data directory's "data/xgfc/". Example: "(/a/vpcpfd/f.ps)" becomes
                        // "(D:/Data/data/xgfc/vpcpfd/f.ps)".
                        startPositionFirstPathCharacter = line.IndexOf("/vpcpfd") + 1;

                        begLine = line.Substring(0, startPositionOpenParenthesis);
                        endLine = line.Substring(startPositionFirstPathCharacter, line.Length - startPositionFirstPathCharacter);

                        newLine = begLine + xpsDataSS + "data/xgfc/" + endLine;

                        sb.AppendFormat("{0}\r\n", newLine);

                        lineChanged = true;
                    }
                    else if (line.Contains("/ps/mislib/xgfspool"))
                    {
                        startPositionOpenParenthesis    = line.IndexOf("(") + 1;
                        // The whole text between the first "(" and the first ")" is replaced.
                        // Example: "/s (/ps/mislib/xgfspool) def" becomes "/s
                        // (D:/Data/data/xgfc/temp/xgfspool) def".
                        startPositionFirstPathCharacter = line.IndexOf(")");

                        begLine = line.Substring(0, startPositionOpenParenthesis);
                        endLine = line.Substring(startPositionFirstPathCharacter, line.Length - startPositionFirstPathCharacter);

                        newLine = begLine + xgfSpoolFile + endLine;

                        sb.AppendFormat("{0}\r\n", newLine);

                        lineChanged = true;
                    }
                    else if(!line.StartsWith("%") && (line.Contains("/var/") || line.Contains("/opt/")))
                    {
                        // Comment the line out so the user can see what their starting point was.
                        sb.AppendFormat("% {0}\r\n", line);
                    }
                    else
                    {
                        sb.AppendFormat("{0}\r\n", line);
                    }
                }
    
                if (lineChanged == true)
                {
                    // The whole script is rewritten with "\r\n" line endings.
                    System.IO.File.WriteAllText(xgfunixrunFilePath, sb.ToString());

                    WriteConsoleMessage(string.Format("\n Modified: {0}", xgfunixrunFilePath));
                }
                else
                {
                    WriteConsoleMessage(string.Format("\n No modifications made to: {0}", xgfunixrunFilePath));
                }
            }
            catch (System.IO.IOException ioException)
            {
                hasImproperInstall = true;

                WriteConsoleMessage(string.Format("\n\n ERROR! Problem updating {0}\nIOException: {1}.\n",
                                                  xgfunixrunFilePath, ioException));
            }

            return hasImproperInstall;
        }

        /// <summary>
        /// Removes only the first colon that is directly followed by a slash. Example:
        /// "C:/Apps/Home/" becomes "C/Apps/Home/", and a path with no ":/" is returned unchanged.
        /// </summary>
        static string RemoveColon(string path)
        {
            if (path.Contains(":/"))
            {
                int position = path.IndexOf(":/");

                path = path.Remove(position, 1);
            }

            return path;
        }

        /// <summary>
        /// Every console message goes through here, so the "false" second argument silences errors
        /// as well as progress output.
        /// </summary>
        static void WriteConsoleMessage(string message)
        {
            if (displayMessages)
            {
                Console.WriteLine(message);
            }
        }
    }
}
