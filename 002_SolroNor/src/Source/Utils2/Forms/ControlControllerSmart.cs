/*
 * Shows one to four fuel rows and keeps their visibility in step with two inputs. Each row has a
 * label, a fuel-type list and two address spinners that range from 0 to 255. The fuel count
 * spinner, limited to 1–4, decides how many rows are shown. The parties list decides whether the
 * second address column (addresses 5–8, headed by label6) is shown. Each handler reads the other
 * input's current value when it runs, so either input can be changed first.
 */
using System;
using System.Windows.Forms;

namespace SolroNor.Source.Utils2.Forms
{
    public partial class ControlControllerSmart : UserControl
    {
        public ControlControllerSmart()
        {
            InitializeComponent();
        }

        private void cbSubTypeTRK_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Re-applies address visibility for the rows the fuel count allows. It leaves the row
        /// labels and fuel-type lists alone. Index 0 keeps only the first address column.
        /// </summary>
        private void comboBoxPartiesEventSelectedIndexChanged(Object sender, EventArgs e)
        {
            if (comboBoxParties.SelectedIndex == 0)
            {
                label6.Visible = false;
                numericUpDownAddress5.Visible = false;
                numericUpDownAddress6.Visible = false;
                numericUpDownAddress7.Visible = false;
                numericUpDownAddress8.Visible = false;

                // The count spinner is limited to 1–4, so the row-one test holds for any value it
                // can take.
                if (numericUpDownCountTypeFuels.Value >= 1)
                    numericUpDownAddress1.Visible = true;
                else
                    numericUpDownAddress1.Visible = false;

                if (numericUpDownCountTypeFuels.Value >= 2)
                    numericUpDownAddress2.Visible = true;
                else
                    numericUpDownAddress2.Visible = false;

                if (numericUpDownCountTypeFuels.Value >= 3)
                    numericUpDownAddress3.Visible = true;
                else
                    numericUpDownAddress3.Visible = false;

                if (numericUpDownCountTypeFuels.Value >= 4)
                    numericUpDownAddress4.Visible = true;
                else
                    numericUpDownAddress4.Visible = false;
            }
            else
            {
                // Every index other than 0 comes here, including -1 when nothing is selected,
                // whereas SetVisible shows the second column only for index 1.
                label6.Visible = true;
                if (numericUpDownCountTypeFuels.Value >= 1)
                { 
                    numericUpDownAddress1.Visible = true; 
                    numericUpDownAddress5.Visible = true; 
                }
                else 
                { 
                    numericUpDownAddress1.Visible = false; 
                    numericUpDownAddress5.Visible = false; 
                }

                if (numericUpDownCountTypeFuels.Value >= 2)
                {
                    numericUpDownAddress2.Visible = true;
                    numericUpDownAddress6.Visible = true;
                }
                else
                {
                    numericUpDownAddress2.Visible = false;
                    numericUpDownAddress6.Visible = false;
                }

                if (numericUpDownCountTypeFuels.Value >= 3)
                {
                    numericUpDownAddress3.Visible = true;
                    numericUpDownAddress7.Visible = true;
                }
                else
                {
                    numericUpDownAddress3.Visible = false;
                    numericUpDownAddress7.Visible = false;
                }

                if (numericUpDownCountTypeFuels.Value >= 4)
                {
                    numericUpDownAddress4.Visible = true;
                    numericUpDownAddress8.Visible = true;
                }
                else
                {
                    numericUpDownAddress4.Visible = false;
                    numericUpDownAddress8.Visible = false;
                }
            }
        }

        /// <summary>
        /// The initial value of 1 is set before this handler is attached, so it does not run during
        /// construction and the starting visibility comes from the layout resources.
        /// </summary>
        private void numericUpDownCountTypeFuelsEventValueChanged(Object sender, EventArgs e)
        {
            // All four rows are hidden first, so lowering the count, for example from 4 to 2,
            // leaves rows 3 and 4 hidden.
            SetVisible(labelTypeFuel1, cbFuelType1, numericUpDownAddress1, numericUpDownAddress5, false);
            SetVisible(labelTypeFuel2, cbFuelType2, numericUpDownAddress2, numericUpDownAddress6, false);
            SetVisible(labelTypeFuel3, cbFuelType3, numericUpDownAddress3, numericUpDownAddress7, false);
            SetVisible(labelTypeFuel4, cbFuelType4, numericUpDownAddress4, numericUpDownAddress8, false);

            // Then rows 1 to N are shown. For N = 3 with parties index 1, addresses 1–3 and 5–7
            // appear, and 4 and 8 stay hidden.
            if (numericUpDownCountTypeFuels.Value >= 1)
                SetVisible(labelTypeFuel1, cbFuelType1, numericUpDownAddress1, numericUpDownAddress5, true);

            if (numericUpDownCountTypeFuels.Value >= 2)
                SetVisible(labelTypeFuel2, cbFuelType2, numericUpDownAddress2, numericUpDownAddress6, true);

            if (numericUpDownCountTypeFuels.Value >= 3)
                SetVisible(labelTypeFuel3, cbFuelType3, numericUpDownAddress3, numericUpDownAddress7, true);

            if (numericUpDownCountTypeFuels.Value >= 4)
                SetVisible(labelTypeFuel4, cbFuelType4, numericUpDownAddress4, numericUpDownAddress8, true);
        }

        /// <summary>
        /// addressSide2 is shown only when the row is visible and the second side (index 1) is chosen;
        /// hiding a row always hides both addresses.
        /// </summary>
        private void SetVisible(System.Windows.Forms.Label label, System.Windows.Forms.ComboBox combo, System.Windows.Forms.NumericUpDown addressSide1, System.Windows.Forms.NumericUpDown addressSide2, bool visible)
        {
            // The label, fuel-type list and first address follow the flag directly, with no
            // dependence on the parties list.
            label.Visible = visible;
            combo.Visible = visible;
            addressSide1.Visible = visible;
            if (comboBoxParties.SelectedIndex == 1 && visible == true)
                addressSide2.Visible = true;
            else
                addressSide2.Visible = false;
        }
    }
}
