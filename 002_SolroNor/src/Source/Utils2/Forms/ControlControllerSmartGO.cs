/*
 * A Windows Forms user control with eight address combo boxes that counts how many of them have a
 * real selection and exposes that count read-only. It also has a static check that a string parses
 * as a byte. The selection handler rebuilds the count from scratch on each change.
 */
using System;
using System.Windows.Forms;

namespace SolroNor.Source.Utils2.Forms
{
    public partial class ControlControllerSmartGO : UserControl
    {
        /// <summary>
        /// Holds the count from the last selection change and stays 0 until the handler first runs.
        /// </summary>
        private int _countTRK = 0;
        public int CountDispencer
        {
            get
            {
                return _countTRK;
            }
        }

        public ControlControllerSmartGO()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Провеяет входящий текст на соотвествие формату адреса для byte
        /// </summary>
        /// <param name="text">Адрес</param>
        /// <returns>true - соответствует</returns>
        public static bool IsDigitByteAddress(string text)
        {
            try
            {
                // Convert.ToByte throws on non-numeric text or on values outside 0..255, so "255"
                // gives true and "256" gives false.
                Convert.ToByte(text);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Событие проверки выбора колонок
        /// </summary>
        private void AddressesEventSelectedIndexChanged(object sender, EventArgs e)
        {
            // Reset before counting, so repeated events do not add up.
            _countTRK = 0;
            int[] addresses = new int[]
            {
                comboBoxAddress1.SelectedIndex,
                comboBoxAddress2.SelectedIndex,
                comboBoxAddress3.SelectedIndex,
                comboBoxAddress4.SelectedIndex,
                comboBoxAddress5.SelectedIndex,
                comboBoxAddress6.SelectedIndex,
                comboBoxAddress7.SelectedIndex,
                comboBoxAddress8.SelectedIndex,
            };
            // Index 0 (the first item) and -1 (no selection) are not counted, so indexes 2, 0, -1,
            // 5 and the rest -1 give a count of 2.
            for (int i = 0; i < addresses.Length; i++)
                if (addresses[i] != 0 && addresses[i] != -1)
                {
                    _countTRK++;
                }
        }
    }
}
