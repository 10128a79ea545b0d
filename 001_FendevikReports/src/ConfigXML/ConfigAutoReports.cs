/*
 * Turns the selections made on a report panel into a new ConfigConfiguration that describes a
 * saved report setup. Each *ReportSaveConfig method reads the checked items from its panel, joins
 * their Ids into comma-terminated strings, and passes them to Config in the positional slot for
 * that report kind, with empty strings in the slots that kind does not use. Config copies the
 * arguments onto a fresh object. The caller's method then stores that object in the config
 * property and returns it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Fendevik.Reports.ReportsPanel;

namespace Fendevik.Reports.ConfigXML
{
    public class ConfigAutoReports
    {
        /// <summary>
        /// Holds the object from the most recent *ReportSaveConfig call and is replaced on every
        /// such call; Config itself builds a local object and does not assign this property.
        /// </summary>
        public Fendevik.Reports.DataModel.ConfigConfiguration config { get; set; }

        /// <summary>
        /// The only builder that forwards the caller's is_all flag; the other builders always pass
        /// false.
        /// </summary>
        public Fendevik.Reports.DataModel.ConfigConfiguration UserReportSaveConfig(long id, int typeConfig, DataAccessManager dbManager, PanelUser panelUser, string NameConfig, int currentIdOrg, bool is_all)
        {

            IList<Fendevik.Reports.DataModel.Controller> c = panelUser.GetCheckedControllers(dbManager); //Собираем в обьект Controller(Класс содержит  в себе информациу о Controller, Name и ID) выбраные контроллеры в дереве
            IList<Fendevik.Reports.DataModel.User> list_user = panelUser.GetConfigUser().ToList(); // Собираем обьекты User
            // Each Id is followed by a comma, including the last, so controllers 3 and 7 give
            // "3,7," and an empty selection gives "".
            String str_id_Configs = "";
            for (int i = 0; i < c.Count; i++)
            {
                str_id_Configs += c[i].Id.ToString() + ",";
            }
            String str_id_users = "";
            for (int i = 0; i < list_user.Count; i++)
            {
                str_id_users += list_user[i].Id.ToString() + ",";
            }
            // Users go in the idUser slot and controllers in idControllers, with the panel's
            // NameOrg and nameGroup as filters and IdSum fixed at 0; if is_all is true, Config
            // discards both Id lists.
            config = Config(id, NameConfig, typeConfig, str_id_users, str_id_Configs, "", "", "", "", "", panelUser.NameOrg, panelUser.nameGroup, 0, currentIdOrg,
                is_all);
            return config;
        }

        /// <summary>
        /// Same pattern as the user builder, but the third Id list holds cars and is_all is always
        /// false.
        /// </summary>
        public Fendevik.Reports.DataModel.ConfigConfiguration CarsReportSaveConfig(long id, int typeConfig, DataAccessManager dbManager, PanelCarsSum panelCars, string NameConfig, int currentIdOrg
            )
        {
            IList<Fendevik.Reports.DataModel.Controller> c = panelCars.GetCheckedControllers(dbManager); //Собираем в обьект Controller(Класс содержит  в себе информациу о Controller, Name и ID) выбраные контроллеры в дереве
            IList<Fendevik.Reports.DataModel.Car> list_car = panelCars.GetConfigCars().ToList();
            String str_id_Configs = "";
            for (int i = 0; i < c.Count; i++)
            {
                str_id_Configs += c[i].Id.ToString() + ",";
            }
            String str_id_cars = "";
            for (int i = 0; i < list_car.Count; i++)
            {
                str_id_cars += list_car[i].Id.ToString() + ",";
            }
            // Controllers fill idControllers and cars fill idCars, while idUser stays empty.
            config = Config(id, NameConfig, typeConfig, "", str_id_Configs, str_id_cars, "", "", "", "", panelCars.NameOrg, panelCars.nameGroup, 0, currentIdOrg,
                false);
            return config;
        }
        /// <summary>
        /// Organization Ids go in the idOrgs slot, and the organization-name filter is saved as an
        /// empty string; only the group name comes from the panel.
        /// </summary>
        public Fendevik.Reports.DataModel.ConfigConfiguration OrgsReportSaveConfig(long id, int typeConfig, DataAccessManager dbManager, PanelOrgs panelOrgs, string NameConfig, int currentIdOrg
            )
        {

            IList<Fendevik.Reports.DataModel.Controller> c = panelOrgs.GetCheckedControllers(dbManager); //Собираем в обьект Controller(Класс содержит  в себе информациу о Controller, Name) выбраные контроллеры в дереве
            IList<Fendevik.Reports.DataModel.Organization> list_orgs = panelOrgs.GetConfigOrgs().ToList();
            String str_id_Configs = "";
            for (int i = 0; i < c.Count; i++)
            {
                str_id_Configs += c[i].Id.ToString() + ",";
            }
            String str_id_orgs = "";
            for (int i = 0; i < list_orgs.Count; i++)
            {
                str_id_orgs += list_orgs[i].Id.ToString() + ",";
            }
            config = Config(id, NameConfig, typeConfig, "", str_id_Configs, "", str_id_orgs, "", "", "", "", panelOrgs.nameGroup, 0, currentIdOrg,
                false);
            return config;
        }
        /// <summary>
        /// Reads the same panel data as OrgsReportSaveConfig but puts the organization Ids in the
        /// IdOrgSums slot and passes IdSum through, so the two saved configs differ in OrgSum
        /// versus OrgsID.
        /// </summary>
        public Fendevik.Reports.DataModel.ConfigConfiguration SumOrgsReportSaveConfig(long id, int typeConfig, DataAccessManager dbManager, PanelOrgs panelOrgs, string NameConfig, int IdSum, int currentIdOrg
            )
        {

            IList<Fendevik.Reports.DataModel.Controller> c = panelOrgs.GetCheckedControllers(dbManager); //Собираем в обьект Controller(Класс содержит  в себе информациу о Controller, Name) выбраные контроллеры в дереве
            IList<Fendevik.Reports.DataModel.Organization> list_orgs = panelOrgs.GetConfigOrgs().ToList();
            String str_id_Configs = "";
            for (int i = 0; i < c.Count; i++)
            {
                str_id_Configs += c[i].Id.ToString() + ",";
            }
            String str_id_orgs = "";
            for (int i = 0; i < list_orgs.Count; i++)
            {
                str_id_orgs += list_orgs[i].Id.ToString() + ",";
            }
            config = Config(id, NameConfig, typeConfig, "", str_id_Configs, "", "", str_id_orgs, "", "", "", panelOrgs.nameGroup, IdSum, currentIdOrg,
                false);
            return config;
        }
        /// <summary>
        /// Needs no DataAccessManager because no controllers are read; only organizations are
        /// collected, and they go in the IdOrgTransactions slot.
        /// </summary>
        public Fendevik.Reports.DataModel.ConfigConfiguration TransactionReportSaveConfig(long id, int typeConfig, PanelPrice panelPrice, string NameConfig, int currentIdOrg
            )
        {

            IList<Fendevik.Reports.DataModel.Organization> list_orgs = panelPrice.GetConfigOrgs().ToList();
            String str_id_orgs = "";
            for (int i = 0; i < list_orgs.Count; i++)
            {
                str_id_orgs += list_orgs[i].Id.ToString() + ",";
            }
            config = Config(id, NameConfig, typeConfig, "", "", "", "", "", str_id_orgs, "", "", "", 0, currentIdOrg,
                false);
            return config;
        }
        /// <summary>
        /// Stores only checked tank Ids, in the IdTanks slot; both name filters and all the other
        /// Id lists are empty.
        /// </summary>
        public Fendevik.Reports.DataModel.ConfigConfiguration TanksReportSaveConfig(long id, int typeConfig, PanelTanks panelTanks, string NameConfig, int currentIdOrg
          )
        {
            IList<Fendevik.Reports.DataModel.Tank> tanks = panelTanks.GetCheckedTanks().ToList();
            String str_id_tanks = "";
            for (int i = 0; i < tanks.Count; i++)
            {
                str_id_tanks += tanks[i].Id.ToString() + ",";
            }
            config = Config(id, NameConfig, typeConfig, "", "", "", "", "", "", str_id_tanks, "", "", 0, currentIdOrg,
                false);
            return config;
        }
        /// <summary>
        /// Copies each argument to the property of the same meaning; the order of these string
        /// parameters must match the calls above, since they are all strings and a swapped slot
        /// still compiles.
        /// </summary>
        public Fendevik.Reports.DataModel.ConfigConfiguration Config(long Id, string Name, long typeConfig, string idUser,
                                                                string idControllers, string idCars,
                                                                   string idOrgs, string IdOrgSums, string IdOrgTransactions, 
                                                                   string IdTanks, string nameOrgFilter, string nameGrpoup, int IdSum, int currentIdOrg, bool Is_all)
        {
            Fendevik.Reports.DataModel.ConfigConfiguration config = new Fendevik.Reports.DataModel.ConfigConfiguration();
            // An Id of 0 leaves the new object's Id at its default, so 0 marks a config that has
            // no existing Id.
            if (Id != 0)
            {
                config.Id = Id;
            }
            config.NameConfig = Name;
            config.TypeReports = typeConfig;
            // When Is_all is true, is_all becomes 1 and the user and controller lists are stored
            // as empty strings whatever the caller passed; the other lists are stored either way.
            if (!Is_all)
            {
                config.is_all = 0;
                config.UsersID = idUser;
                config.ControllersID = idControllers;
            }
            else
            {
                config.is_all = 1;
                config.UsersID = "";
                config.ControllersID = "";
            }
            config.CarsID = idCars;
            config.OrgsID = idOrgs;
            config.OrgSum = IdOrgSums;
            config.OrgIDTransaction = IdOrgTransactions;
            config.NameOrgFilter = nameOrgFilter;
            config.NameGroupFilter = nameGrpoup;
            config.IdFilterSum = IdSum;
            config.OrgConfigID = currentIdOrg;
            config.TankID = IdTanks;
            return config;
        }

    }
}
