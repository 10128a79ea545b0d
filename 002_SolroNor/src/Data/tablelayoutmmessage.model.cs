/*
 * Wraps one FendevikDbControllerEvent as a display row. The constructor stores the entity, and the
 * getters turn its tick-count date, numeric EventType and EventIn into strings. Type codes 0, 1
 * and 2 map to localized names through the shared static _loc, and any other code yields the
 * EventUnknown string.
 */
using System.ComponentModel;
using System.Resources;

namespace SolroNor.Data {
	class ListEventMessage {
		private FendevikDbControllerEvent _event_message;

		public ListEventMessage(FendevikDbControllerEvent db_event) {
			_event_message = db_event;
		}

		[DisplayName("ID")]
		public long MessageId {
			get { return _event_message.Id; }
		}

		[LocDisplayName("DateEvent")]
		public string DateMessage {
			get {
				// EventDate is taken as DateTime ticks, and the date and time parts follow the
				// current culture; for example, 0 ticks under en-US gives "1/1/0001 12:00:00 AM".
				var dt = new System.DateTime(_event_message.EventDate);
				return dt.ToShortDateString() + " " + dt.ToLongTimeString();
			}
		}

		[LocDisplayName("TypeEvent")]
		public string Error {
			get {
				if (_event_message.EventType == 0) {
					return _loc.GetString("EventHatchClosing");
				}
				if (_event_message.EventType == 1) {
					return _loc.GetString("EventHatchOpening");
				}
				if (_event_message.EventType == 2) {
					return _loc.GetString("EventStart");
				}
				return _loc.GetString("EventUnknown");
			}
		}

		[LocDisplayName("EventInput")]
		public string Input {
			get {
				// EventIn is shown only for types 0 and 1. Type 2 gets a fixed literal, and other
				// types reuse EventUnknown.
				if (_event_message.EventType == 2) {
					return "Не учитывается";
				}
				if (_event_message.EventType == 1 || _event_message.EventType == 0) {
					return _event_message.EventIn.ToString();
				}
				return _loc.GetString("EventUnknown");
			}
		}

		public FendevikDbControllerEvent EventDbMessage {
			get { return _event_message; }
			set {
				_event_message = value;
				NotifyPropertyChanged("EventDbMessage");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void NotifyPropertyChanged(string name) {
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}

		/// <summary>
		/// Shared by all rows. Strings resolve from SolroNor.Dialogs in FormMain's assembly for the
		/// current UI culture.
		/// </summary>
		public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(FormMain).Assembly);
	}
}
