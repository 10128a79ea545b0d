using BLToolkit.Mapping;
using BLToolkit.DataAccess;

namespace SolroNor.Data
{
    /// <summary>
    /// Link row between an organisation and a controller. Each row pairs one IdOrg with one
    /// IdController.
    /// </summary>
    [TableName("controller_orgs")]
	public class DbControllerOrgs
    {
		#region Field
        /// <summary>
        /// ID в таблице CONTROLLER_ORGS
        /// </summary>
        [MapField("id"), PrimaryKey, NonUpdatable]
        public long Id { get; set; }

        /// <summary>
        /// ID организации
        /// </summary>
        [MapField("id_org"), NotNull]
        public long IdOrg { get; set; }

        /// <summary>
        /// ID контроллера
        /// </summary>
        [MapField("id_controller"), NotNull]
        public long IdController { get; set; }
        #endregion
    }
}
