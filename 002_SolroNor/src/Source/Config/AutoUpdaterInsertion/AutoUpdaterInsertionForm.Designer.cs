using System.Drawing;
using System.Windows.Forms;

namespace SolroNor.Source.Config.AutoUpdaterInsertion
{
   partial class AutoUpdaterInsertionForm
   {
      /// <summary>
      /// Обязательная переменная конструктора.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Освободить все используемые ресурсы.
      /// </summary>
      /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Код, автоматически созданный конструктором форм Windows

      /// <summary>
      /// Требуемый метод для поддержки конструктора — не изменяйте 
      /// содержимое этого метода с помощью редактора кода.
      /// </summary>
      private void InitializeComponent()
      {
         this.buttonCheckUpdater = new System.Windows.Forms.Button();
         this.buttonLoadUpdateFileAndApply = new System.Windows.Forms.Button();
         this.dataGridView1 = new System.Windows.Forms.DataGridView();
         this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this.listBox1 = new System.Windows.Forms.ListBox();
         this.buttonUpdaterModem = new System.Windows.Forms.Button();
         ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
         this.SuspendLayout();
         // 
         // buttonCheckUpdater
         // 
         this.buttonCheckUpdater.Enabled = false;
         this.buttonCheckUpdater.Location = new System.Drawing.Point(13, 13);
         this.buttonCheckUpdater.Name = "buttonCheckUpdater";
         this.buttonCheckUpdater.Size = new System.Drawing.Size(311, 64);
         this.buttonCheckUpdater.TabIndex = 0;
         this.buttonCheckUpdater.Text = "Проверить наличие нового обновления прошивки";
         this.buttonCheckUpdater.UseVisualStyleBackColor = true;
         this.buttonCheckUpdater.Click += new System.EventHandler(this.buttonCheckUpdaterEventClick);
         // 
         // buttonLoadUpdateFileAndApply
         // 
         this.buttonLoadUpdateFileAndApply.Enabled = false;
         this.buttonLoadUpdateFileAndApply.Location = new System.Drawing.Point(330, 13);
         this.buttonLoadUpdateFileAndApply.Name = "buttonLoadUpdateFileAndApply";
         this.buttonLoadUpdateFileAndApply.Size = new System.Drawing.Size(364, 64);
         this.buttonLoadUpdateFileAndApply.TabIndex = 1;
         this.buttonLoadUpdateFileAndApply.Text = "Загрузить обновления";
         this.buttonLoadUpdateFileAndApply.UseVisualStyleBackColor = true;
         this.buttonLoadUpdateFileAndApply.Click += new System.EventHandler(this.buttonLoadUpdateFileEventClick);
         // 
         // dataGridView1
         // 
         this.dataGridView1.AllowUserToAddRows = false;
         this.dataGridView1.AllowUserToDeleteRows = false;
         this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                     | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
         this.dataGridView1.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
         this.dataGridView1.BackgroundColor = System.Drawing.Color.White;
         this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
         this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4});
         this.dataGridView1.GridColor = System.Drawing.Color.Black;
         this.dataGridView1.Location = new System.Drawing.Point(12, 83);
         this.dataGridView1.Name = "dataGridView1";
         this.dataGridView1.ReadOnly = true;
         this.dataGridView1.RowHeadersWidth = 62;
         this.dataGridView1.RowTemplate.Height = 28;
         this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
         this.dataGridView1.Size = new System.Drawing.Size(1044, 266);
         this.dataGridView1.TabIndex = 4;
         // 
         // Column1
         // 
         this.Column1.HeaderText = "Модули";
         this.Column1.MinimumWidth = 8;
         this.Column1.Name = "Column1";
         this.Column1.ReadOnly = true;
         this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
         this.Column1.Width = 74;
         // 
         // Column2
         // 
         this.Column2.HeaderText = "Текущая версия ПО";
         this.Column2.MinimumWidth = 8;
         this.Column2.Name = "Column2";
         this.Column2.ReadOnly = true;
         this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
         this.Column2.Width = 126;
         // 
         // Column3
         // 
         this.Column3.HeaderText = "Версия ПО на сервере";
         this.Column3.MinimumWidth = 8;
         this.Column3.Name = "Column3";
         this.Column3.ReadOnly = true;
         this.Column3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
         this.Column3.Width = 112;
         // 
         // Column4
         // 
         this.Column4.HeaderText = "Статус модуля";
         this.Column4.MinimumWidth = 8;
         this.Column4.Name = "Column4";
         this.Column4.ReadOnly = true;
         this.Column4.Width = 146;
         // 
         // listBox1
         // 
         this.listBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.listBox1.FormattingEnabled = true;
         this.listBox1.ItemHeight = 20;
         this.listBox1.Location = new System.Drawing.Point(12, 355);
         this.listBox1.Name = "listBox1";
         this.listBox1.Size = new System.Drawing.Size(1044, 164);
         this.listBox1.TabIndex = 5;
         // 
         // buttonUpdaterModem
         // 
         this.buttonUpdaterModem.Anchor = System.Windows.Forms.AnchorStyles.Right;
         this.buttonUpdaterModem.Location = new System.Drawing.Point(875, 12);
         this.buttonUpdaterModem.Name = "buttonUpdaterModem";
         this.buttonUpdaterModem.Size = new System.Drawing.Size(181, 64);
         this.buttonUpdaterModem.TabIndex = 6;
         this.buttonUpdaterModem.Text = "Обновить\r\nмодем";
         this.buttonUpdaterModem.UseVisualStyleBackColor = true;
         this.buttonUpdaterModem.Visible = false;
         this.buttonUpdaterModem.Click += new System.EventHandler(this.buttonUpdaterModemEventClick);
         // 
         // AutoUpdaterInsertionForm
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(1068, 531);
         this.Controls.Add(this.buttonUpdaterModem);
         this.Controls.Add(this.listBox1);
         this.Controls.Add(this.dataGridView1);
         this.Controls.Add(this.buttonLoadUpdateFileAndApply);
         this.Controls.Add(this.buttonCheckUpdater);
         this.Name = "AutoUpdaterInsertionForm";
         this.ShowIcon = false;
         this.ShowInTaskbar = false;
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
         this.Text = "Обновление прошивки через сервер";
         this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AutoUpdaterInsertionFormEventFormClosing);
         this.Load += new System.EventHandler(this.AutoUpdaterInsertionFormEventLoad);
         ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
         this.ResumeLayout(false);

      }

      #endregion

      private Button buttonCheckUpdater;
      private Button buttonLoadUpdateFileAndApply;
      private DataGridView dataGridView1;
      private DataGridViewTextBoxColumn Column1;
      private DataGridViewTextBoxColumn Column2;
      private DataGridViewTextBoxColumn Column3;
      private DataGridViewTextBoxColumn Column4;
      private ListBox listBox1;
      private Button buttonUpdaterModem;
   }
}
