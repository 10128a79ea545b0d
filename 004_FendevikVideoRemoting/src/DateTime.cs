using System;

namespace FendevikVideo.Remoting
{
    /// <summary>
    /// The time of a filling or clip as sent to the video server (Filling.time, VideoArchive).
    /// </summary>
    [Serializable]
    public class DateTime
    {
        public System.DateTime Value;

        public void GetDateTime(System.DateTime dateTime)
        {
            Value = dateTime;
        }
    }
}
