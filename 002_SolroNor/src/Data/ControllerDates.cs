using BLToolkit.DataAccess;
using BLToolkit.Mapping;
using System.ComponentModel;

namespace SolroNor.Data
{
	/// <summary>
	/// Класс для управления таблицей дат обмена
	/// </summary>
	[TableName("controller_dates")]
	public class ControllerDates
	{
		/// <summary>
		/// Every tick field starts at zero, so a new row carries no exchange date until one is set.
		/// </summary>
		public ControllerDates()
		{
			IdController = 0;
			DateExchange = 0;
			DateExchangeOk = 0;
		}

		/// <summary>
		/// Идентификатор
		/// </summary>
		[MapField("id")]
		[PrimaryKey]
		[NonUpdatable]
		[Identity]
		[DisplayName("ID")]
		public long Id { get; set; }

		/// <summary>
		/// Идентификатор контроллера
		/// </summary>
		[MapField("id_controller")]
		[NotNull]
		[DisplayName("ID_CON")]
		public long IdController { get; set; }

		/// <summary>
		/// Дата последнего обращения (в формате DateTime.Ticks)
		/// </summary>
		[MapField("date_exchange")]
		[NotNull]
		public long DateExchange { get; set; }

		/// <summary>
		/// Дата последнего корректного обращения (в формате DateTime.Ticks)
		/// </summary>
		[MapField("date_exchange_ok")]
		[NotNull]
		public long DateExchangeOk { get; set; }
	}

}
