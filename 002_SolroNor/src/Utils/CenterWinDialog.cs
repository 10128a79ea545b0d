/*
 * Centers a standard dialog box over the owner form while that dialog is open on the owner's UI
 * thread. The constructor queues findDialog on the owner's message loop. Each run of findDialog
 * enumerates the current thread's windows through checkWindow, which moves the first dialog-class
 * window and stops the enumeration. If no dialog is found, findDialog queues itself again, up to
 * ten attempts, and Dispose cancels any attempts still queued.
 */
using System;
using System.Text;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;

namespace SolroNor.Utils
{
    class CenterWinDialog : IDisposable
    {
        [DllImport("user32.dll")]
        private static extern bool EnumThreadWindows(int tid, EnumThreadWndProc callback, IntPtr lp);

        [DllImport("kernel32.dll")]
        private static extern int GetCurrentThreadId();

        [DllImport("user32.dll")]
        private static extern int GetClassName(IntPtr hWnd, StringBuilder buffer, int buflen);

        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT rc);

        [DllImport("user32.dll")]
        private static extern bool MoveWindow(IntPtr hWnd, int x, int y, int w, int h, bool repaint);

        private delegate bool EnumThreadWndProc(IntPtr hWnd, IntPtr lp);

        private struct RECT {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        private int mTries = 0;
        private Form mOwner;

        public CenterWinDialog(Form owner) {
            mOwner = owner;

            try {
                // BeginInvoke delays the search until the message loop runs again, by which time
                // the dialog window exists.
                owner.BeginInvoke(new MethodInvoker(findDialog));
            }
            catch { }
        }

        private void findDialog() {
            if (mTries < 0) return;
            EnumThreadWndProc callback = new EnumThreadWndProc(checkWindow);
            if (EnumThreadWindows(GetCurrentThreadId(), callback, IntPtr.Zero)) {
                // EnumThreadWindows returns true only when every callback returned true, so true
                // means no dialog has been found yet.
                if (++mTries < 10) mOwner.BeginInvoke(new MethodInvoker(findDialog));
            }
        }

        private bool checkWindow(IntPtr hWnd, IntPtr lp) {
            StringBuilder sb = new StringBuilder(260);
            GetClassName(hWnd, sb, sb.Capacity);
            // "#32770" is the Win32 class name of standard dialog boxes; returning true skips any
            // other window and continues the enumeration.
            if (sb.ToString() != "#32770") return true;
            Rectangle frmRect = new Rectangle(mOwner.Location, mOwner.Size);
            RECT dlgRect;
            GetWindowRect(hWnd, out dlgRect);
            // Example: an owner at (100, 100) sized 400×300 and a 200×100 dialog give x = 100 +
            // (400 − 200)/2 = 200 and y = 100 + (300 − 100)/2 = 200.
            MoveWindow(hWnd, frmRect.Left + (frmRect.Width - dlgRect.Right + dlgRect.Left) / 2,
                            frmRect.Top + (frmRect.Height - dlgRect.Bottom + dlgRect.Top) / 2,
                            dlgRect.Right - dlgRect.Left, dlgRect.Bottom - dlgRect.Top, true);
            return false;
        }

        public void Dispose() {
            // A negative count makes any findDialog still queued return at once.
            mTries = -1;
        }
    }
}
