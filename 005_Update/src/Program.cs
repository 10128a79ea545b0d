/*
 * Updates an installed program from the command line, where the joined arguments name a file on an
 * FTP server. Main stops the running program, downloads the zip into the working directory,
 * extracts the installer, runs it silently and polls the process list until it exits. Temporary
 * files are removed both before and after the attempt. The program is restarted whatever the
 * outcome. File names are relative to the current directory, so the updater has to be started from
 * the program's folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Threading;
using SolroNor.FTP;

namespace Update
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            // Empty when no arguments are given, in which case nothing is touched.
            var strCmdText = CommandLine(args);
            if (strCmdText == "")
                return;
            Console.WriteLine("Не включайте программу SolroNor до закрытия программы обновления!");

            // Clears the installer and zip left by an earlier run.
            DeleteFile();
            KillProcessSolroNor(); //Закроем процесс программы
	        if (DownloadFileProg(strCmdText))
	        {
		        // ZipSolroNor returns false on an extraction error or when no entry's path
		        // contains the installer name.
		        if(ZipSolroNor())
		        {
					StartSetup();
					ProcessWaitSetup();
					Console.WriteLine("Установлено успешно!");
		        }
		        else
		        {
					Console.WriteLine("Не установлено1!");
			        //  установка не выполнена
		        }
	        }
	        else
	        {
				Console.WriteLine("Не установлено!");
                //  установка не выполнена
	        }
	        
            // Runs on success and failure alike, so neither the zip nor the installer stays
            // behind, and the program is then restarted even if installation failed.
            DeleteFile();
            StartProcessSolroNor(); //Запустим процесс программы
            
            Console.WriteLine("Нажмите любую клавишу на клавиатуре для выхода программы обновления!");
            Console.ReadKey();
        }
        
        /// <summary>
        /// Joins the arguments with single spaces, so an unquoted remote path that contains spaces
        /// is rebuilt: ["a","b c"] gives "a b c". An empty array gives "".
        /// </summary>
        private static string CommandLine(string[] lines)
        {
            var result = "";
            for (int i = 0; i < lines.Length; i++)
            {
                result += lines[i] + " ";
            }
            return result.TrimEnd();
        }

        private static void KillProcessSolroNor()
        {
	        Console.WriteLine("Удаление процесса: SolroNor");
            var process = Process.GetProcessesByName("SolroNor");
            // Errors from Kill, such as for a process that has already exited, are ignored so the
            // update still goes ahead.
            for (int i = 0, count = process.Length; i < count; i++)
            {
                try
                {
                    process[i].Kill();
                }
                catch 
                {
                }
            }
        }

        private static bool DownloadFileProg(string web)
        {
	        Console.WriteLine("Скачивание файла: " + web);
            try
            {
                // Saves to a fixed name in the working directory, the same name ZipSolroNor later
                // opens. Any exception, including a connection failure, becomes false.
                var ftp = new FtpClient("ftp.updates.example", "anonymous", "");
                ftp.Download(web, Environment.CurrentDirectory + "\\setupAzsNetZenlatorPayExt.zip");
                ftp.Close();
                return true;
            }
            catch (Exception ex)
            {
	            Console.WriteLine("Ошибка скачивания файла: " + ex.Message);
                return false;
            }
        }

        private static void StartSetup()
        {
            try
            {
	            Console.WriteLine("Запуск установщика!");
                var proc = new System.Diagnostics.Process();
                proc.StartInfo.FileName = "setupAzsNetZenlatorPayExt.exe";
                proc.StartInfo.Arguments = "/silent /SP-";
                // The "runas" verb asks Windows to start the installer elevated.
                proc.StartInfo.Verb = "runas";
                proc.Start();
                Console.WriteLine("Ждите! Идет установка!");
                // The fixed ten-second pause gives the installer time to appear in the process
                // list; without it ProcessWaitSetup might find nothing and return at once.
                Thread.Sleep(10000);
            }
            catch(Exception ex)
            {
                Console.WriteLine("Ошибка запуска процесса установки: " + ex.Message);
            }
        }

        /// <summary>
        /// Blocks until no running process name contains the installer name, compared
        /// case-insensitively, checking once per second with no time limit.
        /// </summary>
        private static void ProcessWaitSetup()
        {
            while (true)
            {
                var test = false;
                var proc = Process.GetProcesses();
                foreach (var item in proc)
                {
                    try // Mono (unlike .NET, which takes the name from the list) throws for a process that exited since the list was taken
                    {
                    if (item.ProcessName.ToUpper().IndexOf("setupAzsNetZenlatorPayExt".ToUpper()) != -1)
                    {
                        test = true;
                        break;
                    }
                    }
                    catch (InvalidOperationException) { }
                }

                if (!test)
                    break;

                Thread.Sleep(1000);
            }
        }

        private static void StartProcessSolroNor()
        {
            var proc = new System.Diagnostics.Process();
            proc.StartInfo.FileName = Environment.CurrentDirectory + "\\SolroNor.exe";
            proc.StartInfo.Verb = "runas";
            proc.Start();
        }

        private static bool ZipSolroNor()
        {
            try
            {
                using (var archive = ZipFile.OpenRead("setupAzsNetZenlatorPayExt.zip"))
                {
                    foreach (var entry in archive.Entries)
                    {
                        // Matches a substring of the full path, so the installer may sit in any
                        // folder inside the archive; only the first match is extracted,
                        // overwriting an existing file.
                        if (entry.FullName.IndexOf("setupAzsNetZenlatorPayExt.exe") != -1)
                        {
	                        Console.WriteLine("Извлечения файла из архива: setupAzsNetZenlatorPayExt");
                            entry.ExtractToFile("setupAzsNetZenlatorPayExt.exe", true);
                            return true;
                        }
                    }
                }
            }
            catch(Exception ex)
            {
	            Console.WriteLine("Ошибка извлечения из архива: " + ex.Message);
            }
            return false;
        }

        private static void DeleteFile()
        {
            try
            {
                // File.Delete does not throw for a missing file. Other errors are swallowed, and
                // an error on the exe skips the zip.
                File.Delete("setupAzsNetZenlatorPayExt.exe");
                File.Delete("setupAzsNetZenlatorPayExt.zip");
            }
            catch (Exception)
            {
            }
        }
    }
}
