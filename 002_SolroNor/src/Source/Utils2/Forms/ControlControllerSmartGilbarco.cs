/*
 * Settings panel whose handlers show or hide its own inputs as the user edits them. The parties
 * drop-down toggles the second parties counter, and the fuel-count spinner reveals that many
 * fuel-type label and combo pairs. Only Visible changes, so hidden combos keep their selections.
 */
using System;
using System.Windows.Forms;

namespace SolroNor.Source.Utils2.Forms
{
    public partial class ControlControllerSmartGilbarco : UserControl
    {
        public ControlControllerSmartGilbarco()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The designer wires this handler, so removing it also means removing that subscription in
        /// InitializeComponent.
        /// </summary>
        private void cbSubTypeTRK_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void comboBoxPartiesEventSelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 hides the second counter and its label; any other index shows them.
            if (comboBoxParties.SelectedIndex == 0)
            {
                label6.Visible = false;
                numericUpDownParties2.Visible = false;
                return;
            }
            label6.Visible = true;
            numericUpDownParties2.Visible = true;
        }

        /// <summary>
        /// Hiding all six pairs before re-showing pairs 1..N makes a lower count hide the pairs
        /// above it; e.g. Value 3 leaves pairs 4–6 hidden.
        /// </summary>
        private void numericUpDownCountTypeFuelsEventValueChanged(object sender, EventArgs e)
        {
            SetVisible(labelTypeFuel1, cbFuelType1, false);
            SetVisible(labelTypeFuel2, cbFuelType2, false);
            SetVisible(labelTypeFuel3, cbFuelType3, false);
            SetVisible(labelTypeFuel4, cbFuelType4, false);
            SetVisible(labelTypeFuel5, cbFuelType5, false);
            SetVisible(labelTypeFuel6, cbFuelType6, false);

            // With the designer's Minimum of 1, pair 1 is shown after every change.
            if (numericUpDownCountTypeFuels.Value >= 1)
                SetVisible(labelTypeFuel1, cbFuelType1, true);
            if (numericUpDownCountTypeFuels.Value >= 2)
                SetVisible(labelTypeFuel2, cbFuelType2, true);
            if (numericUpDownCountTypeFuels.Value >= 3)
                SetVisible(labelTypeFuel3, cbFuelType3, true);
            if (numericUpDownCountTypeFuels.Value >= 4)
                SetVisible(labelTypeFuel4, cbFuelType4, true);
            if (numericUpDownCountTypeFuels.Value >= 5)
                SetVisible(labelTypeFuel5, cbFuelType5, true);
            if (numericUpDownCountTypeFuels.Value >= 6)
                SetVisible(labelTypeFuel6, cbFuelType6, true);
        }

        /// <summary>
        /// Label and combo always change together.
        /// </summary>
        private void SetVisible(Label label, ComboBox combo, bool visible)
        {
            label.Visible = visible;
            combo.Visible = visible;
        }
    }
}
