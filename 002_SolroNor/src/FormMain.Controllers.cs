/*
 * Handles the "Groups" menu command. It opens the controller groups dialog modally and rebuilds
 * the controller list only when the dialog returns OK.
 */
using System;
using System.Windows.Forms;
using SolroNor.Source.Config;
using SolroNor.Source.Utils2.Communicator;

namespace SolroNor
{
    public partial class FormMain : Form, IProgress
    {
        #region Контроллеры
        /// <summary>
        /// Группы контроллеров; после правки список контроллеров перестраивается
        /// </summary>
        private void GroupsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (FormGroups form = new FormGroups())
            {
                // Cancel or closing the window leaves the list untouched.
                if (form.ShowDialog(this) == DialogResult.OK)
                    UpdateListBox();
            }
        }
        #endregion
    }
}
