using System;

namespace SolroNor.Source.Data
{
	/// <summary>
	/// Конфиг авто для загрузки из Excel.
	/// </summary>
	public class ExcelCarConfig
	{
		/// <summary>
		/// Конструктор.
		/// </summary>
		public ExcelCarConfig()
		{
			// Every string starts empty rather than null and every number at zero, so a row
			// missing cells still yields a complete object that can be read without null checks.
			ID = 0;
			Number = string.Empty;
			Model = string.Empty;
			TypeAuth = 0;
			LimitDay = 0;
			LimitMonth = 0;
			RfidNumber = string.Empty;
			ExternCode = 0;
			Password = 0;
		}

		/// <summary>
		/// ID.
		/// </summary>
		public long ID { get; set; }
		/// <summary>
		/// Номер авто.
		/// </summary>
		public string Number { get; set; }
		/// <summary>
		/// Модель авто.
		/// </summary>
		public string Model { get; set; }
		/// <summary>
		/// Тип авторизации на ТРК.
		/// </summary>
		public long TypeAuth { get; set; }
		/// <summary>
		/// Суточный лимит.
		/// </summary>
		public Int32 LimitDay { get; set; }
		/// <summary>
		/// Месячный лимит.
		/// </summary>
		public Int32 LimitMonth { get; set; }
		/// <summary>
		/// РФИД карта.
		/// </summary>
		public string RfidNumber { get; set; }
		/// <summary>
		/// Код внешний.
		/// </summary>
		public long ExternCode { get; set; }
		/// <summary>
		/// Пароль.
		/// </summary>
		public long Password { get; set; }
	}
}
