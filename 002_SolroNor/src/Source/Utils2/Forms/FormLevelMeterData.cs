using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SolroNor.Data;
using SolroNor.Source.Utils2.Protocol;
using SolroNor.Source.Utils2.Structs;
using SolroNor.Utils.Protocol;
using NLog;
using FendevikProtocol_v2 = SolroNor.Source.Utils2.Protocol.FendevikProtocol_v2;

namespace SolroNor.Source.Utils2.Forms
{
    /// <summary>
    /// Показания уровнемеров контроллера второго поколения (команда 17.1), для поступления топлива:
    /// по ОК listLevelMeters (4 элемента, по номеру уровнемера на контроллере) держит прочитанное
    /// в виде LevelMeterData протокола v1.
    /// </summary>
    public class FormLevelMeterData : Form
    {
        public enum StatusLevelMeter { One }

        private static Logger _logger = LogManager.GetCurrentClassLogger();
        public DbController Controller;
        public StatusLevelMeter StatusLevelMeters;
        public int IndexLevelMeter;
        public List<LevelMeterData> listLevelMeters = new List<LevelMeterData>();
        private Label labelData;
        private Button OKBtn;
        private Button CancelBtn;

        public FormLevelMeterData()
        {
            labelData = new Label { Location = new Point(12, 12), Size = new Size(360, 150), Text = "Чтение..." };
            OKBtn = new Button { Location = new Point(200, 170), Size = new Size(80, 26), Text = "ОК", DialogResult = DialogResult.OK, Enabled = false };
            CancelBtn = new Button { Location = new Point(290, 170), Size = new Size(80, 26), Text = "Отмена", DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { labelData, OKBtn, CancelBtn });
            ClientSize = new Size(384, 208);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Показания уровнемера";
            AcceptButton = OKBtn;
            CancelButton = CancelBtn;
            Shown += FormLevelMeterData_Shown;
        }

        /// <summary>
        /// The read runs on the UI thread once the form is visible. OK stays disabled unless every
        /// step succeeds, so a caller that gets DialogResult.OK always has listLevelMeters filled
        /// from this read.
        /// </summary>
        private void FormLevelMeterData_Shown(object sender, EventArgs e)
        {
            FendevikProtocol_v2 protocol = null;
            try
            {
                Cursor = Cursors.WaitCursor;
                protocol = ConnectionReserve_v2.GetProtocol(Controller, new CancellationTokenSource());
                protocol.Open((byte)Controller.Address);
                protocol.LogonEthernet(Controller.LoginController, Controller.PasswordController);
                protocol.Logon(0);
                // Only the selected meter is requested. For example, IndexLevelMeter = 2 gives
                // {false, false, true, false}, and a value outside 0..3 gives all false.
                var flags = Enumerable.Range(0, 4).Select(i => i == IndexLevelMeter).ToArray();
                List<LevelMeterData_v2_1> list;
                if (!protocol.GetLevelMeterData(flags, out list))
                    throw new Exception(FormMain._loc2.GetString("ReadDataError"));
                // Logout is sent only after a successful read. On any exception the finally block
                // just closes the channel.
                protocol.Logout();
                listLevelMeters = list.Select(ToLevelMeterData).ToList();
                // If the returned list is shorter than IndexLevelMeter + 1, the index throws and
                // the catch shows that message instead of readings.
                var d = listLevelMeters[IndexLevelMeter];
                labelData.Text = string.Format("Уровень, см: {0:0.0}\r\nОбъём, л: {1:0.0}\r\nПлотность: {2:0.0}\r\nТемпература: {3:0.0}",
                    d.GetLevelCm(), d.GetAllVolumeLitre(), d.GetDensityKgM(), d.temperature.data);
                OKBtn.Enabled = true;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, ex.Message);
                labelData.Text = ex.Message;
            }
            finally
            {
                // protocol is still null when GetProtocol throws, and then there is nothing to
                // close.
                if (protocol != null) protocol.Close();
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Значение без отметки в маске ответа (null) считается недостоверным.
        /// </summary>
        private static LevelMeterData ToLevelMeterData(LevelMeterData_v2_1 v)
        {
            var d = new LevelMeterData();
            // A null entry, for a meter that was not requested, becomes a fresh LevelMeterData
            // with nothing set here.
            if (v == null) return d;
            d.level.valid = v.Level.HasValue; d.level.data = (float)(v.Level ?? 0);
            d.temperature.valid = v.Temperature.HasValue; d.temperature.data = (float)(v.Temperature ?? 0);
            d.fill.valid = v.Fill.HasValue; d.fill.data = (float)(v.Fill ?? 0);
            d.all_volume.valid = v.AllVolume.HasValue; d.all_volume.data = (float)(v.AllVolume ?? 0);
            d.mass.valid = v.Mass.HasValue; d.mass.data = (float)(v.Mass ?? 0);
            d.density.valid = v.Density.HasValue; d.density.data = (float)(v.Density ?? 0);
            d.fuel_volume.valid = v.FuelVolume.HasValue; d.fuel_volume.data = (float)(v.FuelVolume ?? 0);
            d.water_level.valid = v.WaterLevel.HasValue; d.water_level.data = (float)(v.WaterLevel ?? 0);
            // CriticalLevel is not nullable in the v2 answer, so it is always marked valid.
            d.critical_level.valid = true; d.critical_level.data = v.CriticalLevel;
            return d;
        }
    }
}
