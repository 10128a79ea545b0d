using System;
using System.Windows.Forms;
using SolroNor.Data;

namespace SolroNor.Source.Config
{
    /// <summary>
    /// Параметры событий уровнемера Omnicomm (задержка после налива, пороги изменения объёма, уровня,
    /// плотности, температуры и уровня воды). Params задаёт вызывающий; по ОК значения записываются
    /// в тот же объект, в контроллер и базу их пишет запись конфигурации. Значения 16-битные.
    /// </summary>
    public partial class FormLevelMeterOmnicommParams : Form
    {
        public FendevikDbLevelMeterParams Params;
        private readonly DbLevelMeters _levelMeter;

        public FormLevelMeterOmnicommParams(DbLevelMeters levelMeter)
        {
            _levelMeter = levelMeter;
            InitializeComponent();
        }

        private void FormLevelMeterOmnicommParams_Load(object sender, EventArgs e)
        {
            Text += " " + (_levelMeter.IndexOnController + 1);
            numericDelayAfterFilling.Value = Params.DelayAfterFilling;
            numericVolumeDown.Value = Params.VolumeDown;
            numericLevelDown.Value = Params.LevelDown;
            numericDestinyChange.Value = Params.DestinyChange;
            numericTemperatureChange.Value = Params.TemperatureChange;
            numericWaterLevelChange.Value = Params.WaterLevelChange;
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            Params.DelayAfterFilling = (long)numericDelayAfterFilling.Value;
            Params.VolumeDown = (long)numericVolumeDown.Value;
            Params.LevelDown = (long)numericLevelDown.Value;
            Params.DestinyChange = (long)numericDestinyChange.Value;
            Params.TemperatureChange = (long)numericTemperatureChange.Value;
            Params.WaterLevelChange = (long)numericWaterLevelChange.Value;
            DialogResult = DialogResult.OK;
        }
    }
}
