// Stand-in for FendevikVideo.Video.NewFrameEventArgs of the MJPEG reader used by FormVideoMJPEG.
using System;
using System.Drawing;

namespace FendevikVideo.Video
{
    /// <summary>
    /// One decoded JPEG frame of the stream.
    /// </summary>
    public class NewFrameEventArgs : EventArgs
    {
        public NewFrameEventArgs(Bitmap frame)
        {
            Frame = frame;
        }

        public Bitmap Frame { get; }
    }
}
