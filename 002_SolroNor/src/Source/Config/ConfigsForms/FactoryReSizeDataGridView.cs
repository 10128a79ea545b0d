/*
 * Builds a one-row sample from a list of records so a DataGridView can size each column to its
 * longest value, then reads back the widths. GetColumn picks the sizing class from the list's
 * runtime element type. ParamsResizeColumn holds the grid, the binding source and the field count
 * that the sizing classes share. ResizeColumnListMessage measures every field of every record,
 * gathers the longest value per column into one temporary row, binds that row and lets AllCells
 * auto-sizing measure the widths, which leaves the binding source pointed at that row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SolroNor;
using SolroNor.Data;
using SolroNor.Source.Interfaces;

namespace SolroNor.Source.Config.ConfigsForms;

internal class FactoryReSizeDataGridView<T>
{
    /// <summary>
    /// Returns null for any element type other than DbUsers or ListMessageJournal, so the caller
    /// gets no sizer in that case.
    /// </summary>
    public static InterfaceResizeColumn GetColumn(List<T> obj, DataGridView dataGridView, BindingSource bindingSource)
    {
        var resizeColumn = (object)obj as List<DbUsers>;
        if (resizeColumn != null) return new ResizeColumnListUsers(resizeColumn, dataGridView, bindingSource);
        var resizeColumnM = (object)obj as List<ListMessageJournal>;
        if (resizeColumnM != null) return new ResizeColumnListMessage(resizeColumnM, dataGridView, bindingSource);
        return null;
    }
}

internal abstract class ParamsResizeColumn<T> : InterfaceResizeColumn
{
    /// <summary>
    /// Type.GetProperties also returns an indexer, and ListMessageJournal has one (ListData[j][i]);
    /// the count less one is used as the number of indexed fields per record.
    /// </summary>
    private int _ountProperties = typeof(T).GetProperties().Count() - 1;

    private long[] _messageID;
    private long[] _arrMaxLength;
    private DataGridView _dataGridView;
    private BindingSource _bindingSource;

    protected abstract List<T> ListData { get; set; }

    public abstract int[] AbstractSizesColumns();

    public BindingSource BindingSource
    {
        get => _bindingSource;
        set => _bindingSource = value;
    }

    public DataGridView DataGridView
    {
        get => _dataGridView;
        set => _dataGridView = value;
    }

    public long[] ArrMaxLength
    {
        get => _arrMaxLength;
        set => _arrMaxLength = value;
    }

    public long[] MessageID
    {
        get => _messageID;
        set => _messageID = value;
    }

    public int CountProperties => _ountProperties;

    public int[] SizesColumns()
    {
        return AbstractSizesColumns();
    }
}

internal class ResizeColumnListMessage : ParamsResizeColumn<ListMessageJournal>
{
    private List<ListMessageJournal> _listData;

    public ResizeColumnListMessage(
        List<ListMessageJournal> listMessages,
        DataGridView dataGridView,
        BindingSource bindingSource)
    {
        ListData = listMessages;
        DataGridView = dataGridView;
        BindingSource = bindingSource;
    }

    protected override List<ListMessageJournal> ListData
    {
        get => _listData;
        set => _listData = value;
    }

    public override int[] AbstractSizesColumns()
    {
        try
        {
            var ArrMaxLength = new long[CountProperties];
            var MessageID = new long[CountProperties];

            // For each column this keeps the longest ToString length and the MessageId of the row
            // that had it, and the strict comparison keeps the earliest row on ties. Example: rows
            // id 1 {"ab","x"} and id 2 {"a","xyz"} give lengths [2,3] and ids [1,2].
            for (var j = 0; j < ListData.Count; j++)
                for (var i = 0; i < CountProperties; i++)
                    if (ArrMaxLength[i] < (long)ListData[j][i].ToString().Length)
                    {
                        ArrMaxLength[i] = ListData[j][i].ToString().Length;
                        MessageID[i] = ListData[j].MessageId;
                    }

            var auxList = new List<ListMessageJournalTemp>();

            var listM = CreateListMessage(MessageID, ListData);
            auxList.Add(listM);

            // AllCells fits each column to its widest cell, which is the single sample row, so the
            // widths read afterwards fit the longest values found.
            DataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            BindingSource.DataSource = auxList;

            var colCount = DataGridView.Columns.Count;
            var intArr = new int[colCount];
            for (var i = 0; i < colCount; i++) intArr[i] = DataGridView.Columns[i].Width;

            return intArr;
        }
        catch (Exception ex)
        {
            // Any failure, such as a null field hit by ToString, is shown to the user and logged,
            // and null is returned instead of widths.
            MessageBox.Show(ex.Message, LocStrings.Get2("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            Program._logger.Error("Ошибка при отображении DataGrid в BindingSource _bindingSource");
            return null;
        }
    }

    private ListMessageJournalTemp CreateListMessage(long[] MessageID, List<ListMessageJournal> _listMessage)
    {
        var journalTemp = new ListMessageJournalTemp();

        // Column i takes field i from the row recorded for it, so the example gives the sample
        // {"ab","xyz"}. With duplicate ids the first matching row supplies the value, and an empty
        // list leaves every id at 0.
        for (var i = 0; i < MessageID.Length; i++)
        {
            var row = _listMessage.Where(journal => journal.MessageId == MessageID[i])
                .FirstOrDefault();
            if (row != null) journalTemp[i] = row[i];
        }

        return journalTemp;
    }
}
