using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SolroNor.Data;

namespace SolroNor.Source.Config.FillingComputer
{
    /// <summary>
    /// Окно отпуска топлива с компьютера: по строке на ТРК контроллера, доза, пуск и стоп.
    /// Обмен с контроллерами ведут соединения (ConnectionCOMPort / ConnectionTcpIP), по одному на линию связи,
    /// пока окно не закрыто (_isExitForm).
    /// </summary>
    public class FillingsComputer : Form
    {
        /// <summary>
        /// Флаг закрытия окна: фоновые соединения завершают обмен.
        /// </summary>
        public static bool _isExitForm;

        private readonly List<IConnection> _connections = new List<IConnection>();
        private readonly List<ControlFillingControllerOne> _rows = new List<ControlFillingControllerOne>();
        private FlowLayoutPanel _panel;
        private Timer _timer;

        public FillingsComputer()
        {
            Text = "Отпуск топлива";
            ClientSize = new Size(760, 420);
            StartPosition = FormStartPosition.CenterParent;
            // Rows stack top to bottom in one column and scroll when they exceed the window.
            _panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
            Controls.Add(_panel);
            _timer = new Timer { Interval = 500 };
            _timer.Tick += TimerEventTick;
            Load += FillingsComputerEventLoad;
            FormClosing += FillingsComputerEventFormClosing;
        }

        /// <summary>
        /// Контроллеры окна: на каждую линию связи одно соединение, на каждый контроллер строка.
        /// </summary>
        public void SetListControllers(List<DbController> controllers)
        {
            using (FendevikDB db = new FendevikDB())
            {
                foreach (DbController controller in controllers)
                {
                    // First throws if the controller's link config is missing.
                    FendevikDbLinkType link = db.LinkConfigs.Where(l => l.Id == controller.LinkTypeId).First();
                    // One connection per link config: controllers sharing a link id share the same
                    // connection.
                    IConnection connection = _connections.FirstOrDefault(c => c.Link.Id == link.Id);
                    if (connection == null)
                    {
                        connection = (ControllerLinkType)link.LinkType == ControllerLinkType.ComPort
                            ? (IConnection)new ConnectionCOMPort(link) : new ConnectionTcpIP(link);
                        _connections.Add(connection);
                    }

                    DbTRK_mechanical mech = db.TRK_mechanical.Where(m => m.IdController == controller.Id).FirstOrDefault();
                    // Without a mechanical record the fuel id is 0, the doze limits are 0 and the
                    // fuel is a blank DbFuelsType.
                    long idFuel = mech != null ? mech.FuelType : 0;
                    DbFuelsType fuel = db.FuelsType.Where(f => f.Id == idFuel).FirstOrDefault() ?? new DbFuelsType();
                    FendevikDbSmartTRK smart = db.SmartTRK.Where(s => s.IdController == controller.Id).FirstOrDefault();
                    // _rows.Count is the index this row will get once added below.
                    var item = new ControllerFillingComputer_v1(_rows.Count, controller, fuel,
                        mech != null ? (int)mech.DozeMax : 0, mech != null ? (int)mech.DozeMin : 0, smart != null ? (int)smart.Type : 0);

                    // The version check decides which protocol the connection uses for this
                    // controller.
                    if (SolroNor.Source.Utils2.Function.Controller.IsBS_ver1(controller))
                        connection.AddController_v1(item);
                    else
                        connection.AddController_v3(item);

                    var row = new ControlFillingControllerOne();
                    row.Controller = item;
                    row.EventStartStopFilling += EventStartStopFilling;
                    row.MouseClick += (s, e) => SetDoze(item);
                    _rows.Add(row);
                    _panel.Controls.Add(row);
                }
            }
        }

        /// <summary>
        /// Щелчок по строке свободной ТРК: запрашивается доза (в пределах DozeMin..DozeMax, если заданы).
        /// BS3 начинает отпуск с этой дозой, BS1 получает дозу и ждет кнопку "Пуск".
        /// </summary>
        private void SetDoze(ControllerFillingComputer_v1 controller)
        {
            // Does nothing unless IsStart is set.
            if (!controller.IsStart)
                return;
            int doze = AskDoze(controller);
            // AskDoze returns -1 on cancel or out-of-range input, so the current doze is left
            // unchanged.
            if (doze <= 0)
                return;
            controller.DozeSet = doze;
            controller.RealDozeSet = true;
            // Only BS1 enables the start button; BS3 needs no separate start.
            controller.EnabledFillingStart = SolroNor.Source.Utils2.Function.Controller.IsBS_ver1(controller.Controller);
        }

        /// <summary>
        /// Пуск (BS1, после дозы) или стоп. Сами команды шлет соединение на следующем проходе.
        /// </summary>
        private void EventStartStopFilling(ControllerFillingComputer_v1 controller)
        {
            if (controller.IsStart)
            {
                controller.RealDozeStart = true;
                controller.EnabledFillingStart = false;
                controller.EnabledFillingStop = true;
                controller.EnabledDozeSet = false;
            }
            else
            {
                // Only flags the stop; the connection sends it on its next pass.
                controller.RealDozeStop = true;
            }
        }

        private int AskDoze(ControllerFillingComputer_v1 controller)
        {
            using (Form form = new Form())
            {
                // Example: DozeMin 0 and DozeMax 0 give a 1..9999 range; DozeMin 5 and DozeMax 50
                // give 5..50.
                NumericUpDown number = new NumericUpDown { Minimum = Math.Max(1, controller.DozeMin), Maximum = controller.DozeMax > 0 ? controller.DozeMax : 9999, Left = 10, Top = 10, Width = 120 };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 140, Top = 8 };
                form.Text = "Доза, л";
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.ClientSize = new Size(230, 45);
                form.Controls.Add(number);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                if (form.ShowDialog(this) != DialogResult.OK)
                    return -1;
                // The range check applies only when DozeMax is set; with DozeMax 0 any value
                // 1..9999 is accepted.
                if (controller.DozeMax > 0 && (number.Value < controller.DozeMin || number.Value > controller.DozeMax))
                {
                    MessageBox.Show(FormMain._loc2.GetString("DozeError"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return -1;
                }
                return (int)number.Value;
            }
        }

        private void FillingsComputerEventLoad(object sender, EventArgs e)
        {
            // The flag is static, so a previously closed window leaves it true; it must be cleared
            // before the connections start.
            _isExitForm = false;
            foreach (IConnection connection in _connections)
                connection.Run();
            _timer.Start();
        }

        /// <summary>
        /// Строки перерисовываются из состояния, которое ведут соединения.
        /// </summary>
        private void TimerEventTick(object sender, EventArgs e)
        {
            // Assigning the same object back is what refreshes the row from the connection state.
            foreach (ControlFillingControllerOne row in _rows)
                row.Controller = row.Controller;
        }

        private void FillingsComputerEventFormClosing(object sender, FormClosingEventArgs e)
        {
            // The timer stops before the flag is raised, so no row refresh runs while the
            // connections wind down.
            _timer.Stop();
            _isExitForm = true;
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is not in a components container, so it has to be disposed here.
            if (disposing)
                _timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
