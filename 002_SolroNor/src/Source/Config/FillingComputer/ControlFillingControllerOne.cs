/*
 * Shows one filling controller as a single row of read-only text boxes, a status label and a
 * start/stop button. Assigning Controller copies all of its values into those widgets at once, the
 * button raises EventStartStopFilling with the assigned controller, and clicks on any child are
 * re-raised as this control's own MouseClick.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using SolroNor;

namespace SolroNor.Source.Config.FillingComputer
{
    /// <summary>
    /// Элемент управления, для отображения информации о контроллере ТРК.
    /// </summary>
    public partial class ControlFillingControllerOne : UserControl
    {
        private ControllerFillingComputer_v1 _controller;

        /// <summary>
        /// General Constructor
        /// </summary>
        public ControlFillingControllerOne()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Событие - Запрос на Начало/Окончания отпуска.
        /// </summary>
        public event StartStopFilling EventStartStopFilling;

        /// <summary>
        /// Контроллер
        /// </summary>
        public ControllerFillingComputer_v1 Controller
        {
            get { return _controller; }
            set
            {
                _controller = value;

                textBoxController.Text = _controller.Controller.Description;
                textBoxFuelType.Text = _controller.FuelType.ShortName;

                // The caption and visibility both follow IsStart: when it is true the button reads
                // "Start" and shows only if EnabledFillingStart allows it, otherwise "Stop" and
                // EnabledFillingStop.
                btnStartStop.Text = _controller.IsStart ? FormMain._loc.GetString("Start") : FormMain._loc.GetString("Stop");
                btnStartStop.Visible = _controller.IsStart ? _controller.EnabledFillingStart : _controller.EnabledFillingStop;

                // A value of -1 marks an unset dose and gets a placeholder; any other value is
                // shown with two decimals, so 12.5 becomes "12.50".
                textBoxDozeSet.Text = _controller.DozeSet == -1 ? FormMain._loc.GetString("Not_set") : String.Format("{0:0.00}", _controller.DozeSet);
                textBoxDozeFilling.Text = _controller.DozeFilling == -1 ? "-" : String.Format("{0:0.00}", _controller.DozeFilling);
                label1.Text = _controller.StatusText;
            }
        }


        /// <summary>
        /// Запрос на изменения Начало/Конец Отпуска.
        /// </summary>
        public delegate void StartStopFilling(ControllerFillingComputer_v1 Controller);

        /// <summary>
        /// Запрос на изменения Начало/Конец Отпуска.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStartStopEventClick(object sender, EventArgs e)
        {
            if (EventStartStopFilling!=null)
            {
                // The handler receives the controller stored by the last Controller assignment.
                EventStartStopFilling(_controller);
            }
        }

        private void EventMouseClick(object sender, MouseEventArgs e)
        {
            // Re-raising lets a parent react to a click anywhere in the row, not only on the
            // control's own background.
            OnMouseClick(e);
        }
    }
}
