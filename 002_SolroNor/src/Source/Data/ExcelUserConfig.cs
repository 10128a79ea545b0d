using System;

namespace SolroNor.Source.Data
{
	/// <summary>
	/// Конфиг пользователя для загрузки из Excel (строка листа, который пишет ExcelExport.GetUsers).
	/// </summary>
	public class ExcelUserConfig
	{
		/// <summary>
		/// Конструктор.
		/// </summary>
		public ExcelUserConfig()
		{
			FullName = string.Empty;
			ShortName = string.Empty;
			RfidNumber = string.Empty;
			Comment = string.Empty;
			Contract = string.Empty;
		}

		/// <summary>
		/// ID.
		/// </summary>
		public long Id { get; set; }
		/// <summary>
		/// Полное имя.
		/// </summary>
		public string FullName { get; set; }
		/// <summary>
		/// Краткое имя.
		/// </summary>
		public string ShortName { get; set; }
		/// <summary>
		/// Суточный лимит.
		/// </summary>
		public long LimitDay { get; set; }
		/// <summary>
		/// Месячный лимит.
		/// </summary>
		public long LimitMonth { get; set; }
		/// <summary>
		/// Пароль на контроллере.
		/// </summary>
		public long PasswordController { get; set; }
		/// <summary>
		/// Пароль в программе.
		/// </summary>
		public long PasswordSoft { get; set; }
		/// <summary>
		/// РФИД карта.
		/// </summary>
		public string RfidNumber { get; set; }
		/// <summary>
		/// Примечание.
		/// </summary>
		public string Comment { get; set; }
		/// <summary>
		/// Код внешний.
		/// </summary>
		public long ExternCode { get; set; }
		/// <summary>
		/// Договор.
		/// </summary>
		public string Contract { get; set; }
		/// <summary>
		/// Автоматическая авторизация.
		/// </summary>
		public long AuthAuto { get; set; }
		/// <summary>
		/// Права на контроллере (в листе 0 - разрешено, как хранится в базе).
		/// </summary>
		public bool AdminController { get; set; }
		public bool AdminFillTank { get; set; }
		public bool AdminViewLevelMeters { get; set; }
		public bool AdminOffSirena { get; set; }
		/// <summary>
		/// Тип пользователя.
		/// </summary>
		public long TypeUser { get; set; }
	}
}
