/*
 * Plots a controller's connections for the given period as signal level over time. Connections
 * with ErrorConnect of 0 go to the CSQ line series, and all others go to the Error point series,
 * each still placed at its CSQ value. The chart fills the control, and the data is read once, in
 * the constructor.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using NLog;
using SolroNor.Source.Data;

namespace SolroNor.Source.Config.Journals.JournalConnect {
    /// <summary>
    /// График уровня сигнала (CSQ) подключений контроллера за период; неудачные подключения отмечены отдельной серией.
    /// </summary>
    public class ChartStatusConnect : UserControl {
        private static Logger _logger = LogManager.GetCurrentClassLogger();

        public ChartStatusConnect(long dateStart, long dateEnd, long idController, int width, int height) {
            Width = width;
            Height = height;
            var chart = new Chart { Dock = DockStyle.Fill };
            chart.ChartAreas.Add(new ChartArea("Connects"));
            // Both series use DateTime X values, so the axis labels show day, month and time.
            chart.ChartAreas[0].AxisX.LabelStyle.Format = "dd.MM HH:mm";
            var csq = new Series("CSQ") { ChartType = SeriesChartType.Line, XValueType = ChartValueType.DateTime };
            var errors = new Series("Error") { ChartType = SeriesChartType.Point, XValueType = ChartValueType.DateTime };
            chart.Series.Add(csq);
            chart.Series.Add(errors);
            chart.Legends.Add(new Legend());
            Controls.Add(chart);
            try {
                foreach (var connect in FendevikDAJournalConnect.GetJournalConnects(dateStart, dateEnd, idController)) {
                    if (connect.ErrorConnect == 0)
                        csq.Points.AddXY(connect.DateTimeConnect, connect.CSQ);
                    else
                        errors.Points.AddXY(connect.DateTimeConnect, connect.CSQ);
                }
            } catch (Exception ex) {
                // A failed read is only logged; points added before the failure stay on the chart.
                _logger.Error(ex, "График подключений контроллера id={0}", idController);
            }
        }
    }
}
