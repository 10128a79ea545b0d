using SolroNor.Source.StatusConnect;

using System;

namespace SolroNor.Source.StatusConnect
{
	/// <summary>
	/// Сформировать команды.
	/// </summary>
	public class CreateCommand
	{
		/// <summary>
		/// Начальная команда.
		/// </summary>
		private const string START_COMMAND = "<";
		/// <summary>
		/// Конечная команда.
		/// </summary>
		private const string END_COMMAND = ">";

		private const string SYMBOL_NUMBER_CONTROLLER = "N=";

		/// <summary>
		/// Строка серверной команды.
		/// </summary>
		private const string STR_SERVER_COMMAND = "ServerCommand=";

		/// <summary>
		/// Статус подключения.
		/// </summary>
		public const int STATUS_CONNECTION = 1;

		/// <summary>
		/// Для отправки по сервиру подключения.
		/// </summary>
		private byte[] ArrayRequest = new Byte[256];

		/// <summary>
		/// Сформировать команду состояния подключения.
		/// </summary>
		/// <param name="IdCpu1">1-я цифра ID контроллера.</param>
		/// <param name="IdCpu2">2-я цифра ID контроллера.</param>
		/// <param name="IdCpu3">3-я цифра ID контроллера.</param>
		public (byte[],string) CommandStatusConnection(UInt32 IdCpu1, UInt32 IdCpu2, UInt32 IdCpu3)
		{
			// A fresh zeroed buffer per call keeps a previously returned array from being
			// overwritten; bytes after the command stay zero.
			ArrayRequest = new Byte[256];
			// Each ID becomes eight uppercase hex digits, so 1, 2, 255 gives
			// "000000010000000200000FF".
			string IdCpu = String.Format("{0:X8}{1:X8}{2:X8}", IdCpu1, IdCpu2, IdCpu3);

			// The command is always 44 characters, e.g. "<N=" + 24 hex digits + "
			// ServerCommand=1>", well within 256.
			string str = START_COMMAND + SYMBOL_NUMBER_CONTROLLER + IdCpu + " " + STR_SERVER_COMMAND + STATUS_CONNECTION.ToString() + END_COMMAND;

			for (int i = 0; i < str.Length; i++)
			{
				// Convert.ToByte throws on characters above 255; this text is ASCII only.
				ArrayRequest[i] = Convert.ToByte(str[i]);
			}

			return (ArrayRequest,str);
		}
	}
}
