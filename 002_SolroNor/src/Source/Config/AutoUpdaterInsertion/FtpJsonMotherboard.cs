/*
 * Downloads firmware configuration descriptions for three module kinds (mainboard, indicator and
 * keyboard) over anonymous FTP and stores them in static fields of TaskAutoUpdater, where its
 * CheckInsertion methods later read them. Each Read method downloads one root JSON into a local
 * temporary file, reads it, deletes it, deserializes it and stores the root object. It then walks
 * the root's Dev and HW entries (plus VConf for the mainboard), downloads each referenced file the
 * same way, and collects the parsed insertion data paired with its server file name. LocalFilePath
 * keeps every per-entry download inside the current working directory, and all failures are
 * swallowed.
 */
using SolroNor.FTP;
using SolroNor.Source.Utils2.Structs;
using System;
using System.Collections.Generic;

namespace SolroNor.Source.Config.AutoUpdaterInsertion
{
    /// <summary>
    /// Holds only static methods and keeps no state of its own; results leave only through the
    /// TaskAutoUpdater fields.
    /// </summary>
    class FtpJsonMotherboard
    {
        /// <summary>
        /// The mainboard configuration is three levels deep: Dev, then HW, then VConf. Each VConf
        /// entry names a file on the server, and TaskAutoUpdater.CheckInsertionMotherboard later
        /// matches against that name.
        /// </summary>
        public static void ReadFileFtpJsonMotherboard()
        {
            try
            {
                String name = "BS-02-2-Mainboard_0.json";

                FtpClient ftpClient = new FtpClient("updates.fuel-firmware.example", "anonymous", "");

                // The root file is saved under a fixed local name that differs from the server
                // name. Any copy left over from an earlier run is removed before the download
                // writes to that path.
                if (System.IO.File.Exists("Bs-02-2.json"))
                {
                    System.IO.File.Delete("Bs-02-2.json");
                }

                ftpClient.Download(name, "Bs-02-2.json");
                ftpClient.Close();

                string json = System.IO.File.ReadAllText("Bs-02-2.json");

                // The temporary file is deleted as soon as its text is in memory, so a successful
                // run leaves nothing on disk.
                System.IO.File.Delete("Bs-02-2.json");

                RootJson rootJsonMainboard = Newtonsoft.Json.JsonConvert.DeserializeObject<RootJson>(json);

                // The root is published before the per-file downloads run. Until the list is
                // assigned at the end, a reader can see the new root paired with the previous
                // RootJsonFiles. A null result from deserialization is also stored here and leads
                // to an empty list.
                TaskAutoUpdater.RootJsonFtpConfig = rootJsonMainboard;

                List<RootJsonFile> files = new List<RootJsonFile>();

                if (rootJsonMainboard != null && rootJsonMainboard.Dev != null)
                {
                    for (int i = 0; i < rootJsonMainboard.Dev.Count; i++)
                    {
                        if (rootJsonMainboard.Dev[i].HW != null)
                        {
                            for (int j = 0; j < rootJsonMainboard.Dev[i].HW.Count; j++)
                            {
                                if (rootJsonMainboard.Dev[i].HW[j].VConf != null)
                                {
                                    for (int k = 0; k < rootJsonMainboard.Dev[i].HW[j].VConf.Count; k++)
                                    {
                                        string fileName = rootJsonMainboard.Dev[i].HW[j].VConf[k].File;

                                        // Each entry has its own try block, so one failing file
                                        // does not stop the rest. The failing entry is simply
                                        // missing from the list, and CheckInsertionMotherboard
                                        // then reports the file as not found for a controller that
                                        // matches it.
                                        try
                                        {
                                            // LocalFilePath throws for a name that resolves
                                            // outside the working folder. The inner catch then
                                            // skips that entry.
                                            string localPath = LocalFilePath(fileName);

                                            // A new client is opened and closed for every file
                                            // rather than reusing the one from the root download.
                                            FtpClient ftpClient1 = new FtpClient("updates.fuel-firmware.example", "anonymous", "");

                                            if (System.IO.File.Exists(localPath))
                                            {
                                                System.IO.File.Delete(localPath);
                                            }

                                            ftpClient1.Download(fileName, localPath);
                                            ftpClient1.Close();

                                            string insertJson = System.IO.File.ReadAllText(localPath);

                                            System.IO.File.Delete(localPath);

                                            RootJsonInsertion rootJsonInsertion = Newtonsoft.Json.JsonConvert.DeserializeObject<RootJsonInsertion>(insertJson);

                                            RootJsonFile rootJsonFile = new RootJsonFile();
                                            // File stores the server name, not the local path,
                                            // because the CheckInsertion methods compare it with
                                            // the File strings in the root configuration.
                                            rootJsonFile.File = fileName;
                                            rootJsonFile.Insertion = rootJsonInsertion;

                                            files.Add(rootJsonFile);
                                        }
                                        catch
                                        {

                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The list is replaced as a whole. If the configuration names the same file twice,
                // it appears twice, and lookups take the first entry.
                TaskAutoUpdater.RootJsonFiles = files;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Works like the mainboard reader but only two levels deep: each HW entry carries its File
        /// directly. The root is parsed as ActionUpdatingIndicator.RootJson, and the local
        /// temporary name equals the server name. If the root step fails, both indicator fields
        /// keep their previous values.
        /// </summary>
        public static void ReadFileFtpJsonIndicator()
        {
            try
            {
                String name = "BS-02-2-Indicator_0.json";

                FtpClient ftpClient = new FtpClient("updates.fuel-firmware.example", "anonymous", "");

                if (System.IO.File.Exists(name))
                {
                    System.IO.File.Delete(name);
                }

                ftpClient.Download(name, name);
                ftpClient.Close();

                string json = System.IO.File.ReadAllText(name);

                System.IO.File.Delete(name);

                ActionUpdatingIndicator.RootJson rootJsonMainboard = Newtonsoft.Json.JsonConvert.DeserializeObject<ActionUpdatingIndicator.RootJson>(json);

                TaskAutoUpdater.RootJsonFtpConfigIndicator = rootJsonMainboard;

                List<RootJsonFile> files = new List<RootJsonFile>();

                if (rootJsonMainboard != null && rootJsonMainboard.Dev != null)
                {
                    for (int i = 0; i < rootJsonMainboard.Dev.Count; i++)
                    {
                        if (rootJsonMainboard.Dev[i].HW != null)
                        {
                            for (int j = 0; j < rootJsonMainboard.Dev[i].HW.Count; j++)
                            {
                                string fileName = rootJsonMainboard.Dev[i].HW[j].File;

                                try
                                {
                                    string localPath = LocalFilePath(fileName);

                                    FtpClient ftpClient1 = new FtpClient("updates.fuel-firmware.example", "anonymous", "");

                                    if (System.IO.File.Exists(localPath))
                                    {
                                        System.IO.File.Delete(localPath);
                                    }

                                    ftpClient1.Download(fileName, localPath);
                                    ftpClient1.Close();

                                    string insertJson = System.IO.File.ReadAllText(localPath);

                                    System.IO.File.Delete(localPath);

                                    RootJsonInsertion rootJsonInsertion = Newtonsoft.Json.JsonConvert.DeserializeObject<RootJsonInsertion>(insertJson);

                                    RootJsonFile rootJsonFile = new RootJsonFile();
                                    rootJsonFile.File = fileName;
                                    rootJsonFile.Insertion = rootJsonInsertion;

                                    files.Add(rootJsonFile);
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                }

                TaskAutoUpdater.RootJsonFilesIndicator = files;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Follows the indicator reader step by step, using the same
        /// ActionUpdatingIndicator.RootJson type, but writes to the keyboard fields of
        /// TaskAutoUpdater.
        /// </summary>
        public static void ReadFileFtpJsonKeyboard()
        {
            try
            {
                String name = "BS-02-2-Keyboard_0.json";

                FtpClient ftpClient = new FtpClient("updates.fuel-firmware.example", "anonymous", "");

                if (System.IO.File.Exists(name))
                {
                    System.IO.File.Delete(name);
                }

                ftpClient.Download(name, name);
                ftpClient.Close();

                string json = System.IO.File.ReadAllText(name);

                System.IO.File.Delete(name);

                ActionUpdatingIndicator.RootJson rootJsonMainboard = Newtonsoft.Json.JsonConvert.DeserializeObject<ActionUpdatingIndicator.RootJson>(json);

                TaskAutoUpdater.RootJsonFtpConfigKeyboard = rootJsonMainboard;

                List<RootJsonFile> files = new List<RootJsonFile>();

                if (rootJsonMainboard != null && rootJsonMainboard.Dev != null)
                {
                    for (int i = 0; i < rootJsonMainboard.Dev.Count; i++)
                    {
                        if (rootJsonMainboard.Dev[i].HW != null)
                        {
                            for (int j = 0; j < rootJsonMainboard.Dev[i].HW.Count; j++)
                            {
                                string fileName = rootJsonMainboard.Dev[i].HW[j].File;

                                try
                                {
                                    string localPath = LocalFilePath(fileName);

                                    FtpClient ftpClient1 = new FtpClient("updates.fuel-firmware.example", "anonymous", "");

                                    if (System.IO.File.Exists(localPath))
                                    {
                                        System.IO.File.Delete(localPath);
                                    }

                                    ftpClient1.Download(fileName, localPath);
                                    ftpClient1.Close();

                                    string insertJson = System.IO.File.ReadAllText(localPath);

                                    System.IO.File.Delete(localPath);

                                    RootJsonInsertion rootJsonInsertion = Newtonsoft.Json.JsonConvert.DeserializeObject<RootJsonInsertion>(insertJson);

                                    RootJsonFile rootJsonFile = new RootJsonFile();
                                    rootJsonFile.File = fileName;
                                    rootJsonFile.Insertion = rootJsonInsertion;

                                    files.Add(rootJsonFile);
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                }

                TaskAutoUpdater.RootJsonFilesKeyboard = files;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Resolves a server file name to an absolute path under the current directory and refuses
        /// any name that escapes it. Example with base C:\app: "a.json" gives C:\app\a.json and
        /// passes, while "..\x.json" resolves to C:\x.json and throws. An absolute fileName
        /// replaces the base in Path.Combine and is checked the same way.
        /// </summary>
        private static string LocalFilePath(string fileName)
        {
            string baseDir = System.IO.Path.GetFullPath(System.IO.Directory.GetCurrentDirectory());
            // The trailing separator makes the prefix test compare whole folder names, so
            // C:\app2\x.json does not pass as being inside C:\app.
            if (!baseDir.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                baseDir += System.IO.Path.DirectorySeparatorChar;
            }

            string fullPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(baseDir, fileName));
            // The comparison ignores case, so a path that differs from the base only in letter
            // case still counts as inside it.
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("File name is outside the working folder: " + fileName);
            }

            return fullPath;
        }
    }
}
