/*
 * Maps rows of controller_users through BLToolkit, pairing a user id with a controller id and a
 * needwrite value.
 */
using BLToolkit.DataAccess;
using BLToolkit.Mapping;

namespace SolroNor.Data
{
	[TableName("controller_users")]
	public class DbControllerUsers
	{
		public DbControllerUsers()
		{
		}

		/// <summary>
		/// NonUpdatable keeps the key out of update statements.
		/// </summary>
		[MapField("id")]
		[PrimaryKey]
		[NonUpdatable]
		public long Id { get; set; }

		[MapField("id_user")]
		[NotNull]
		public long IdUser { get; set; }

		[MapField("id_controller")]
		[NotNull]
		public long IdController { get; set; }

		[MapField("needwrite")]
		[NotNull]
		public long NeedWrite { get; set; }
	}
}
