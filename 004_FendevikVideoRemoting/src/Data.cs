/*
 * Serializable data records passed through the remoting interface: camera, driver, archived video
 * segment and filling entry. Values are public fields, so callers fill and read them directly.
 */
using System;

namespace FendevikVideo.Remoting
{
    /// <summary>
    /// Camera derives from MarshalByRefObject, so remoting hands out a proxy to it rather than a
    /// serialized copy.
    /// </summary>
    [Serializable]
    public class Camera : MarshalByRefObject
    {
        public int ID;
        public string Name;
        public string Ip;
    }

    [Serializable]
    public class Driver
    {
        public Int64 ID;
        public string Name;
    }

    [Serializable]
    public class VideoArchive
    {
        public Int64 ID;
        public string File;
        public DateTime DateTime_Begin;
        public DateTime DateTime_End;
        public int ID_camera;
        public double FillingDoze;
        public long ID_driver;
    }

    [Serializable]
    public class Filling
    {
        public long idVideoFile = 0;
        public long id;
        public decimal doze;
        public long userId;
        public DateTime time;
    }
}
