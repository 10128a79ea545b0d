/*
 * An abstract base that keeps a DbController and a FendevikProtocol_v2 for subclasses to share,
 * both given to the constructor. Each virtual operation here is a default that does nothing. Void
 * methods return at once, and list-returning methods give back a new empty list. GetUsersAllFromDb
 * returns false with empty out lists. Subclasses can override only the operations they support.
 */
using System.Collections.Generic;
using SolroNor.Data;
using SolroNor.Source.Utils2.Protocol;
using SolroNor.Source.Utils2.Structs;

namespace SolroNor.Source.Utils2.Communicator
{
    public abstract class Commutator
    {
        #region Поля

		/// <summary>
		/// Set once in the constructor and not null-checked here.
		/// </summary>
		protected DbController _controller;

        protected FendevikProtocol_v2 _protocol;

        #endregion

        #region Конструкторы, деструкторы

        public Commutator(DbController controller, FendevikProtocol_v2 protocol)
        {
            _controller = controller;
            _protocol = protocol;
        }

        #endregion

        #region Реализация методов

        public virtual void GetJournal(IProgress progress, DbTRK_mechanical mech, List<FendevikDbSmartTRK> smart)
        {
        }

        public virtual void GetGradTable(IProgress progress, int indexLevelMeter, DbLevelMeters info, out List<uint> ListVolume)
        {
            // C# requires an out parameter to be assigned, so callers get an empty list rather
            // than null when this is not overridden.
            ListVolume = new List<uint>();
        }

        public virtual void SetGradTable(IProgress progress, DbLevelMeters levelMeter, List<uint> listVolume)
        {
        }

        public virtual List<string> WriteUserLimitAll(IProgress progress, int maxCountUsers)
        {
            return new List<string>();
        }

        /// <summary>
        /// A false return means nothing was read. All three out lists are still assigned empty, so
        /// callers can iterate them safely.
        /// </summary>
        public virtual bool GetUsersAllFromDb(out List<UserConfig_v2> listConfigUsers,
            out List<UserLimit_v2> listLimitUsers,
            out List<UserTC> listNeed)
        {
            listNeed = new List<UserTC>();
            listConfigUsers = new List<UserConfig_v2>();
            listLimitUsers = new List<UserLimit_v2>();
            return false;
        }

        public virtual void WriteOrganizations(IProgress progress, int maxCountOrgs, uint hash)
        {
        }

        public virtual List<string> IsCheckOrgsAndUsers(List<UserConfig_v2> listConfigUsers)
        {
            return new List<string>();
        }

        public virtual void FillingLimitsOnWriter(List<DbFillings> listFillings)
        {
        }

        public virtual void RecalcLimit(IProgress progress)
        {
        }

        public virtual void Close()
        {
        }

        #endregion
    }
}
