/*
 * Maps rows of the controller_users table, each linking a controller to a user, and exposes the
 * linked user's name, limits and deletion text as read-only pass-throughs.
 */
using System.Data.Linq.Mapping;

namespace Fendevik.Reports.DataModel
{
    [Table(Name = "controller_users")]
    public class UserInController
    {
        /// <summary>
        /// Has no Column attribute, so this flag is not stored in the table.
        /// </summary>
        private bool _Checked;
        public bool Checked { get => _Checked; set => _Checked = value; }

        private long _Id;
        [Column(Name = "id", IsPrimaryKey = true)]
        public long Id { get => _Id; set => _Id = value; }
        private long _ControllerId;
        [Column(Name = "id_controller")]
        public long ControllerID { get => _ControllerId; set => _ControllerId = value; }
        private long _UserId;
        [Column(Name = "id_user")]
        public long UserID { get => _UserId; set => _UserId = value; }

        private System.Data.Linq.EntityRef<User> _User;
        /// <summary>
        /// Loads the User whose primary key equals UserID.
        /// </summary>
        [Association(Storage = "_User", ThisKey = "UserID")]
        public User User
        {
            get { return this._User.Entity; }
            set { this._User.Entity = value; }
        }

        /// <summary>
        /// These getters read through User, so they throw if no user is linked.
        /// </summary>
        public string FullName { get { return this.User.FullName; } }
        public int DayLimit { get { return this.User.DayLimit; } }
        public int MonthLimit { get { return this.User.MonthLimit; } }
        public string DeletedStr { get { return this.User.DeletedStr; } }
    }
}
