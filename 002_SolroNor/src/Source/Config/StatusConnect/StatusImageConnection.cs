/*
 * Supplies connection-status icons and license text for controllers, based on a signal-quality
 * number called CSQ. Static properties expose fixed resource bitmaps, and GetImageConnection(int)
 * maps CSQ codes onto them. GetImageConnection(long) looks up the controller in the shared
 * StatusConnectController.connectList, hands version-2 controllers to SetImageVer2 (which combines
 * the icon with operator and mode text), and otherwise applies the same CSQ mapping. The two
 * GetDateEndLicense overloads read the same list, or a given entry, to format license dates, and
 * the second also picks a text color. RenderDropshadowText draws text twice to produce a shadow.
 */
using System;
using System.Linq;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Text;

using SolroNor.Properties;
using SolroNor;

namespace SolroNor.Source.Config.StatusConnect
{
    /// <summary>
    /// Класс формирование графического образа связи по GSM
    /// </summary>
    public class StatusImageConnection
    {
        //Нет данных
        /// <summary>
        /// Возвратить значок отсуствия связи
        /// </summary>
        public static Bitmap NoData
        {
            get
            {
                // Returned for several CSQ codes and as the fallback for any value that is not
                // matched.
                return Resources.StatusConnect_06;
            }
        }

        //0-4
        /// <summary>
        /// Возвратить значок связи, уровень сигнала 0-4.
        /// </summary>
        public static Bitmap StatusConnection0
        {
            get
            {
                return Resources.StatusConnect_05;
            }
        }
        //5-9
        /// <summary>
        /// Возвратить значок связи, уровень сигнала 5-9.
        /// </summary>
        public static Bitmap StatusConnection1
        {
            get
            {
                return Resources.StatusConnect_04;
            }
        }
        //10-16
        /// <summary>
        /// Возвратить значок связи, уровень сигнала 10-16.
        /// </summary>
        public static Bitmap StatusConnection2
        {
            get
            {
                return Resources.StatusConnect_03;
            }
        }
        //17-21
        /// <summary>
        /// Возвратить значок связи, уровень сигнала 17-21.
        /// </summary>
        public static Bitmap StatusConnection3
        {
            get
            {
                return Resources.StatusConnect_02;
            }
        }
        //22-31
        /// <summary>
        /// Возвратить значок связи, уровень сигнала 22-31.
        /// </summary>
        public static Bitmap StatusConnection4
        {
            get
            {
                return Resources.StatusConnect_01;
            }
        }

        /// <summary>
        /// Возвратить значок ошибки связи.
        /// </summary>
        public static Bitmap StatusConnection5
        {
            get
            {
                // Returned only for CSQ -98 by both GetImageConnection overloads.
                return Resources.StatusConnect_07;
            }
        }

        /// <summary>
        /// Возвратить значок ETH, ЭТО TCP/IP Ethernet
        /// </summary>
        public static Bitmap StatusConnectionEthernet
        {
            get
            {
                return Resources.StatusConnect_09;
            }
        }

        /// <summary>
        /// Возвратить значок RS485
        /// </summary>
        public static Bitmap StatusConnectionRS485
        {
            get
            {
                return Resources.StatusConnect_10;
            }
        }

        /// <summary>
        /// Возвратить значок связи по уровню сигнала
        /// </summary>
        public static Bitmap GetImageConnection(int CSQ)
        {
            // 8.4.0.29 - добавлена информация, что нет данных
            if( (CSQ == -1) || (CSQ == -2) || (CSQ == -99) || (CSQ == -97) ||
                (CSQ == -96) || (CSQ == -95) || (CSQ == -93)
               )
            {
                // Codes -1, -2, -93, -95, -96, -97 and -99 all show the no-data icon. Every
                // negative code not handled by a branch below also ends in NoData through the
                // final else.
                return NoData;
            }
            // 8.4.0.15 - Ощибка указания связи - включилась GSM связь
            else if (CSQ == -98)
            {
                // -98 is the only code that shows the error icon.
                return StatusConnection5;
            }
            // 8.0.5.18 - сделал значки RS485
            else if (CSQ == -94)
            {
                // -94 selects the RS485 icon rather than a signal level.
                return StatusConnectionRS485;
            }
            else if ((CSQ >= 0) && (CSQ <= 4))
            {
                // The buckets 0–4, 5–9, 10–16, 17–21 and 22–31 cover every value from 0 to 31
                // without gaps. For example, CSQ 17 fails the 10–16 test and matches 17–21, giving
                // StatusConnection3.
                return StatusConnection0;
            }
            else if ((CSQ > 4) && (CSQ <= 9))
            {
                return StatusConnection1;
            }
            else if ((CSQ > 9) && (CSQ <= 16))
            {
                return StatusConnection2;
            }
            else if ((CSQ > 16) && (CSQ <= 21))
            {
                return StatusConnection3;
            }
            else if ((CSQ > 21) && (CSQ <= 31))
            {
                return StatusConnection4;
            }
            else if (CSQ == 99)
            {
                // 99 also shows NoData, as do unmatched values such as 32 or 50 through the final
                // else.
                return NoData;
            }
            // не работает
            else if (CSQ == 129)
            {
                // CSQ 129 is the only case that returns null. SetImageVer2 checks for null, and
                // other callers must do so too.
                return null;
            }
            else if (CSQ == 128)
            {
                // CSQ 128 draws the text "ETH" at the top-left corner of a new 100×200 bitmap
                // instead of using a resource image.
                Font font = new Font("Arial", 10, FontStyle.Regular);
                Bitmap bSE = new Bitmap(100, 200);
                Graphics gSE = Graphics.FromImage(bSE);
                SizeF stringSize = gSE.MeasureString("ETH", font);

                gSE.InterpolationMode = InterpolationMode.High;
                gSE.SmoothingMode = SmoothingMode.HighQuality;
                gSE.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;
                gSE.CompositingQuality = CompositingQuality.HighQuality;
                // Uses the same dark-blue ARGB color (255, 0, 70, 128) that SetImageVer2 uses for
                // operator text.
                gSE.DrawString("ETH", font, new SolidBrush(Color.FromArgb(255, 0, 70, 128)), new PointF(0, 0));
                // Only the Graphics object is disposed. The returned bitmap belongs to the caller.
                gSE.Dispose();

                return bSE;
            }
            else
            {
                return NoData;
            }
        }

        /// <summary>
        /// 8.3.0.19 - поставить логотип со значком оператора (Pais.net) рядом со значком связи
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public static Bitmap SetImageVer2(StatusConnectList status)
        {
            // The icon is null only when CSQ is 129. In that case its width and height count as 0.
            Bitmap bitCon = GetImageConnection(status.CSQ);
            int widthBit = (bitCon == null) ? 0 : bitCon.Width;
            int heightBit = (bitCon == null) ? 0 : bitCon.Height;

            Font font = new Font("Arial", 10, FontStyle.Regular);

            // The caption joins Operator and ModeWork with three spaces when both are present. For
            // example, "OpA" and "4G" give "OpA   4G". When only one is present, the caption is
            // that value alone.
            string infoTxt = "";
            if ((status.Operator != null) && (status.Operator != ""))
            {
                infoTxt = status.Operator;
            }
            if ((status.ModeWork != null) && (status.ModeWork != ""))
            {
                if (infoTxt != "")
                {
                    infoTxt += "   " + status.ModeWork;
                }
                else
                {
                    infoTxt += status.ModeWork;
                }
            }

            SizeF stringSize = new SizeF();
            if (infoTxt != "")
            {
                // The scratch bitmap exists only to get a Graphics object for measuring the text,
                // and it is disposed right after.
                Bitmap bElements = new Bitmap(100, 300);
                Graphics gElements = Graphics.FromImage(bElements);
                stringSize = gElements.MeasureString(infoTxt, font);

                // The height is replaced by the text height + 10, so the icon height no longer
                // counts. The width becomes icon width + text width + 60. For example, a 16‑pixel
                // icon with 120×15 text gives a 196×25 bitmap.
                heightBit = (int)stringSize.Height + 10;
                widthBit = widthBit + (int)stringSize.Width + 60;

                gElements.Dispose();
                bElements.Dispose();
            }

            // Returns null when there is neither an icon nor a caption. This check comes before
            // allocation because a 0×0 Bitmap cannot be created.
            if ((bitCon == null) && (infoTxt == ""))
            {
                return null;
            }
            // Without a caption, the canvas keeps the icon's own size, since the measuring block
            // above was skipped.
            Bitmap bmp = new Bitmap(widthBit, heightBit);

            Graphics g = Graphics.FromImage(bmp);

            g.InterpolationMode = InterpolationMode.High;
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;
            g.CompositingQuality = CompositingQuality.HighQuality;


            if (infoTxt != "")
            {
                if (bitCon != null)
                {
                    // The icon sits at x 20 and the text starts at x 40, so the text begins 20
                    // pixels after the icon's left edge. The extra 60 pixels of width leave margin
                    // for this.
                    g.DrawImage(bitCon, new PointF(20, 5));
                    g.DrawString(infoTxt, font, new SolidBrush(Color.FromArgb(255, 0, 70, 128)), new RectangleF(40, 0, stringSize.Width, stringSize.Height));
                }
                else
                {
                    // Without an icon, the text starts at x 5.
                    g.DrawString(infoTxt, font, new SolidBrush(Color.FromArgb(255, 0, 70, 128)), new RectangleF(5, 0, stringSize.Width, stringSize.Height));
                }
            }
            else
            {
                // Reaching this branch means the caption is empty. The earlier null check then
                // guarantees the icon is non-null, and it fills the canvas from the origin.
                g.DrawImage(bitCon, new Point(0, 0));
            }

            g.Dispose();

            return bmp;
        }


        /// <summary>
        /// Выделить цветом название оператора
        /// </summary>
        protected static void RenderDropshadowText(
            Graphics graphics, string text, Font font, Color foreground, Color shadow,
            int shadowAlpha, PointF location)
        {
            // i = 1 draws the shadow first, using shadowAlpha and shifted 2 pixels right and down.
            // i = 0 then draws the foreground at the given location on top of it. Reversing the
            // order would cover the text with its shadow.
            for (int i = 1; i >= 0; i--)
            {
                using (SolidBrush brush = new SolidBrush(i < 1 ? foreground : Color.FromArgb(shadowAlpha, shadow)))
                {
                    PointF shadowLocation = new PointF();
                    shadowLocation.X = location.X + (i * 2);
                    shadowLocation.Y = location.Y + (i * 2);
                    graphics.DrawString(text, font, brush, shadowLocation);
                }
            }
        }

        /// <summary>
        /// 8.0.5.18 - Загрузить изображение по подключаемому контроллеру
        /// </summary>
        public static Bitmap GetImageConnection(long IdController)
        {
            // -95 is a no-data code. It stays in effect when the list is null or the controller is
            // not found.
            int CSQ = -95;
            //Получить данные о статусе соединения
            if (StatusConnectController.connectList != null)
            {
                // The list is copied with ToList and then searched. If several entries share the
                // same IdController, the first one wins.
                StatusConnectList status = StatusConnectController.connectList
                    .ToList().Find(item => item.IdController == IdController);
                if (status == null)
                {
                    CSQ = -95;
                }
                else
                {
                    CSQ = status.CSQ;

                    // 8.3.0.19 - вернуть данные по битовому оператору и логотипу
                    if (status.VersionController == 2)
                    {
                        // For version-2 controllers this returns the composed image and skips the
                        // CSQ mapping below. It can return null only when CSQ is 129 and there is
                        // no operator or mode text.
                        return SetImageVer2(status);
                    }
                }
            }

            // 8.4.0.29 - добавлена информация, что нет данных
            if ((CSQ == -1) || (CSQ == -2) || (CSQ == -99) || (CSQ == -97) ||
                (CSQ == -96) || (CSQ == -95)
               )
            {
                // This is the same mapping as in the int overload except that -93 is not listed
                // here. -93 still ends in NoData through the final else.
                return NoData;
            }
            // 8.4.0.15 - Ощибка указания связи - включилась GSM связь
            else if (CSQ == -98)
            {
                return StatusConnection5;
            }
            // 8.0.5.18 - сделал значки RS485
            else if (CSQ == -94)
            {
                return StatusConnectionRS485;
            }
            else if ((CSQ >= 0) && (CSQ <= 4))
            {
                return StatusConnection0;
            }
            else if ((CSQ > 4) && (CSQ <= 9))
            {
                return StatusConnection1;
            }
            else if ((CSQ > 9) && (CSQ <= 16))
            {
                return StatusConnection2;
            }
            else if ((CSQ > 16) && (CSQ <= 21))
            {
                return StatusConnection3;
            }
            else if ((CSQ > 21) && (CSQ <= 31))
            {
                return StatusConnection4;
            }
            else if (CSQ == 99)
            {
                return NoData;
            }
            // не работает
            else if (CSQ == 129)
            {
                return null;
            }
            else if (CSQ == 128)
            {
                Font font = new Font("Arial", 10, FontStyle.Regular);
                Bitmap bSE = new Bitmap(100, 200);
                Graphics gSE = Graphics.FromImage(bSE);
                SizeF stringSize = gSE.MeasureString("ETH", font);

                gSE.InterpolationMode = InterpolationMode.High;
                gSE.SmoothingMode = SmoothingMode.HighQuality;
                gSE.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;
                gSE.CompositingQuality = CompositingQuality.HighQuality;
                gSE.DrawString("ETH", font, new SolidBrush(Color.FromArgb(255, 0, 70, 128)), new PointF(0, 0));
                gSE.Dispose();

                // As in the int overload, CSQ 128 returns a newly drawn "ETH" bitmap that the
                // caller owns.
                return bSE;
            }
            else
            {
                return NoData;
            }
        }

        /// <summary>
        /// 8.3.0.17 - вывести дату окончания лицензии, если лицензии нет то это "Неизвестно"
        /// </summary>
        public static String GetDateEndLicense(long IdController)
        {
            //Получить данные о статусе соединения
            if (StatusConnectController.connectList != null)
            {
                StatusConnectList status = StatusConnectController.connectList
                    .ToList().Find(item => item.IdController == IdController);

                // Fewer than 5 ticks treats the default DateTime (0 ticks) as "no license".
                if ((status == null) || (status.EndLicense.Ticks < 5))
                {
                    return "Неизвестно";
                }
                else
                {
                    // The time goes on the first line and the date on the second, separated by
                    // CRLF. Both are formatted with the current culture.
                    return string.Format("{0}\r\n{1}",
                        status.EndLicense.ToLongTimeString(), status.EndLicense.ToLongDateString());
                }
            }
            else
            {
                // A null list gives the same "unknown" text as a missing controller.
                return "Неизвестно";
            }
        }

        /// <summary>
        /// 8.3.0.18 - вывести цветом дату непрекращающейся лицензии
        /// </summary>
        public static String GetDateEndLicense(StatusConnectList status, out Color foreColor)
        {
            // The color stays black unless one of the three date branches below changes it.
            foreColor = Color.Black;

            if ((status == null) || (status.EndLicense.Ticks < 5))
            {
                // A missing entry or an unset end date gives the localized "unknown" text from
                // FormMain._loc2.
                return FormMain._loc2.GetString("LicenseUnknown");
            }
            else
            {
                if (status.Status == 1)
                {
                    // Status 1 is checked before any date comparison and returns its text from
                    // FormMain._loc rather than _loc2.
                    return FormMain._loc.GetString("ServiceLicense");
                }
                else
                {
                    //Предоплата не началась
                    if (status.StartLicense > DateTime.Now)
                    {
                        // A start date in the future is tested before the end date. It is shown in
                        // dark green as the resource prefix followed by the start time and date.
                        foreColor = Color.DarkGreen;
                        return string.Format(FormMain._loc2.GetString("LicenseNoBegin") +
                            status.StartLicense.ToLongTimeString() + " " +
                            status.StartLicense.ToLongDateString()
                            );
                    }
                    //Предоплата окончена
                    else if (status.EndLicense < DateTime.Now)
                    {
                        // An end date already in the past is shown in red, with the end time and
                        // date.
                        foreColor = Color.Red;
                        return string.Format(FormMain._loc2.GetString("LicenseExpired") +
                            status.EndLicense.ToLongTimeString() + " " + status.EndLicense.ToLongDateString());
                    }
                    //Осалось меньше 15 дней
                    else if ((status.EndLicense - DateTime.Now).TotalDays < 15)
                    {
                        // Less than 15 days left (for example, 10.5) is shown in orange-red as the
                        // bare time and date, without a resource prefix.
                        foreColor = Color.OrangeRed;

                        return String.Format("{0} {1}",
                            status.EndLicense.ToLongTimeString(), status.EndLicense.ToLongDateString());
                    }
                    else
                    {
                        // Otherwise the "LicenseWork" resource serves as the format string, with
                        // {0} as the end time and {1} as the end date.
                        return string.Format(FormMain._loc2.GetString("LicenseWork"),
                            status.EndLicense.ToLongTimeString(), status.EndLicense.ToLongDateString());
                    }
                }
            }
        }
    }
}
