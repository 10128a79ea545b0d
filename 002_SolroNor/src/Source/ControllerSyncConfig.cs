/*
 * Holds the sync choices for a controller, each a three-state value, plus a flag for writing
 * limits alone. Constructors preset the choices from a user type or for a limits-only write, and
 * the Disable methods set one item to Disabled afterwards.
 */
namespace SolroNor.Source
{
    public class ControllerSyncConfig
    {
        /// <summary>
        /// True is 0, so any CheckBox field that a constructor does not assign reads as True.
        /// </summary>
        public enum CheckBox
        {
            True = 0,
            False = 1,
            Disabled = 2
        }
        /// <summary>
        /// Конфигурация контроллера(True/False/Disabled) 
        /// </summary>
        public CheckBox ControllerConfig;
        /// <summary>
        /// Синхронизация времени(True/False/Disabled) 
        /// </summary>
        public CheckBox SyncTime;
        /// <summary>
        /// Синхронизация пользователей(True/False/Disabled) 
        /// </summary>
        public CheckBox SyncUsersLimits;
        /// <summary>
        /// Записать калибровочную таблицу(True/False/Disabled) 
        /// </summary>
        public CheckBox WriteLmTables;
        /// <summary>
        /// Записать только лимиты
        /// </summary>
        public bool WriteOnlyLimits;

        /// <summary>
        /// Every CheckBox starts as True and WriteOnlyLimits as false.
        /// </summary>
        public ControllerSyncConfig() { }

        public ControllerSyncConfig(bool onlyLimits)
        {
            ControllerConfig = CheckBox.False;
            SyncTime = CheckBox.False;
            SyncUsersLimits = CheckBox.False;
            WriteLmTables = CheckBox.False;
            WriteOnlyLimits = true;
        }

        public void DisableUserFalse()
        {
            SyncUsersLimits = CheckBox.Disabled;
        }

        public void DisableLmTable()
        {
            WriteLmTables = CheckBox.Disabled;
        }

        /// <summary>
        /// Only user types 2 and 3 set the CheckBox fields: type 2 turns on config and time sync,
        /// and type 3 marks everything Disabled except user limits. Any other value, such as 1,
        /// leaves all four as True.
        /// </summary>
        public ControllerSyncConfig(long UserType)
        {
            if (UserType == 2)
            {
                ControllerConfig = CheckBox.True;
                SyncTime = CheckBox.True;
                SyncUsersLimits = CheckBox.False;
                WriteLmTables = CheckBox.False;
            }
            if (UserType == 3)
            {
                ControllerConfig = CheckBox.Disabled;
                SyncTime = CheckBox.Disabled;
                SyncUsersLimits = CheckBox.True;
                WriteLmTables = CheckBox.Disabled;
            }
            WriteOnlyLimits = false;
        }
    }
}
