/*
 * Two plain holders each carry one aggregated fillings row: a sum of fillings, a filling time in
 * ticks, and the key of a car or a user. The limit recalculation looks these rows up by that key.
 */
using NLog;
using BLToolkit.DataAccess;
using BLToolkit.Common;
using BLToolkit.Data;
using BLToolkit.Data.Linq;
using BLToolkit.Data.DataProvider;
using BLToolkit.Mapping;

namespace SolroNor.Data
{
	public class DbFendevikDbCarsLimit2Querys
	{
		private long _carId;
		private decimal _sumFillings;
		private long _time;

		public decimal SumFillings {
			get { return _sumFillings; }
			set { _sumFillings = value; }
		}

		public long CarID {
			get { return _carId; }
			set { _carId = value; }
		}

		public long FillingDateTime {
			get { return _time; }
			set { _time = value; }
		}
		
	}

	public class DbFendevikDbUsersLimit2Querys
	{
		private long _userId;
		private decimal _sumFillings;
		private long _time;

		public decimal SumFillings {
			get { return _sumFillings; }
			set { _sumFillings = value; }
		}

		public long UserID {
			get { return _userId; }
			set { _userId = value; }
		}

		/// <summary>
		/// This time is copied into DateLastFilling of the limit record.
		/// </summary>
		public long FillingDateTime {
			get { return _time; }
			set { _time = value; }
		}
		
	}
}
