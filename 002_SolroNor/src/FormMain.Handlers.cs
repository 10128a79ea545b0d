/*
 * Thin event handlers that route menu items, toolbar buttons and ribbon commands to other places:
 * existing FormMain methods, the ReportManager and ExportManager singletons, or modal
 * reference-book windows. Menu and toolbar twins call the same method, so the behaviour lives in
 * one place and changes go there. Windows that need a database get a FendevikDB created per call
 * and disposed after the modal window returns. Admin rights are passed as true when CurrentUser is
 * 2 or 3.
 */
using System;
using System.Windows.Forms;
using SolroNor.Config;
using SolroNor.Data;
using SolroNor.Source.Config;
using SolroNor.Source.Utils2.Communicator;

namespace SolroNor
{
    /// <summary>
    /// Команды меню, панели и ленты, для которых у окна уже есть метод, отчёт, экспорт или окно.
    /// </summary>
    public partial class FormMain : Form, IProgress
    {
        #region Контроллеры
        /// <summary>
        /// The menu item and the toolbar button both call AddController, so changes to adding a
        /// controller belong in that method, not in either handler.
        /// </summary>
        private void ToolStripMenuItemAddController_Click(object sender, EventArgs e)
        {
            AddController();
        }

        private void toolStripButtonAddController_Click(object sender, EventArgs e)
        {
            AddController();
        }

        /// <summary>
        /// Deleting has the same menu/toolbar pairing, through DeleteController.
        /// </summary>
        private void ToolStripMenuItemDeleteController_Click(object sender, EventArgs e)
        {
            DeleteController();
        }

        private void toolStripButtonDeleteController_Click(object sender, EventArgs e)
        {
            DeleteController();
        }

        /// <summary>
        /// "Parameters" and "Properties" both open ConfigController.
        /// </summary>
        private void tsmiParameters_Click(object sender, EventArgs e)
        {
            ConfigController();
        }

        private void tsbProperties_Click(object sender, EventArgs e)
        {
            ConfigController();
        }

        private void toolStripButtonFill_Click(object sender, EventArgs e)
        {
            TrkFill();
        }
        #endregion

        #region Справочники
        private void tsmiUsers_Click(object sender, EventArgs e)
        {
            ShowUsers();
        }

        private void tsbUsers_Click(object sender, EventArgs e)
        {
            ShowUsers();
        }

        private void orgsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The connection lives only for the ShowDialog call, which blocks until FormOrgs
            // closes, so the form never holds a disposed database while it is open.
            using (FendevikDB DB = new FendevikDB())
                new FormOrgs { _db = DB, CurrentUserAdmin = (CurrentUser == 2) || (CurrentUser == 3) }.ShowDialog(this);
        }

        private void carsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same pattern as organizations: a per-call FendevikDB and the admin flag taken from
            // CurrentUser.
            using (FendevikDB DB = new FendevikDB())
                new FormCars { _db = DB, CurrentUserAdmin = (CurrentUser == 2) || (CurrentUser == 3) }.ShowDialog(this);
        }

        private void tsbCars_Click(object sender, EventArgs e)
        {
            // The toolbar button reuses the menu handler, so the cars window is opened in only one
            // place.
            carsToolStripMenuItem_Click(sender, e);
        }

        private void tanksToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // FormTanks is given no database object, unlike the organizations and cars windows.
            new FormTanks { CurrentUserAdmin = (CurrentUser == 2) || (CurrentUser == 3) }.ShowDialog(this);
        }

        private void toolStripButtonTanks_Click(object sender, EventArgs e)
        {
            // The toolbar button builds its own FormTanks with the same admin flag; it does not
            // call the menu handler.
            new FormTanks { CurrentUserAdmin = (CurrentUser == 2) || (CurrentUser == 3) }.ShowDialog(this);
        }

        private void видыТопливаToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Routes to tsmiFuel_Click, which opens the fuel types window on its own connection.
            tsmiFuel_Click(sender, e);
        }

        private void tsmiLinkSettings_Click(object sender, EventArgs e)
        {
            // The link settings window receives neither a database nor an admin flag.
            new FormLinkParams().ShowDialog(this);
        }
        #endregion

        #region Отчёты
        private void tsmiRelaseController_Click(object sender, EventArgs e)
        {
            // Each report command only forwards to the ReportManager singleton; data selection and
            // display happen there.
            ReportManager.Instance.ShowReportFillings();
        }

        private void tsmiReleaseUsers_Click(object sender, EventArgs e)
        {
            ReportManager.Instance.ShowReportFillingsByUsers();
        }

        private void tsmiReleaseMass_Click(object sender, EventArgs e)
        {
            ReportManager.Instance.ShowReportFillingsMass();
        }

        private void tsmiReleaseControllerSum_Click(object sender, EventArgs e)
        {
            ReportManager.Instance.ShowReportReportFillingsSum();
        }

        private void tsmiReleaseUsersSum_Click(object sender, EventArgs e)
        {
            ReportManager.Instance.ShowReportFillingsByUserSum();
        }

        private void tstsmiReleaseCarsSum_Click(object sender, EventArgs e)
        {
            ReportManager.Instance.ShowReportFillingsByCarsSum();
        }

        private void суммарныйОтпускГСМПоОрганизациямToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ReportManager.Instance.ShowReportFillingsByOrgSum();
        }

        private void tsTransactions_Click(object sender, EventArgs e)
        {
            ReportManager.Instance.ShowReportTransactions();
        }

        private void tsPrices_Click(object sender, EventArgs e)
        {
            ReportManager.Instance.ShowReportPrices();
        }

        /// <summary>
        /// "Отпуск и уровнемеры": тот же отчёт, что у кнопки ленты ribbonButton57.
        /// </summary>
        private void tsmiReleaseLevelMeters_Click(object sender, EventArgs e)
        {
            // Passes sender and arguments through unchanged.
            ReportLevelMeters(sender, e);
        }
        #endregion

        #region Экспорт XML
        private void exportByUserToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Export commands forward to the ExportManager singleton in the same way as the
            // reports.
            ExportManager.Instance.ExportByUserToXML();
        }

        private void exportByCarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ExportManager.Instance.ExportByCarToXML();
        }

        private void exportByOrgToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ExportManager.Instance.ExportByOrganizationToXML();
        }

        private void tsmiAccountTransaction_Click(object sender, EventArgs e)
        {
            ExportManager.Instance.ExportByAccountTransactionToXml();
        }

        private void tsmiSumByOrg_Click(object sender, EventArgs e)
        {
            ExportManager.Instance.ExportByOrgSumXml();
        }
        #endregion
    }
}
