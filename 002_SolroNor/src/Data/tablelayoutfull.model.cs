/*
 * Holds one filling record for display: the DbFillings entity plus text fields that callers fill
 * through setters, covering user, fuel, sleeve, dispenser index, date, litres, controller and
 * card. Only assigning Filling raises PropertyChanged, and the other setters just store their
 * value.
 */
using System.ComponentModel;
using System.Resources;
using SolroNor;

namespace SolroNor.Data {
	internal class ListFillings {
		private DbFillings _filling;

		private DbController _controller;

		private string _userFullname;

		private string _controllerFullName;

		private string _fuelName;

		private string _sleeve;

		private string _index_trk;

		private string _dateFilling;

		private string _litre;

		private string _cardId;

		/// <summary>
		/// Leaves _sleeve and _index_trk null, so Sleeve and Index_TRK return null until they are
		/// set, while the other strings start empty.
		/// </summary>
		public ListFillings() {
			_userFullname = string.Empty;
			_controllerFullName = string.Empty;
			_fuelName = string.Empty;
			_dateFilling = string.Empty;
			_litre = string.Empty;
			_cardId = string.Empty;
		}

		/// <summary>
		/// Reads through Filling, so this getter throws NullReferenceException if Filling was never
		/// assigned; it is the only property with a fixed DisplayName rather than a resource key.
		/// </summary>
		[DisplayName("ID")]
		public long FillingId {
			get { return _filling.Id; }
		}

		[LocDisplayName("UserName")]
		public string UserName {
			get { return _userFullname; }
			set {
				_userFullname = value;
			}
		}

		/// <summary>
		/// Returns whatever text the caller stored in _fuelName, not a numeric id.
		/// </summary>
		[LocDisplayName("FuelType")]
		public string IdFuel {
			get { return _fuelName; }
			set {
				_fuelName = value;
			}
		}

		[LocDisplayName("Sleeve")]
		public string Sleeve {
			get {
				return _sleeve;
			}
			set {
				_sleeve = value;
			}
		}

		[LocDisplayName("IndexTRK")]
		public string Index_TRK {
			get {
				return _index_trk;
			}
			set {
				_index_trk = value;
			}
		}


		[LocDisplayName("FillDate")]
		public string DateFilling {
			get {
				return _dateFilling;
			}
			set {
				_dateFilling = value;
			}
		}

		[LocDisplayName("FuelReleased")]
		public string Litre {
			get {
				return _litre;
			}
			set {
				_litre = value;
			}
		}

		[LocDisplayName("Controller")]
		public string ControllerName {
			get {
				return _controllerFullName;
			}
			set {
				_controllerFullName = value;
			}
		}

		[LocDisplayName("RfidNumber")]
		public string CardId {
			get {
				return _cardId;
			}
			set {
				_cardId = value;
			}
		}

		/// <summary>
		/// Stored without raising PropertyChanged, unlike Filling.
		/// </summary>
		public DbController Controller {
			get { return _controller; }
			set {
				_controller = value;
			}
		}

		public DbFillings Filling {
			get {
				return _filling;
			}
			set {
				_filling = value;
				NotifyPropertyChanged("Filling");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void NotifyPropertyChanged(string name) {
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}
	}
}
