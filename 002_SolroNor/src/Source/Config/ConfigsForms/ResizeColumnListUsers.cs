/*
 * Measures the column widths for a users grid. For each property index it finds the row whose
 * value has the longest text and merges those values into one temporary row. It then binds only
 * that row with auto-sizing and reads back each column's width. AbstractSizesColumns drives the
 * work and CreateTmpObj builds the merged row. As a side effect the grid is disabled and its
 * binding source is replaced.
 */
using SolroNor.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SolroNor.Source.Config.ConfigsForms
{
    /// <summary>
    /// Подгонка наименований столбцов под ширину содержимого
    /// </summary>
    class ResizeColumnListUsers : ParamsResizeColumn<DbUsers>
    {
        #region Private Fields

        private List<DbUsers> _listData;

        #endregion

        #region Public Constructor

        public ResizeColumnListUsers(List<DbUsers> listUsers, DataGridView dataGridView, BindingSource bindingSource)
        {
            ListData = listUsers;
            DataGridView = dataGridView;
            BindingSource = bindingSource;
        }

        #endregion

        #region Protected Properties

        protected override List<DbUsers> ListData {
            get
            {
                return _listData;
            }
            set
            {
                _listData = value;
            }
        }

        #endregion

        #region Public Methods

        public override int[] AbstractSizesColumns()
        {
            try
            {
                DataGridView.Enabled = false;
                // MessageID[j] records the Id of the row holding the longest text for property j.
                long[] MessageID = new long[CountProperties];
                long[] lengthString = new long[CountProperties];
                for (int i = 0; i < ListData.Count; i++)
                {
                    for (int j = 0; j < CountProperties; j++)
                    {
                        // The comparison is strict, so ties keep the earlier row. For lengths 3,
                        // 7, 7 the second row wins.
                        if (lengthString[j] < (long)ListData[i][j].ToString().Length)
                        {
                            lengthString[j] = (long)ListData[i][j].ToString().Length;
                            MessageID[j] = ListData[i].Id;
                        }
                    }
                }
                List<DbUsers> listStationInfo = new List<DbUsers>();
                // With an empty list every entry stays 0. The merged row then gets values only if
                // some row has Id 0.
                DbUsers DbUsersTmp = CreateTmpObj(MessageID);
                listStationInfo.Add(DbUsersTmp);

                // AllCells sizes each column to its cells. With only the merged row bound, each
                // width fits the longest value of that property.
                DataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
                BindingSource.DataSource = listStationInfo;
                int count = DataGridView.Columns.Count;
                int[] columnTmp = new int[count];
                for (int i = 0; i < count; i++)
                    columnTmp[i] = DataGridView.Columns[i].Width;

                return columnTmp;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, LocStrings.Get2("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                SolroNor.Program._logger.Error("Ошибка при отображении DataGrid в BindingSource _bindingSource. " + ex.Message);
                // On failure the caller receives null instead of widths.
                return null;
            }
        }

        #endregion

        #region Private Methods

        private DbUsers CreateTmpObj(long[] MessageID)
        {
            DbUsers DbUsersObjBest = new DbUsers();
            for (int i = 0; i < MessageID.Length; i++)
            {
                // The first row with a matching Id is used, so equal Ids can supply a value from a
                // different row.
                DbUsers found = ListData.Where(data => data.Id == MessageID[i]).FirstOrDefault();
                if (found != null)
                    DbUsersObjBest[i] = found[i];
            }

            return DbUsersObjBest;
        }

        #endregion
    }
}
