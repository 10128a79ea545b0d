/*
 * Wraps a FendevikDbCars entity as a bindable row that exposes the car's number, model and id,
 * plus a MemberController flag whose change notices can be muted through IsNotify.
 */
using System.ComponentModel;

namespace SolroNor.Data {
	public class ListCars : INotifyPropertyChanged {
		private bool _memberController;

		private FendevikDbCars _car;

		private bool _isNotify = true;

		public ListCars() {
			_memberController = false;
		}

		public bool IsNotify {
			get { return _isNotify; }
			set {
				_isNotify = value;
			}
		}

		public FendevikDbCars Car {
			get { return _car; }
			set {
				_car = value;
				NotifyPropertyChanged("Car");

			}
		}

		/// <summary>
		/// Reads through _car, so Car must be set first, or this getter and the other car getters
		/// throw NullReferenceException.
		/// </summary>
		public string CarNumber {
			get { return _car.Number; }
		}

		public string CarModel {
			get {
				return _car.Model;
			}
		}

		public long CarId {
			get {
				return _car.Id;
			}
		}

		public bool MemberController {
			get { return _memberController; }
			set {
				_memberController = value;
				if (_isNotify) {
					NotifyPropertyChanged("MemberController");
				}
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void NotifyPropertyChanged(string name) {
			// Copying the handler first keeps a concurrent unsubscribe from nulling it between the
			// check and the call.
			var pc = PropertyChanged;

			if (pc != null)
				pc(this, new PropertyChangedEventArgs(name));
		}
	}
}
