/*
 * One row of the custom list box, holding either a controller view or a tank record, chosen by the
 * IsController flag. drawItem is the only drawing entry point. It is called with the list's
 * margin, fonts, string format and image size, and paints into the Graphics and bounds given by
 * DrawItemEventArgs. Selected rows first get a rounded background, then an icon and several text
 * lines at fixed pixel offsets. Localized labels come from FormMain._loc, and controller rows add
 * license text, last-read status and either an update progress bar or a connection-status image.
 * The flag decides which of the two data objects is read, so the other may be left null.
 */
using SolroNor.Source.Data;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using SolroNor;
using SolroNor.Data;

namespace SolroNor.Controls.ListBox
{
    public class exListBoxItem
    {
        private Boolean _isController;
        private ControllersView _controller;
        private DbTanks _tank;

        /// <summary>
        /// Only the flag, controller and tank are kept.
        /// </summary>
        public exListBoxItem(Boolean isController, ControllersView controller, DbTanks tank, Boolean visible)
        {
            _isController = isController;
            _controller = controller;
            _tank = tank;
        }

        /// <summary>
        /// Read-only, so a row cannot switch kind after construction. Controller and Tank stay
        /// settable.
        /// </summary>
        public Boolean IsController
        {
            get
            {
                return _isController;
            }
        }

        public ControllersView Controller
        {
            get
            {
                return _controller;
            }
            set
            {
                _controller = value;
            }
        }

        public DbTanks Tank
        {
            get
            {
                return _tank;
            }
            set
            {
                _tank = value;
            }
        }

        
        /// <summary>
        /// The margin and fonts feed every rectangle below, so changing the list's Margin or font
        /// sizes shifts all text. Positions are absolute pixel offsets from e.Bounds, tuned for
        /// tall rows rather than for the ItemHeight formula.
        /// </summary>
        public void drawItem(DrawItemEventArgs e, Padding margin, Font titleFont, Font detailsFont, StringFormat aligment, Size imageSize)
        {
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                // Holds 20, so each of the four corner checks below takes the arc branch and the
                // straight-corner branch is never reached.
                int pRoundCorners = 20;

                // Цвет фона.
                Color _outerBorderColor = Color.Red;
                // Controllers and tanks get different pale background tints when selected. Red is
                // only the initial value and is always replaced.
                if (_isController)
                {
                    _outerBorderColor = Color.FromArgb(255, 238, 247, 255);
                }
                else
                {
                    _outerBorderColor = Color.FromArgb(255, 222, 245, 248);
                }

                // Графический путь
                GraphicsPath p = new GraphicsPath();

                // Позиция и размер области
                Rectangle r = new Rectangle(new Point(e.Bounds.X, e.Bounds.Y), new Size(e.Bounds.Width, e.Bounds.Height));

                // Максимальная округлость углов
                int gMaxCorner = ((e.Bounds.Height / 5) * 2);

                // Округлость углов
                Rectangle upperLeft = new Rectangle(
                    new Point(r.Location.X + 2, r.Location.Y + 2),
                    new Size(gMaxCorner - 4, gMaxCorner - 4));

                // All four corner boxes start at the top-left inset. The code below moves each one
                // to its own corner before its arc is added.
                Rectangle upperRight = new Rectangle(
                    new Point(r.Location.X + 2, r.Location.Y + 2),
                    new Size(gMaxCorner - 4, gMaxCorner - 4));

                Rectangle lowerRight = new Rectangle(
                    new Point(r.Location.X + 2, r.Location.Y + 2),
                    new Size(gMaxCorner - 4, gMaxCorner - 4));

                Rectangle lowerLeft = new Rectangle(
                    new Point(r.Location.X + 2, r.Location.Y + 2),
                    new Size(gMaxCorner - 4, gMaxCorner - 4));

                // Прямоугольник не закруглен
                if (pRoundCorners == 0)
                {
                    p.AddLine(upperLeft.Location, upperLeft.Location);
                }
                else
                {
                    p.AddArc(upperLeft, 180, 90);
                }

                // Верхний правый
                upperRight.X = (e.Bounds.Right - gMaxCorner);
                if (pRoundCorners == 0)
                {
                    p.AddLine(upperRight.Location, upperRight.Location);
                }
                else
                {
                    p.AddArc(upperRight, 270, 90);
                }

                // Нижний правый
                lowerRight.X = e.Bounds.Right - gMaxCorner;
                lowerRight.Y = e.Bounds.Bottom - gMaxCorner;
                if (pRoundCorners == 0)
                {
                    p.AddLine(lowerRight.Location, lowerRight.Location);
                }
                else
                {
                    p.AddArc(lowerRight, 0, 90);
                }

                // Нижний левый
                lowerLeft.Y = e.Bounds.Bottom - gMaxCorner;
                if (pRoundCorners == 0)
                {
                    p.AddLine(lowerLeft.Location, lowerLeft.Location);
                }
                else
                {
                    p.AddArc(lowerLeft, 90, 90);
                }

                // Кисти фона
                SolidBrush _interior = new SolidBrush(_outerBorderColor);
                // Fills the rounded shape only. No border is drawn.
                SolidBrush _interior1 = new SolidBrush(Color.Black);

                // Заливаем фон
                e.Graphics.FillPath(_interior, p);
            }

            // Controller rows: the icon is indented 80 px and scaled to imageSize, and the text
            // column starts 95 px past margin plus icon width.
            if (_isController)
            {
                // Рисуем иконку в item'е
                e.Graphics.DrawImage(global::SolroNor.Properties.Resources.Fillings_24, e.Bounds.X + margin.Left+80, e.Bounds.Y + margin.Top + 10, imageSize.Width, imageSize.Height);

                // текст развернутый
                Rectangle _itemTextRect = new Rectangle(e.Bounds.X + margin.Horizontal + imageSize.Width + 95,
                    e.Bounds.Y + margin.Top + 10,
                    e.Bounds.Width - margin.Right - imageSize.Width - margin.Horizontal,
                    (int)(titleFont.GetHeight()) + 2);

                // With a 20 px title height and 3 px margins this lands at Y + 40 + 4 + 6 + 3 + 60
                // = Y+113.
                Rectangle _itemDetailsRect = new Rectangle(e.Bounds.X + margin.Horizontal + imageSize.Width + 95,
                    e.Bounds.Y + (int)(titleFont.GetHeight()) * 2 + 4 + margin.Vertical + margin.Top + 60,
                    e.Bounds.Width - margin.Right - imageSize.Width - margin.Horizontal,
                    e.Bounds.Height - margin.Bottom - (int)(titleFont.GetHeight()) - 2 - margin.Vertical - margin.Top);

                // First line of the detail block. With a 20 px title height and 3 px margins the
                // top is Y + 20 + 2 + 6 + 3 + 15 = Y+46. The same rectangle is reused for the next
                // two lines by moving its Y.
                Rectangle _itemTanksTextRect = new Rectangle(e.Bounds.X + margin.Horizontal + imageSize.Width + 95,
                    e.Bounds.Y + (int)(titleFont.GetHeight()) + 2 + margin.Vertical + margin.Top + 15,
                    e.Bounds.Width - margin.Right - imageSize.Width - margin.Horizontal,
                    e.Bounds.Height - margin.Bottom - (int)(titleFont.GetHeight()) - 2 - margin.Vertical - margin.Top);
                // Рисуем текст
                e.Graphics.DrawString(FormMain._loc.GetString("ControllerName") + _controller.Description,
                    titleFont,
                    new SolidBrush(Color.FromArgb(255, 0, 70, 128)),
                    _itemTextRect,
                    aligment);

                // Рисуем текст
                string sTemp = FormMain._loc.GetString("ControllerAddress") + _controller.Address.ToString() + "    " +
                    FormMain._loc.GetString("ControllerVersion") + _controller.FirmwareVersionString + "    "+
                    _controller.TextAutoUpdater;
                // Address, firmware version and the auto-updater text share one line, separated by
                // four spaces.
                e.Graphics.DrawString(sTemp,
                    detailsFont,
                    new SolidBrush(Color.FromArgb(255, 0, 70, 128)),
                    _itemTanksTextRect,
                    aligment);
                // Moves the shared rectangle down 20 px for the license line.
                _itemTanksTextRect.Y = _itemTanksTextRect.Y + 20;
                Color _textColor = Color.Black;
                // The helper returns the license text and also picks its color through the out
                // parameter, which overrides the Black default.
                e.Graphics.DrawString(Source.Config.StatusConnect.StatusImageConnection.GetDateEndLicense(_controller.StatusLic, out _textColor), 
                    detailsFont, 
                    new SolidBrush(_textColor), 
                    _itemTanksTextRect, 
                    aligment);
                // Another 20 px down for the last successful read time, drawn in dark gray.
                _itemTanksTextRect.Y = _itemTanksTextRect.Y + 20;
                e.Graphics.DrawString(FormMain._loc.GetString("ControllerSuccessRead") + _controller.DateExchangeOKConfigString, 
                    detailsFont, 
                    System.Drawing.Brushes.DarkGray, 
                    _itemTanksTextRect, 
                    aligment);
                // A non-empty Progress switches the right-hand area from the connection image to
                // update status.
                if (_controller.Progress != "")
                {
                    int _Progress = -1;
                    try
                    {
                        // Numeric progress is drawn as a bar of one pixel per percent inside a
                        // 102x40 frame, so 100 fills 100 px of the 100 px inner width. Non-numeric
                        // text makes Convert throw, and the catch shows it as a red message
                        // instead.
                        _Progress = Convert.ToInt32(_controller.Progress);
                        e.Graphics.DrawRectangle(new Pen(Brushes.Black, 2), new Rectangle(e.Bounds.Width - 200, e.Bounds.Y + 25, 102, 40));
                        e.Graphics.FillRectangle(Brushes.Red, new RectangleF(e.Bounds.Width - 199, e.Bounds.Y + 26, _Progress, 38 ));
                        e.Graphics.DrawString(_Progress.ToString()+" %",
                        titleFont,
                        Brushes.Blue,
                        new PointF(e.Bounds.Width-175, e.Bounds.Y + 35));
                    }
                    catch
                    {
                        e.Graphics.DrawString(FormMain._loc.GetString("ControllerUpdater") + _controller.Progress,
                        titleFont,
                        Brushes.Red,
                        new PointF(e.Bounds.Width - 200, e.Bounds.Y + 30));
                    }
                    
                }
                else
                {
                    // No update in progress: the status image is placed 35 px from the right edge
                    // and 50 px below the row top.
                    e.Graphics.DrawImage(_controller.StatusConnect,
                        new Point(e.Bounds.Width - _controller.StatusConnect.Width - 35, e.Bounds.Y + 50)
                        );
                }
            }
            else {
                // Рисуем иконку в item'е
                e.Graphics.DrawImage(global::SolroNor.Properties.Resources.Tanks_24, e.Bounds.X + margin.Left+20, e.Bounds.Y + margin.Top + 20, imageSize.Width, imageSize.Height);

                // текст развернутый
                Rectangle _itemTextRect = new Rectangle(e.Bounds.X + margin.Horizontal + imageSize.Width + 35,
                    e.Bounds.Y + margin.Top + 10,
                    e.Bounds.Width - margin.Right - imageSize.Width - margin.Horizontal,
                    (int)(titleFont.GetHeight()) + 2);

                // Section-count line. With a 20 px title height and 3 px margins its top is Y + 20
                // + 2 + 6 + 3 + 18 = Y+49.
                Rectangle _itemDetailsRect = new Rectangle(e.Bounds.X + margin.Horizontal + imageSize.Width + 35,
                    e.Bounds.Y + (int)(titleFont.GetHeight()) + 2 + margin.Vertical + margin.Top + 18,
                    e.Bounds.Width - margin.Right - imageSize.Width - margin.Horizontal,
                    e.Bounds.Height - margin.Bottom - (int)(titleFont.GetHeight()) - 2 - margin.Vertical - margin.Top);


                // Database-id line below it. Under the same sizes its top is Y + 40 + 4 + 6 + 3 +
                // 20 = Y+73.
                Rectangle _itemTankIDRect = new Rectangle(e.Bounds.X + margin.Horizontal + imageSize.Width + 35,
                    e.Bounds.Y + (int)(titleFont.GetHeight()) * 2 + 4 + margin.Vertical + margin.Top + 20,
                    e.Bounds.Width - margin.Right - imageSize.Width - margin.Horizontal,
                    e.Bounds.Height - margin.Bottom - (int)(titleFont.GetHeight()) - 2 - margin.Vertical - margin.Top);

                // Рисуем текст
                e.Graphics.DrawString(_tank.Description,
                    titleFont,
                    new SolidBrush(Color.FromArgb(255, 0, 70, 128)),
                    _itemTextRect,
                    aligment);


                // Рисуем описание item'а
                e.Graphics.DrawString(FormMain._loc.GetString("TankCountSection")+_tank.SectionCount.ToString(), 
                    detailsFont,
                    new SolidBrush(Color.FromArgb(255, 0, 70, 128)),
                    _itemDetailsRect,
                    aligment);

                e.Graphics.DrawString(FormMain._loc.GetString("ID_DB")+_tank.Id.ToString(), 
                    detailsFont,
                    new SolidBrush(Color.FromArgb(255, 0, 70, 128)),
                    _itemTankIDRect,
                    aligment);
            }
        }
    }
}
