/*
 * Wraps one SyncLevelAndFilling with a marker of where it sits in a list; a new instance holds a
 * freshly created entry marked No.
 */
namespace Fendevik.Reports.DispensingSync
{
    public class FillingSyncs
    {
        /// <summary>
        /// Explicit numbers 0 to 3 fix the integer each marker casts to, and No is the default
        /// value 0.
        /// </summary>
        public enum StateItemInList { No = 0, First = 1, Last = 2, Midle = 3 };

        private SyncLevelAndFilling _syncLevelAndFilling;
        private StateItemInList _stateInList;
        
        public SyncLevelAndFilling syncLevelAndFilling
        {
            get
            {
                return _syncLevelAndFilling;
            }
            set
            {
                _syncLevelAndFilling = value;
            }
        }

        public StateItemInList stateInList
        {
            get
            {
                return _stateInList;
            }
            set
            {
                _stateInList = value;
            }
        }

        public FillingSyncs()
        {
            syncLevelAndFilling = new SyncLevelAndFilling();
            stateInList = StateItemInList.No;
        }
    }
}
