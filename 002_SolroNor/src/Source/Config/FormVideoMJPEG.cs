using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolroNor.Source.Config
{
    public partial class FormVideoMJPEG : Form
    {
        // MJPEG поток
        FendevikVideo.Video.MJPEGStream mj = new FendevikVideo.Video.MJPEGStream();
        public FormVideoMJPEG(string url, string login, string pass)
        {
            InitializeComponent();

            // формируем и запускаем видеопоток
            mj = new FendevikVideo.Video.MJPEGStream(url);
            mj.Login = login;
            mj.Password = pass;
            mj.NewFrame += Mj_NewFrame;
            mj.ForceBasicAuthentication = false;
            // Streaming starts in the constructor, so frames can arrive before the window handle
            // exists.
            mj.Start();
        }

        /// <summary>
        /// Событие прихода нового кадра
        /// </summary>
        private void Mj_NewFrame(object sender, FendevikVideo.Video.NewFrameEventArgs eventArgs)
        {
            // BeginInvoke throws when the form has no handle or is already disposed. Such frames
            // are dropped silently.
            try
            {
                // так как мы находимся не в UI потоке
                //   то надо обернуть выполнение в BeginInvoke
                this.BeginInvoke(new System.Action(() =>
                {
                    // отрисовка через копию
                    // копия - для возможности закрыть формы
                    //  иначе люболь обращение к eventArgs.Frame приводит к ошибке общего доступа
                    Bitmap frame = new Bitmap(eventArgs.Frame);
                    Image previous = pictureBox1.BackgroundImage;
                    pictureBox1.BackgroundImage = frame;
                    if (previous != null) previous.Dispose();
                }));
            }
            catch { }
        }

        /// <summary>
        /// Событие закрытия формы
        /// </summary>
        private void FormVideoMJPEG_FormClosing(object sender, FormClosingEventArgs e)
        {
            // останавливаем видеопоток
            try
            {
                // Errors while stopping are ignored so that closing the window is never blocked.
                mj.Stop();
            }
            catch { }
        }
    }
}
