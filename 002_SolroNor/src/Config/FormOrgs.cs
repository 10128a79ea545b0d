/*
 * A window that lists organizations in a read-only grid and lets the user add, edit or delete them
 * through FormOrgConfig and confirmation dialogs. Each change writes to _db, records an action-log
 * entry, and then calls UpdateDataGridView, which reloads the list, narrows it to the current
 * organization when DataManager.Instance.UseOrg is set, and hands it to SetSortDataGridView for
 * ordering and binding. The sort column index is shared between the header-click handler and
 * SetSortDataGridView. _db must be assigned before the form is shown, since every load and change
 * goes through it.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BLToolkit.Data.Linq;
using SolroNor.Data;
using SolroNor.Utils;
using SolroNor.Properties;
using SolroNor.Source.Config;
using NLog;

namespace SolroNor.Config
{
	public partial class FormOrgs : Form
	{
		#region Public Fields

		public FendevikDB _db;
		public bool CurrentUserAdmin;

		#endregion

		#region Fields

		private static Logger _logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Index of the grid column the list is sorted by; 0 sorts by Id.
		/// </summary>
		private int _columnClickSort = 0;

		private IQueryable<FendevikDbOrganizations> _listOrg;
		/// <summary>
		/// _loc supplies dialog and confirmation texts, _loc2 supplies error texts.
		/// </summary>
		public static System.Resources.ResourceManager _loc = new System.Resources.ResourceManager("SolroNor.Dialogs", typeof(FormOrgs).Assembly);
		public static System.Resources.ResourceManager _loc2 = new System.Resources.ResourceManager("SolroNor.Errors", typeof(FormOrgs).Assembly);

		#endregion

		#region Construct & Destruct

		public FormOrgs()
		{
			InitializeComponent();

			// Simulates a left click on the header of column 0 so that header starts highlighted;
			// _listOrg is still null here, so no data is loaded yet.
			DataGridViewCellMouseEventArgs dataGridViewCellMouseEventArgs =
				new DataGridViewCellMouseEventArgs(_columnClickSort, 0, 0, 0,
					new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 1));
			dataGridViewOrgs_ColumnHeaderMouseClick(null, dataGridViewCellMouseEventArgs);
		}


		#endregion

		#region Events

		private void FormCars_Load(object sender, EventArgs e)
		{
			// Holding Shift while the form opens skips the saved position and places the window at
			// the top-left corner.
			if ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Shift) == 0)
			{
				string savedPosition = Settings.Default.FormOrgsLocation;
				this.RestoreWindowSettings(savedPosition);
			}
			else
			{
				var orgMain = new System.Drawing.Point(0,0);
				this.Location = orgMain;
			}

			// When working under a single organization, adding and deleting are disabled.
			if (DataManager.Instance.UseOrg)
			{
				btnAdd.Enabled = btnDelete.Enabled = false;
			}
		}

		private void Form_FormClosing(object sender, FormClosingEventArgs e)
		{
            // Holding Shift while closing leaves the saved position unchanged.
            if ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Shift) == 0)
            {
                this.SaveWindowSettings("FormOrgsLocation");
            }
        }

		private void btnAdd_Click(object sender, EventArgs e)
		{
			AddOrg();
		}

		#endregion

		private void AddOrg()
		{
			FormOrgConfig Dialog = new FormOrgConfig();
			Dialog.DB = _db;

			FendevikDbOrganizations org = new FendevikDbOrganizations();
			Dialog.Organization = org;

			// Cancelling the dialog returns without touching the database or refreshing the grid.
			if (Dialog.ShowDialog(this) != DialogResult.OK) return;

			try
			{
				Cursor = Cursors.WaitCursor;

				// Limits are applied from the dialog before the record is stamped and inserted.
				Dialog.UpdateLimits();

				org = Dialog.Organization;
				// Both timestamps are stored as DateTime ticks.
				org.DateAdd = DateTime.Now.Ticks;
				org.DateChangeConfig = DateTime.Now.Ticks;
				_db.Insert(org);
				FendevikDbLogActionUser.Insert(FormMain._locAction.GetString("OrganizationInsert") + org.Name);
			}
			catch (Exception ex)
			{
				// On any failure the transaction is rolled back and the error shown; the grid is
				// still refreshed below.
				_db.RollbackTransaction();
				string notifText = _loc2.GetString("OrgAddError") + "\r\n" + ex.Message;
				AppNotificationManager.Instance.ShowError(notifText, ex, this);
			}
			finally
			{
				Cursor = Cursors.Default;
			}

			UpdateDataGridView();
		}

		private void Form_Shown(object sender, EventArgs e)
		{
			UpdateDataGridView();
		}

		private void UpdateDataGridView()
		{
			try
			{
				Cursor = Cursors.WaitCursor;

				_listOrg = DataManager.Instance.GetOrganizationsListOnly().AsQueryable();

				if (DataManager.Instance.UseOrg)
				{
					// Keeps only the row whose Id matches the current organization.
					_listOrg = _listOrg.Where(c => c.Id == DataManager.Instance.CurrentOrg.Id);
				}

				SetSortDataGridView();
			}
			catch (Exception ex)
			{
				string notifText = _loc2.GetString("OrgListLoadError") + "\r\n" + ex.Message;
				AppNotificationManager.Instance.ShowError(notifText, ex, this);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		private void btnConfig_Click(object sender, EventArgs e)
		{
			ConfigOrg();
		}

		private void dataGridViewCars_DoubleClick(object sender, EventArgs e)
		{
			ConfigOrg();
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			DeleteOrg();
		}
		private void DeleteOrg()
		{

			// The grid allows only one selected row, so the loop below handles at most one
			// organization.
			if (this.dataGridViewOrgs.SelectedRows.Count == 0) return;
			using (new CenterWinDialog(this))
			{
				if (MessageBox.Show(_loc.GetString("DoDeleteOrg"), _loc.GetString("CAPTION_Confirmation"),
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
					return;
			}

			bool delusers = false;
			using (new CenterWinDialog(this))
			{
				// Answering Yes detaches users and cars from the organization; answering No
				// deletes them, which needs a further confirmation.
				if (MessageBox.Show(_loc.GetString("DeleteOrgDeleteOrDetachUsers1") + "\r\n\r\n" +
					_loc.GetString("DeleteOrgDeleteOrDetachUsers2")
					, _loc.GetString("CAPTION_Confirmation"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
					DialogResult.No)
				{
					delusers = true;
				}
			}

			if (delusers)
			{
				using (new CenterWinDialog(this))
				{
					if (MessageBox.Show(_loc.GetString("DoDeleteAllUsersVehicles"), _loc.GetString("CAPTION_Confirmation"),
						MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
						return;
				}
			}


			try
			{
				Cursor = Cursors.WaitCursor;

				foreach (DataGridViewRow row in this.dataGridViewOrgs.SelectedRows)
				{
					// Cell 0 is the Id column.
					string strId = this.dataGridViewOrgs.Rows[row.Index].Cells[0].Value.ToString();
					int indexDelete = int.Parse(strId);
					int tankcnt = _db.Tanks.Where(tank => tank.IdOrganization == indexDelete).Count();
					// An organization that still has tanks is skipped with an error message; the
					// using block closes before continue moves on.
					if (tankcnt != 0)
					{
						using (new CenterWinDialog(this))
						{
							MessageBox.Show(_loc2.GetString("OrgWithTankDeleteError"), _loc.GetString("CAPTION_Error"),
								MessageBoxButtons.OK, MessageBoxIcon.Hand);
							continue;
						}
					}
					{
						var orgExpr = _db.Organizations.Where(c => c.Id == indexDelete);
						// First throws if no row has this Id, which lands in the catch below.
						FendevikDbOrganizations org = orgExpr.First();
						org.IsDeleted = 0;
						org.DateDelete = DateTime.Now.Ticks;

						_db.Update(org);

						if (!delusers)
						{
							// Detaching sets id_org to 0 on every car and user that pointed at
							// this organization.
							_db.SetCommand("update cars set id_org=0 where id_org=@id", _db.Parameter("@id", org.Id)).ExecuteNonQuery();
							_db.SetCommand("update users set id_org=0 where id_org=@id", _db.Parameter("@id", org.Id)).ExecuteNonQuery();
						}
						else
						{
							// The deletion path marks users and cars deleted. The users' flag and date
							// are written by two separate updates, each with its own timestamp.
							_db.Users
								.Where(user => user.IdOrg == org.Id)
								.Set(user => user.IsDeleted, 0)
								.Update();
							_db.Users.Where(user => user.IdOrg == org.Id)
								.Set(user => user.DateDelete, DateTime.Now.Ticks)
								.Update();
							_db.Cars.Where(car => car.IdOrg == org.Id)
								.Set(car => car.IsDeleted, 0)
								.Set(car => car.DateDelete, DateTime.Now.Ticks)
								.Update();
						}
						FendevikDbLogActionUser.Insert(FormMain._locAction.GetString("OrganizationDelete") + org.Name);
					}
				}
			}
			catch (Exception ex)
			{
				_db.RollbackTransaction();
				string notifText = _loc2.GetString("OrgDeleteError") + "\r\n" + ex.Message;
				AppNotificationManager.Instance.ShowError(notifText, ex, this);
			}
			finally
			{
				Cursor = Cursors.Default;
			}

			UpdateDataGridView();
		}
		private void ConfigOrg()
		{
			// Editing needs exactly one selected row with a non-null Id in cell 0.
			if (this.dataGridViewOrgs.SelectedRows.Count != 1) return;

			int index = this.dataGridViewOrgs.SelectedRows[0].Index;
			if (this.dataGridViewOrgs.Rows[index].Cells[0].Value == null) return;
			string strId = this.dataGridViewOrgs.Rows[index].Cells[0].Value.ToString();
			int idRecord = int.Parse(strId);

			FormOrgConfig Dialog = new FormOrgConfig();
			Dialog.DB = _db;

			// The query is run twice: one copy goes to the dialog for editing, the other stays as
			// backOrg, the before state that the change log compares against.
			var exprOrg = _db.Organizations.Where(c => c.Id == idRecord);
			Dialog.Organization = exprOrg.First();
			Dialog.Organization.AccountSum = 0;
			Dialog.CurrentUserAdmin = this.CurrentUserAdmin;
			// Only administrators can confirm changes; others can open the dialog but the OK
			// button is disabled.
			if (CurrentUserAdmin)
			{
				Dialog.OKBtn.Enabled = true;
			}
			else
			{
				Dialog.OKBtn.Enabled = false;
			}

			FendevikDbOrganizations backOrg = exprOrg.First();
			backOrg.AccountSum = 0;

			if (Dialog.ShowDialog(this) != DialogResult.OK)
			{
				// The grid is refreshed after a cancel as well as after a save.
				UpdateDataGridView();
				return;
			}

			try
			{
				Dialog.UpdateLimits();

				Cursor = Cursors.WaitCursor;

				Dialog.Organization.DateChangeConfig = DateTime.Now.Ticks;

				_db.Update(Dialog.Organization);
				FendevikDbOrganizations newOrg = Dialog.Organization;
				FendevikDbLogActionUser.UpdateOrg(backOrg, newOrg);
			}
			catch (Exception ex)
			{
				_db.RollbackTransaction();
				string notifText = _loc2.GetString("OrgUpdateError") + "\r\n" + ex.Message;
				AppNotificationManager.Instance.ShowError(notifText, ex, this);
			}
			finally
			{
				Cursor = Cursors.Default;
			}

			UpdateDataGridView();
		}
		private void dataGridViewOrgs_CellFormatting(object sender, System.Windows.Forms.DataGridViewCellFormattingEventArgs e)
		{
			// Colours a row's account-state cell pink when the balance is below the limit.
			// AcountState is a string: commas become dots before it is parsed with
			// FormMain.formatInfo, so "1500,50" with a limit of 2000 gives 1500.50 < 2000 and the
			// cell turns pink. Parse errors are ignored and leave the default colour.
			if (e.ColumnIndex == this.AcountStateDataGridViewTextBoxColumn.Index)
			{
				FendevikDbOrganizations org = this.bindingSourceOrgs[e.RowIndex] as FendevikDbOrganizations;
				try
				{
					if (org != null && Convert.ToDouble(org.AcountState.Replace(",", "."), FormMain.formatInfo) < (double)org.AcountLimit)
					{
						e.CellStyle.BackColor = Color.LightPink;
					}
				}
				catch { }
			}

		}

		/// <summary>
		/// Maps the grid column index to a sort key: 0 Id, 1 Name, 2 ShortName, 3 Inn, 4 Kpp, 5
		/// AcountState, 6 AcountLimit, 7 Сontacts, 8 DateChangeConfigString; any other index falls
		/// back to Id. Each OrderBy replaces the previous ordering, so repeated clicks do not
		/// stack.
		/// </summary>
		private void SetSortDataGridView()
		{
			try
			{
				if (_listOrg != null)
				{
					switch (_columnClickSort)
					{
						case 0:
							_listOrg =
								_listOrg.OrderBy(c => c.Id);
							break;
						case 1:
							_listOrg =
								_listOrg.OrderBy(c => c.Name);
							break;
						case 2:
							_listOrg =
								_listOrg.OrderBy(c => c.ShortName);
							break;
						case 3:
							_listOrg =
								_listOrg.OrderBy(c => c.Inn);
							break;
						case 4:
							_listOrg =
								_listOrg.OrderBy(c => c.Kpp);
							break;
						case 5:
							// AcountState is a string, so this sorts by text rather than by
							// numeric value.
							_listOrg =
								_listOrg.OrderBy(c => c.AcountState);
							break;
						case 6:
							_listOrg =
								_listOrg.OrderBy(c => c.AcountLimit);
							break;
						case 7:
							_listOrg =
								_listOrg.OrderBy(c => c.Сontacts);
							break;
						case 8:
							_listOrg =
									_listOrg.OrderBy(c => c.DateChangeConfigString);
							break;
						default:
							_listOrg =
								_listOrg.OrderBy(c => c.Id);
							break;
					}
					// ToList runs the query once and binds a snapshot, so later changes to
					// _listOrg do not reach the grid until this runs again.
					this.bindingSourceOrgs.DataSource = _listOrg.ToList();
					this.dataGridViewOrgs.AutoResizeColumns();
					this.dataGridViewOrgs.AutoResizeRows();
					DoubleBuffer.DoubleBuffered(this.dataGridViewOrgs, true);
				}
			}
			catch { }
		}

		private void dataGridViewOrgs_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			try
			{
				// Restores the previous header colour before highlighting the clicked one; an
				// out-of-range index is ignored, and sorting still runs.
				this.dataGridViewOrgs.Columns[_columnClickSort].HeaderCell.Style.BackColor = SystemColors.Control;
				_columnClickSort = e.ColumnIndex;
				this.dataGridViewOrgs.Columns[_columnClickSort].HeaderCell.Style.BackColor = Color.LightBlue;
			}
			catch { }
			SetSortDataGridView();
		}
	}
}
