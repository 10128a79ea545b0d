/*
 * Shows an organisation's account transactions in a read-only grid and lets the user add a credit
 * or debit or mark a selected one deleted. Each change writes through the form's DB, adds a user
 * action log line and then calls the form's UpdateAccountData. The balance label is bound to the
 * organisation's AcountState text.
 */
using SolroNor.Data;
using SolroNor.Source.Config;
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace SolroNor.Config
{
	/// <summary>
	/// Счет организации в FormOrgConfig: список транзакций за период (FormOrgConfig.UpdateAccountData вставляет
	/// поля периода в toolStrip1 на места 5 и 7, то есть после меток "с" и "по"), пополнение/списание и удаление транзакции.
	/// </summary>
	public class OrganisationAccountPanel : UserControl
	{
		private readonly FormOrgConfig _form;
		private readonly ResourceManager _loc;
		private readonly ResourceManager _locDialogs;
		public ToolStrip toolStrip1;
		public DataGridView dataGridViewTransactions;
		public BindingSource bsTransactions;
		private Label labelBalance;
		private readonly BindingSource bsOrg;

		public OrganisationAccountPanel(FormOrgConfig form, BindingSource org, ResourceManager loc, ResourceManager locDialogs)
		{
			_form = form;
			bsOrg = org;
			_loc = loc;
			_locDialogs = locDialogs;
			// Comes after _form is set because it wires the recount button to _form.button1_Click,
			// which needs the form.
			InitializeComponent();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Bound to the balance text that AccountDAManager can write into the organisation,
			// formatted with two decimals.
			labelBalance.DataBindings.Add("Text", bsOrg, "AcountState", true);
		}

		private void tsbAdd_Click(object sender, EventArgs e)
		{
			using (var dlg = new Form { Text = "Транзакция", FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(320, 110), MinimizeBox = false, MaximizeBox = false })
			{
				var tbSum = new TextBox { Location = new Point(110, 12), Width = 195 };
				var tbComment = new TextBox { Location = new Point(110, 40), Width = 195 };
				var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(149, 74) };
				var cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Location = new Point(230, 74) };
				dlg.Controls.AddRange(new Control[] { new Label { Text = "Сумма", Location = new Point(10, 15) }, tbSum,
					new Label { Text = "Комментарий", Location = new Point(10, 43) }, tbComment, ok, cancel });
				dlg.AcceptButton = ok;
				dlg.CancelButton = cancel;
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;
				decimal sum;
				// Dots become commas and parsing uses ru-RU, so "12.5" and "12,5" both give 12.5
				// and "-300" is a debit of 300; zero and unparsable text are rejected.
				if (!decimal.TryParse(tbSum.Text.Replace('.', ','), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.GetCultureInfo("ru-RU"), out sum) || sum == 0)
				{
					MessageBox.Show(this, "Сумма: число, не 0 (списание - со знаком минус).", dlg.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
				try
				{
					// IsDeleted = 1 marks an active record; the balance sum counts only rows whose
					// IsDeleted is not 0.
					var t = new FendevikDbAccountTransactions
					{
						IdOrg = _form.Organization.Id,
						Sum = sum,
						Comment = tbComment.Text,
						IsDeleted = 1,
						DateAdd = DateTime.Now.Ticks,
						DateChangeConfig = DateTime.Now.Ticks,
					};
					_form.DB.Insert(t);
					FendevikDbLogActionUser.Insert(string.Format("{0}: {1} {2} ({3})", FormMain._locAction.GetString("ChangeAcountState"), _form.Organization.ShortName, sum, t.Comment));
				}
				catch (Exception ex)
				{
					string msg = _loc.GetString("AccountLoadDataError") + "\r\n" + ex.Message;
					_form.logger.Error(ex, msg);
					MessageBox.Show(this, msg, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				// Called whether the insert succeeded or failed.
				_form.UpdateAccountData();
			}
		}

		private void tsbDelete_Click(object sender, EventArgs e)
		{
			// Current is null when the grid has no rows, and then nothing happens.
			var t = bsTransactions.Current as FendevikDbAccountTransactions;
			if (t == null)
				return;
			if (MessageBox.Show(this, "Удалить транзакцию?", _locDialogs.GetString("CAPTION_Warning"),
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;
			// Транзакция не удаляется из базы, а помечается удаленной (IsDeleted = 0), как остальные записи
			t.IsDeleted = 0;
			t.DateDelete = DateTime.Now.Ticks;
			t.DateChangeConfig = DateTime.Now.Ticks;
			// With IsDeleted = 0 the row drops out of the balance sum.
			_form.DB.Update(t);
			FendevikDbLogActionUser.Insert(string.Format("{0}: {1} -{2} ({3})", FormMain._locAction.GetString("ChangeAcountState"), _form.Organization.ShortName, t.Sum, t.Comment));
			_form.UpdateAccountData();
		}

		/// <summary>
		/// Strip indices are 0 add, 1 delete, 2 recount, 3 separator, 4 "с", 5 "по". A period field
		/// inserted at 5 pushes "по" to 6, so a second one at 7 lands after it. The Fill grid is
		/// added first, so the strip and the bottom panel are docked before it takes the remaining
		/// space.
		/// </summary>
		private void InitializeComponent()
		{
			bsTransactions = new BindingSource();
			bsTransactions.DataSource = typeof(FendevikDbAccountTransactions);
			toolStrip1 = new ToolStrip { Name = "toolStrip1" };
			var tsbAdd = new ToolStripButton { Text = "Добавить" };
			tsbAdd.Click += new EventHandler(tsbAdd_Click);
			var tsbDelete = new ToolStripButton { Text = "Удалить" };
			tsbDelete.Click += new EventHandler(tsbDelete_Click);
			var tsbBalance = new ToolStripButton { Text = "Пересчитать" };
			tsbBalance.Click += new EventHandler(_form.button1_Click);
			toolStrip1.Items.AddRange(new ToolStripItem[] { tsbAdd, tsbDelete, tsbBalance, new ToolStripSeparator(),
				new ToolStripLabel("с"), new ToolStripLabel("по") });
			dataGridViewTransactions = new DataGridView
			{
				Name = "dataGridViewTransactions", Dock = DockStyle.Fill, DataSource = bsTransactions, ReadOnly = true,
				AllowUserToAddRows = false, AllowUserToDeleteRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, RowHeadersVisible = false,
			};
			dataGridViewTransactions.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Id", HeaderText = "ID", Width = 60 });
			dataGridViewTransactions.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "DateAdd", HeaderText = "Дата", Width = 130 });
			//Дата хранится в тиках
			dataGridViewTransactions.CellFormatting += (s, e) =>
			{
				if (e.ColumnIndex == 1 && e.Value is long)
				{
					e.Value = new DateTime((long)e.Value).ToString("g");
					e.FormattingApplied = true;
				}
			};
			dataGridViewTransactions.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Sum", HeaderText = "Сумма", Width = 100 });
			dataGridViewTransactions.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Comment", HeaderText = "Комментарий", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
			var panelBalance = new Panel { Dock = DockStyle.Bottom, Height = 28 };
			panelBalance.Controls.Add(new Label { Text = "Баланс:", Location = new Point(6, 6), AutoSize = true });
			labelBalance = new Label { Location = new Point(70, 6), AutoSize = true };
			panelBalance.Controls.Add(labelBalance);
			Controls.Add(dataGridViewTransactions);
			Controls.Add(panelBalance);
			Controls.Add(toolStrip1);
			Name = "OrganisationAccountPanel";
			Size = new Size(500, 300);
		}
	}
}
