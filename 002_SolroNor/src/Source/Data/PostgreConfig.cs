/*
 * Holds PostgreSQL connection settings in public fields, filled with defaults on construction;
 * ResetDefault restores those defaults later.
 */
namespace SolroNor.Source.Data
{
	class PostgreConfig
	{
		public string PostgreSQLAddress;
		public int PostgreSQLPort;
		public string PostgreSQLUser;
		public string PostgreSQLPassword;
		public string PostgreSQLBase;

		public PostgreConfig()
		{
			ResetDefault();
		}

		public void ResetDefault()
		{
			PostgreSQLAddress = "127.0.0.1";
			PostgreSQLPort = 5432;
			// User and password default to empty strings, not null.
			PostgreSQLUser = string.Empty;
			PostgreSQLPassword = string.Empty;
			PostgreSQLBase = "fendevik";
		}
	}
}
