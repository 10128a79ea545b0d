/*
 * Saves and restores a form's window state and normal bounds as a comma-separated string of the
 * form State,X,Y,Width,Height. SaveWindowSettings builds that string, stores it in the application
 * settings under the given name and saves the settings. RestoreWindowSettings parses such a string
 * and applies it to the form.
 */
using System.Drawing;
using System.Windows.Forms;
using SolroNor.Data;
using SolroNor.Source;
using SolroNor.Utils;
using BLToolkit.Data.Linq;

namespace SolroNor
{
    static class ExtensionMethods
    {

        public static void RestoreWindowSettings(this Form form, string initLocation)
        {
            // Without a stored string the form moves to (0, 0) and keeps its current size.
            Point formLocation = new Point(0, 0);
            Size formSize = form.Size;

            if (!ValidateUtils.IsNullOrWhiteSpace(initLocation))
            {
                string[] values = initLocation.Split(',');

                // A maximized entry skips the coordinates, so the location below still becomes (0,
                // 0) and the size stays unchanged.
                if (values[0] == FormWindowState.Maximized.ToString())
                    form.WindowState = FormWindowState.Maximized;
                else
                {
                    // Shorter strings keep the defaults. For "Normal,100,50,800,600" the location
                    // is (100, 50) and the size is 800 by 600. A non-numeric field makes int.Parse
                    // throw.
                    if (values.Length >= 3)
                        formLocation = new Point(int.Parse(values[1]), int.Parse(values[2]));
                    if (values.Length >= 5)
                        formSize = new Size(int.Parse(values[3]), int.Parse(values[4]));
                }
            }

            form.Size = formSize;
            form.Location = formLocation;
        }

        public static void SaveWindowSettings(this Form form, string settingsNameForLocation)
        {

            Point formLocation = form.Location;
            Size formSize = form.Size;

            // When the form is minimized or maximized, RestoreBounds supplies its normal-state
            // bounds, so a later restore gets a usable position and size.
            if (form.WindowState != FormWindowState.Normal)
            {
                formLocation = form.RestoreBounds.Location;
                formSize = form.RestoreBounds.Size;
            }

            string value = form.WindowState.ToString() + "," +
                    formLocation.X.ToString() + "," +
                    formLocation.Y.ToString() + "," +
                    formSize.Width.ToString() + "," +
                    formSize.Height.ToString();

            SolroNor.Properties.Settings.Default[settingsNameForLocation] = value;
            SolroNor.Properties.Settings.Default.Save();
        }
    }
}
