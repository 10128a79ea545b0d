/*
 * FendevikDbTrkSummator maps one trk_summator row. Each row holds a summator reading for one hose
 * index on a controller, with its read time, last dose and a status flag. TrkSummatorView is an
 * unmapped display shape that holds raw values plus read-only string properties for a grid. Those
 * properties show the hose number one-based, numbers with two decimals and tick dates as text,
 * with placeholders where data is missing.
 */
using BLToolkit.DataAccess;
using BLToolkit.Mapping;
using System;
using System.ComponentModel;

namespace SolroNor.Source.Data
{
    [TableName("trk_summator")]
    public class FendevikDbTrkSummator
    {
        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        /// <summary>
        /// ID Контроллера
        /// </summary>
        [MapField("id_controller"), NotNull]
        public long IdController { get; set; }

        /// <summary>
        /// Индекс рукава
        /// </summary>
        [MapField("index_trk"), NotNull]
        public long IndexTrk { get; set; }

        /// <summary>
        /// Значение сумматора
        /// </summary>
        [MapField("summator"), NotNull]
        public double Summator { get; set; }

        /// <summary>
        /// Дата и время чтения значения сумматора
        /// </summary>
        [MapField("date_read"), NotNull]
        public long DateRead { get; set; }

        /// <summary>
        /// Последняя заправка
        /// </summary>
        [MapField("doze"), NotNull]
        public long Doze { get; set; }

        /// <summary>
        /// 0 - Значение сумматора обновлено кем либо (РМ, скрипт)
        /// 1 - Значение сумматора было обновлено автоматически
        /// </summary>
        [MapField("status"), NotNull]
        public long Status { get; set; }
    }

    public class TrkSummatorView
    {
        [DisplayName("ID")]
        public long Id { get; set; }

        [MapIgnore]
        [DisplayName("№ Рукава")]
        public int IndexTrk2 => (int)(IndexTrk + 1);

        [DisplayName("Сумматор")]
        public string SummatorString => string.Format("{0:N2}", Summator);

        [DisplayName("Заправлено, л")]
        public string VolumeFillString
        {
            get
            {
                // -1 is the marker for "no matching fill". Every other value, including other
                // negatives, is formatted as a number.
                if (VolumeFill == -1) return "заправка не найдена";

                return string.Format("{0:N2}", VolumeFill);
            }
        }

        [DisplayName("Дата чтения сумматора")]
        public string DateReadString
        {
            get
            {
                // DateRead 0 means unknown. Otherwise the value is read as DateTime ticks, and
                // DateFillString below follows the same rule.
                if (DateRead == 0) return "неизвестно";
                var _dt = new DateTime(DateRead);
                return _dt.ToShortDateString() + " " + _dt.ToLongTimeString();
            }
        }

        [DisplayName("Дата заправки")]
        public string DateFillString
        {
            get
            {
                if (DateFill == 0) return "неизвестно";

                var _dt = new DateTime(DateFill);
                return _dt.ToShortDateString() + " " + _dt.ToLongTimeString();
            }
        }

        [DisplayName("ID заправки")]
        public long IdFill { get; set; }

        /// <summary>
        /// These raw values are what the display properties above compute from. They carry no
        /// DisplayName of their own.
        /// </summary>
        public long IndexTrk { get; set; }

        public double Summator { get; set; }

        public long DateRead { get; set; }

        public double VolumeFill { get; set; }

        public long DateFill { get; set; }
    }
}
