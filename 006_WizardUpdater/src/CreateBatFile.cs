/*
 * Creates a VBScript and a batch file in a per-user application data folder, then runs them to
 * load a demo SQL script into PostgreSQL with psql. CreateDemo calls CreateFileVbs first, because
 * it sets FullPathVbs and FullPathBat, and CreateFileBat writes to FullPathBat. The VBScript
 * starts the batch elevated. The batch changes to the first folder under Program Files that holds
 * psql.exe, pipes demo.sql into psql using the ParametersPostgreSQL connection values, and then
 * deletes itself.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using WizardUpdater.Args;

namespace WizardUpdater
{
    public class CreateBatFile
    {
        /// <summary>
        /// Created on the first read of Instance and reused afterwards.
        /// </summary>
        private static CreateBatFile _instance;
        public static CreateBatFile Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CreateBatFile();
                }
                return _instance;
            }
        }

        private string fileBat = "CreateDBDemo.bat";
        private string fileVbs = "CreateDBDemoNoVision.vbs";
        private string PathProgrammFiles = @"C:\Program Files";
        private string FullPathVbs { get; set; }
        private string FullPathBat { get; set; }
        private string fileScript = "demo.sql";
        private string CreatePath()
        {
            var Pathexe = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

            // Uses the name of the executable's folder (for example "Debug" from "...\bin\Debug")
            // as a subfolder under the roaming ApplicationData folder; CreateDirectory does
            // nothing if that folder already exists.
            Pathexe = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "zenlator office"), Path.GetFileName(Pathexe));
            Directory.CreateDirectory(Pathexe);
            return Pathexe;
        }

        public void CreateDemo()
        {
            if (CreateFileVbs())
            {
                // Depends on FullPathBat, which CreateFileVbs has just set.
                var exep = CreateFileBat();
                Process.Start(FullPathVbs);

                // Gives the elevated batch time to start psql before the process lookup; if psql
                // is not running at that moment, nothing is waited on.
                Thread.Sleep(10000);

                var Proccesses = Process.GetProcessesByName("psql");
                if (Proccesses.Length > 0)
                {
                    // Only the first psql process found is waited on before the VBScript is
                    // deleted.
                    Proccesses[0].WaitForExit();
                }
                File.Delete(FullPathVbs);
            }
        }

        private bool CreateFileBat()
        {
            try
            {

                // CodeBase is a file URI, and LocalPath turns it into a normal path; the script is
                // expected in a Demo subfolder beside the assembly.
                string pathScript = new Uri(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().CodeBase)).LocalPath + @"\Demo\" + fileScript;
                var createLine = MainCreateLine(pathScript);
                // Returns an empty string when no psql.exe is found, which leaves the cd line
                // without a target.
                var Pathprog = SafeEnumerateFiles(PathProgrammFiles, "psql.exe", System.IO.SearchOption.AllDirectories);
                FileStream fs = File.Create(FullPathBat);
                StreamWriter stOut = new StreamWriter(fs, Encoding.UTF8);
                stOut.WriteLine("CLS");
                // Switches the console to the UTF-8 code page to match the UTF-8 writer.
                stOut.WriteLine("chcp 65001");
                stOut.WriteLine("@echo off");
                stOut.WriteLine("cd " + Pathprog);
                stOut.WriteLine(createLine);
                // %~f0 expands to the batch file's own full path, so the batch removes itself once
                // psql returns.
                stOut.WriteLine("del \"%~f0\"");
                stOut.Close();
                fs.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private bool CreateFileVbs()
        {
            try
            {
                string pathScript = new Uri(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().CodeBase)).LocalPath;
                var Pathexe = CreatePath();

                FullPathVbs = Pathexe + "\\" + fileVbs;
                FullPathBat = Pathexe + "\\" + fileBat;
                var createLine = MainCreateLineVBS(FullPathBat);
                FileStream fs = File.Create(FullPathVbs);
                // The VBScript is written with code page 1251, not UTF-8.
                StreamWriter stOut = new StreamWriter(fs, Encoding.GetEncoding(1251));
                stOut.WriteLine(createLine);
                stOut.Close();
                fs.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private string MainCreateLine(string pathScript)
        {
            return string.Format(@"psql --dbname=""postgresql://{0}:{1}@{2}:{3}/demo"" < ""{4}""",
                       EscapeForBat(ParametersPostgreSQL.Instance.Username),
                       EscapeForBat(ParametersPostgreSQL.Instance.Password),
                       ParametersPostgreSQL.Instance.Server,
                       ParametersPostgreSQL.Instance.Port,
                       pathScript
            );
        }

        private static string EscapeForBat(object value)
        {
            // Percent-encodes the value for the URI, then doubles each % so cmd does not read it
            // as a variable: a password "p%w" becomes "p%25w", then "p%%25w", and cmd passes
            // "p%25w" on to psql.
            return Uri.EscapeDataString(Convert.ToString(value) ?? "").Replace("%", "%%");
        }

        private string MainCreateLineVBS(string fullPathBat)
        {
            // chr(34) quotes the batch path so spaces survive, the "runas" verb asks for
            // elevation, and 1 shows the window normally.
            return string.Format(@"CreateObject(""Shell.Application"").ShellExecute chr(34) & ""{0}"" & Chr(34),"""", """", ""runas"", 1",
                fullPathBat
                );
        }

        private string FindPostgres()
        {
            string PathPos = "";
            // Keeps overwriting PathPos, so the result is the folder of the last psql.exe
            // enumerated, or "" if none is found.
            foreach (var MyPath in Directory.EnumerateFiles(PathProgrammFiles, "psql.exe", System.IO.SearchOption.AllDirectories))
            {
                try
                {
                    FileInfo FindFile = new FileInfo(MyPath);
                    PathPos = FindFile.DirectoryName;

                }
                catch
                {

                }
            }

            return PathPos;
        }

        private static string SafeEnumerateFiles(string path,
    string searchPattern = "*.*", System.IO.SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            // Searches depth-first with an explicit stack and skips folders that deny access or
            // disappear, instead of stopping the whole search.
            var enumerationStack = new Stack<string>();
            enumerationStack.Push(path);
            IEnumerable<string> files;
            while (enumerationStack.Count > 0)
            {
                path = enumerationStack.Pop();

                if (searchOption == SearchOption.AllDirectories)
                {
                    try
                    {
                        foreach (var directoryPath in Directory.GetDirectories(path))
                        {
                            enumerationStack.Push(directoryPath);
                        }
                    }

                    catch (UnauthorizedAccessException) { continue; }
                    catch (DirectoryNotFoundException) { continue; }
                }

                files = null;
                try
                {
                    files = Directory.GetFiles(path, searchPattern);
                    if (files.Count() > 0)
                    {
                        var filetemp = new FileInfo(files.FirstOrDefault());
                        // Returns at the first folder that contains a match.
                        return filetemp.DirectoryName;
                    }
                }
                catch (UnauthorizedAccessException) { }
                catch (DirectoryNotFoundException) { }
            }
            return "";
        }
    }
}
