/*
 * Builds a one-page landscape A4 PDF report that charts liquid-level readings for one controller
 * over a date range, saves it to the working directory and opens it. ProcessCreateLevelMeters
 * draws the title and period text with PdfSharp and asks CreateImageGraphics for a System.Drawing
 * bitmap of the chart. CreateImageGraphics queries readings for the four meters at controller
 * indexes 0 to 3 and turns each set into per-day buckets with LevelData. It then plots each set as
 * one colored polyline with DrawLine. The day width and the 0–5 level scale are shared by the grid
 * and the plotted lines, so both stay aligned.
 */
using System;
using System.Resources;
using Fendevik.Reports.FendevikDB;
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Drawing;
using System.Linq;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Drawing;
using SolroNor.Data;
using FendevikDbLevelMetersData = SolroNor.Data.DbLevelMetersData;

namespace Fendevik.Reports.PDF { 
	class GraphicsLevelMeters
	{
		/// <summary>
		/// Resolves localized strings (title, "Controller", "TimePeriod") from the Labels resources
		/// in the assembly that holds ReportCfgForm.
		/// </summary>
		private static ResourceManager _loc = new ResourceManager("Fendevik.Reports.Labels", typeof(ReportCfgForm).Assembly);

		public static void ProcessCreateLevelMeters(ReportCfg cfg)
		{
			FontResolver.Install();
			PdfDocument document = new PdfDocument();
			document.PageLayout = PdfPageLayout.OneColumn;
			PdfPage page = document.AddPage();
			page.Size = PdfSharp.PageSize.A4;
			page.Orientation = PdfSharp.PageOrientation.Landscape;
			XGraphics gfx = XGraphics.FromPdfPage(page);
			using (FendevikDBReports db = new FendevikDBReports())
			{

				// Only the first configured controller is reported; First throws if that id is not
				// in the database.
				DbController controller = db.Controllers.Where(c => c.Id == cfg.ControllerIds[0]).First();

				double width = page.Width;
				double height = page.Height;

				XFont font = new XFont("Arial", 14, XFontStyleEx.Regular);
				XFont font1 = new XFont("Arial", 20, XFontStyleEx.BoldItalic);
				DateTime dtStart = new DateTime(cfg.StartDateAsLong);
				DateTime dtEnd = new DateTime(cfg.EndDateAsLong);
				XSize size = gfx.MeasureString(_loc.GetString("GraphicsLevelMeters"), font1);
				// Centers the title inside the 800-point band that starts at x = 30, the same band
				// the chart image fills below.
				gfx.DrawString(_loc.GetString("GraphicsLevelMeters"), font1, XBrushes.Black, 30 + (800 - size.Width) / 2, 30);
				gfx.DrawString(string.Format("{0}{1}    {2} {3}-{4}", _loc.GetString("Controller"),controller.Description, _loc.GetString("TimePeriod"), dtStart.ToLongDateString(), dtEnd.ToLongDateString()), font, XBrushes.Black, 30, 70);


				MemoryStream stream = new MemoryStream();
				Bitmap bitmap = CreateImageGraphics(cfg, db);
				// The bitmap is encoded as JPEG in memory and rewound so XImage reads it from the
				// start.
				bitmap.Save(stream, ImageFormat.Jpeg);
				stream.Position = 0;
				XImage image = XImage.FromStream(stream);
				// The 1000×700 bitmap is scaled into an 800×480 rectangle, so its aspect ratio is
				// not exactly preserved.
				gfx.DrawImage(image, new XRect(30, 90, 800, 480));
			}
			// A relative file name, so the PDF is written to the current directory and an earlier
			// report with that name is overwritten.
			document.Save("ReportGraphicsLevelMeters.pdf");
			// Mono 6 не отдаёт документ xdg-open сам (Win32Exception "Access denied"): под Mono его открывает xdg-open.
			if (Type.GetType("Mono.Runtime") != null)
				System.Diagnostics.Process.Start("xdg-open", "ReportGraphicsLevelMeters.pdf");
			else
				System.Diagnostics.Process.Start("ReportGraphicsLevelMeters.pdf");
		}
		static Bitmap CreateImageGraphics(ReportCfg cfg, FendevikDBReports db)
		{
			Bitmap bitmap = new Bitmap(1000, 700);

			int levelMax = 5;
			// DateMeasure is compared with the configured range in ticks, and zero levels are
			// dropped so they are never plotted.
			var level1 = from c in db.fendevikLevelMeterData join l in db.LevelMeters on c.IdLevelMeter equals l.Id where l.IndexOnController == 0 && c.Level != 0 && c.IdController == cfg.ControllerIds[0] && c.DateMeasure >= cfg.StartDateAsLong && c.DateMeasure <= cfg.EndDateAsLong select c;
			// Sorting by meter id and then by time fixes the order of readings inside each day
			// bucket that LevelData builds.
			var level1List = level1.OrderBy(l => l.IdLevelMeter).ThenBy(l=>l.DateMeasure).Select(l=>l).ToList();
			var level2 = from c in db.fendevikLevelMeterData join l in db.LevelMeters on c.IdLevelMeter equals l.Id where l.IndexOnController == 1 && c.Level != 0 && c.IdController == cfg.ControllerIds[0] && c.DateMeasure >= cfg.StartDateAsLong && c.DateMeasure <= cfg.EndDateAsLong select c;
			var level2List = level2.OrderBy(l => l.IdLevelMeter).ThenBy(l => l.DateMeasure).Select(l => l).ToList();
			var level3 = from c in db.fendevikLevelMeterData join l in db.LevelMeters on c.IdLevelMeter equals l.Id where l.IndexOnController == 2 && c.Level != 0 && c.IdController == cfg.ControllerIds[0] && c.DateMeasure >= cfg.StartDateAsLong && c.DateMeasure <= cfg.EndDateAsLong select c;
			var level3List = level3.OrderBy(l => l.IdLevelMeter).ThenBy(l => l.DateMeasure).Select(l => l).ToList();
			var level4 = from c in db.fendevikLevelMeterData join l in db.LevelMeters on c.IdLevelMeter equals l.Id where l.IndexOnController == 3 && c.Level != 0 && c.IdController == cfg.ControllerIds[0] && c.DateMeasure >= cfg.StartDateAsLong && c.DateMeasure <= cfg.EndDateAsLong select c;
			var level4List = level4.OrderBy(l => l.IdLevelMeter).ThenBy(l => l.DateMeasure).Select(l => l).ToList();

			Graphics g = Graphics.FromImage(bitmap);
			g.Clear(Color.White);
			// The axes enclose a plot area 940 px wide (x 30–970) and 600 px tall (y 30–630), and
			// the DrawLine coordinates assume these bounds.
			g.DrawLine(new Pen(Brushes.Black,2), new Point(30, 30), new Point(30, 630));
			g.DrawLine(new Pen(Brushes.Black, 2), new Point(30, 630), new Point(970, 630));
			var listLevel1 = LevelData(cfg, level1List);
			var listLevel2 =LevelData(cfg, level2List);
			var listLevel3 = LevelData(cfg, level3List);
			var listLevel4 = LevelData(cfg, level4List);
			StringFormat drawFormat = new StringFormat();
			drawFormat.FormatFlags = StringFormatFlags.DirectionVertical;
			var countDays = (cfg.EndDate -cfg.StartDate).Days;
			// Max avoids division by zero for a same-day range; for example, 10 days gives 94 px
			// per day.
			float px1Day = 940f / Math.Max(countDays, 1);
			DateTime dt = cfg.StartDate;		
			Font f = new Font("Arial",8);
			for (int i =0; i <= countDays;++i)
			{
				if (i != 0)
				{
					g.DrawLine(new Pen(Brushes.Gray, 1), new PointF(30 + i * px1Day, 30), new PointF(30 + i * px1Day, 630));
				}
				// Date labels are drawn vertically below the x axis, shifted 7 px left so they sit
				// on their gridline.
				g.DrawString(dt.ToShortDateString(), f, Brushes.Black, new PointF(30 + i*px1Day-7, 635), drawFormat);
				dt =dt.AddDays(1);
			}
			// The 5-unit scale has 10 half-unit steps of 60 px, so the loop draws 11 labels from 0
			// to 5.
			float pxLevel = 600f / (levelMax / 0.5f);
			int counter = 0;
			drawFormat.FormatFlags = StringFormatFlags.DirectionRightToLeft;
			for (double i = 0; i <= levelMax; i += 0.5)
			{
				if (i != 0)
				{
					g.DrawLine(new Pen(Brushes.Gray, 1), new PointF(30, 630 - counter * pxLevel), new PointF(970, 630 - counter * pxLevel));
				}		
				g.DrawString(i.ToString(),f,Brushes.Black, new PointF(10, 630 - counter * pxLevel-7));
				++counter;
			}
			DrawLine(listLevel1, px1Day, levelMax, g, Brushes.Red);
			DrawLine(listLevel2, px1Day, levelMax, g, Brushes.Blue);
			DrawLine(listLevel3, px1Day, levelMax, g, Brushes.Green);
			DrawLine(listLevel4, px1Day, levelMax, g, Brushes.OrangeRed);
			return bitmap;
		}
		static void DrawLine(List<List<double>> level, float px1Day, float levelMax, Graphics g, Brush brushLine)
		{
			if (level.Count > 1)
			{
				List<PointF> list = new List<PointF>();
				for (int i = 0; i < level.Count - 1; ++i)
				{
					if (level[i].Count > 0)
					{
						// Readings within one day are spread evenly across that day's width; 3
						// readings at 94 px/day land at offsets 0, 47 and 94.
						float px = level[i].Count > 1 ? px1Day / (level[i].Count - 1) : 0f;
						for (int j = 0; j < level[i].Count; ++j)
						{
							// Maps a level to a share of levelMax over 600 px; with levelMax 5, a
							// level of 2.5 gives y = 630 − 300 = 330.
							var pt = new PointF((float)(30 + i * px1Day + j * px), (float)(630 - level[i][j] * 100 / levelMax * 600 / 100));
							list.Add(pt);
						}
					}
				}
				// All days form a single polyline, so days with no readings are bridged rather
				// than left as gaps, and DrawLines needs at least two points.
				if (list.Count >= 2)
				{
					g.DrawLines(new Pen(brushLine, 2), list.ToArray());
				}
			}
		}

		/// <summary>
		/// Returns one list of levels per calendar day, from the start day through the day that
		/// contains the end ticks, in the input order.
		/// </summary>
		static List<List<double>> LevelData(ReportCfg cfg, List<FendevikDbLevelMetersData> list)
		{
			List<List<double>> listResult = new List<List<double>>();
			var tStart = new DateTime(cfg.StartDateAsLong);
			// The first bucket runs from the configured start time, which may be mid-day, to
			// 23:59:59 of that day.
			var tEnd = new DateTime(tStart.Year, tStart.Month,tStart.Day,23,59,59);
			if (list.Count == 0)
			{
				return listResult;
			}
			do
			{
				List<FendevikDbLevelMetersData> listTemp = new List<FendevikDbLevelMetersData>();
				try
				{
					listTemp = list.Where(c => (c.DateMeasure >= tStart.Ticks && c.DateMeasure <= tEnd.Ticks)).ToList();
				}
				catch
				{

				}
				List<double> listLevels = new List<double>();
				for(int i =0;i< listTemp.Count;++i)
				{
					listLevels.Add(listTemp[i].Level);

				}
				listResult.Add(listLevels);
				tStart =tStart.AddDays(1);
				// Later buckets are normalized to midnight so each covers a full day; the loop
				// stops once the next midnight passes EndDateAsLong.
				tStart = new DateTime(tStart.Year, tStart.Month, tStart.Day,0,0,0);
				tEnd = new DateTime(tStart.Year, tStart.Month, tStart.Day, 23, 59, 59);
				
			}
			while (tStart.Ticks <= cfg.EndDateAsLong);

			return listResult;
		}	
	}
}
