/*
 * Remote service contract where all methods report success as a bool and return data through out
 * or ref parameters; every method except GetTimeZone first takes a Key string.
 */
using System;
using System.Collections.Generic;

namespace FendevikVideo.Remoting
{
    public interface Remoting
    {
        bool SetDrivers(string Key, List<Driver> listDrivers);
        bool GetCamers(string Key, out List<Camera> listCamers);

        bool GetVideoArchive(string Key, Int64 CameraId, ref List<Filling> listVideo);
        /// <summary>
        /// Returns the login, password and port for an archive stream; StopStreamArchive takes only
        /// the Key.
        /// </summary>
        bool StartStreamArchive(string Key, long idArchive, out string login, out string password, out int port);

        bool StopStreamArchive(string Key);

        bool GetTimeZone(ref TimeZoneInfo info);

        bool GetFile(string Key, long idArchive, ref byte[] array);
    }
}
