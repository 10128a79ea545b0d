/*
 * Maps rows of controller_cars through BLToolkit, pairing a controller id with a car id and a
 * needwrite value.
 */
using BLToolkit.DataAccess;
using BLToolkit.Mapping;

namespace SolroNor.Data
{
	[TableName("controller_cars")]
	public class FendevikDbControllerCars
	{
		/// <summary>
		/// The primary key selects the row, and NonUpdatable keeps it out of updates.
		/// </summary>
		[MapField("id")]
		[PrimaryKey]
		[NonUpdatable]
		public long Id { get; set; }

		[MapField("id_controller")]
		[NotNull]
		public long IdController { get; set; }

		[MapField("id_car")]
		[NotNull]
		public long IdCar { get; set; }

		[MapField("needwrite")]
		[NotNull]
		public long NeedWrite { get; set; }
	}
}
