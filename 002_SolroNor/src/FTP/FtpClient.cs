using System;
using System.Configuration;
using System.IO;
using System.Net;

namespace SolroNor.FTP
{
    /// <summary>
    /// Клиент FTP для загрузки файлов обновлений, прошивок и сообщений (SolroNor и Update.exe).
    /// Хост из кода можно подменить настройкой appSettings "FtpServer" (host или host:port);
    /// пустое или отсутствующее значение оставляет хост из кода.
    /// </summary>
    public class FtpClient
    {
        private readonly string _host;
        private readonly NetworkCredential _credential;

        public FtpClient(string host, string user, string password)
        {
            string server = ConfigurationManager.AppSettings["FtpServer"];
            _host = string.IsNullOrEmpty(server) ? host : server;
            _credential = new NetworkCredential(user, password);
        }

        public void Download(string remoteFile, string localFile)
        {
            Download(remoteFile, localFile, false);
        }

        /// <summary>
        /// Скачивает remoteFile в localFile; при resume дописывает к уже скачанной части.
        /// </summary>
        public void Download(string remoteFile, string localFile, bool resume)
        {
            var request = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + _host + "/" + remoteFile.TrimStart('/')));
            request.Method = WebRequestMethods.Ftp.DownloadFile;
            request.Credentials = _credential;
            request.UseBinary = true;
            request.UsePassive = true;
            request.KeepAlive = false; // соединение закрывается после каждой загрузки, Close() держать нечего
            long offset = resume && File.Exists(localFile) ? new FileInfo(localFile).Length : 0;
            request.ContentOffset = offset;
            using (var response = (FtpWebResponse)request.GetResponse())
            using (var stream = response.GetResponseStream())
            using (var file = new FileStream(localFile, offset > 0 ? FileMode.Append : FileMode.Create, FileAccess.Write))
            {
                stream.CopyTo(file);
            }
        }

        public void Close()
        {
        }
    }
}
