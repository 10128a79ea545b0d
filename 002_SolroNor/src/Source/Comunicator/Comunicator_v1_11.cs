/*
 * Extends Comunicator_v1_10 with organization-aware user lists and organization price writes.
 * MakeUserList walks the given organizations in order and collects their users and then their
 * vehicles linked to this controller. Each entry is tagged with that organization's position as
 * PriceIndex. WriteOrganizations pads the organization list to the controller's capacity and sends
 * it in batches of twenty, so each PriceIndex refers to the organization's slot on the controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolroNor.Data;
using SolroNor.Utils.Protocol;
using SolroNor.Utils;
using BLToolkit.Data.Linq;
using System.Resources;
using SolroNor.Source.Comunicator;
using SolroNor.Source.Notification;
using SolroNor.Source.Utils;


namespace SolroNor.Source.Comunicator
{
    class Comunicator_v1_11 : Comunicator_v1_10
    {
        public Comunicator_v1_11(DbController controller, FendevikProtocol protocol, ResourceManager loc)
            : base(controller, protocol, loc) { }

        /// <summary>
        /// The result is grouped by organization in list order; within a group, users sorted by Id
        /// come first, then vehicles sorted by Id.
        /// </summary>
        public override List<ControllerUser> MakeUserList(List<OrganizationPrice> orgs, ControllerSoftwareVersion version = null)
        {
            List<ControllerUser> userList = new List<ControllerUser>();
            ushort idx = 0;
            using (var _db = new FendevikDB())
            {
                foreach (OrganizationPrice org in orgs)
                {

                    // Joins users to this controller through ControllerUsers and keeps only rows
                    // whose IsDeleted is nonzero.
                    foreach (var user in from u in _db.Users
                                         from cu in _db.ControllerUsers
                                         where u.IsDeleted != 0
                                           && this._controller.Id == cu.IdController
                                           && u.Id == cu.IdUser
                                           && u.IdOrg == org.Id
                                         orderby u.Id
                                         select u)
                    {
                        ControllerUser conUser = new ControllerUser();
                        conUser.SetFromDataBase(user, false);
                        // PriceIndex is the organization's position in orgs, matching the slot
                        // WriteOrganizations gives it.
                        conUser.PriceIndex = idx;
                        userList.Add(conUser);
                    }

                    // Vehicles are matched through ControllerCars with the same IsDeleted rule as
                    // users.
                    foreach (var car in from car in _db.Cars
                                        from cc in _db.ControllerCars
                                        where car.IsDeleted != 0
                                         && cc.IdCar == car.Id
                                         && cc.IdController == this._controller.Id
                                         && car.IdOrg == org.Id
                                        orderby car.Id
                                        select car)
                    {

                        ControllerUser conUser = new ControllerUser();
                        conUser.SetFromDataBaseCar(car);
                        conUser.PriceIndex = idx;
                        userList.Add(conUser);
                    }
                    // Advances for every organization, even one with no users or vehicles, so
                    // indexes stay aligned with list positions.
                    idx += 1;
                }
            }
            return userList;
        }

        /// <summary>
        /// Always returns true; each batch is written starting at its index times twenty.
        /// </summary>
        public override bool WriteOrganizations(INotifier notifier, List<OrganizationPrice> orgList, int maxCountOrgs)
        {
            _logger.Info("Начало записи списка цен организаций");
            // Pads the caller's list in place with default entries, so all maxCountOrgs slots are
            // written and unused ones are blanked; a longer list has only its first maxCountOrgs
            // entries sent.
            for (int i = orgList.Count(); i < maxCountOrgs; i++)
            {
                orgList.Add(new OrganizationPrice());
            }
            // Organizations per GroupSetConfigOrganization call.
            int count = 20;
            for (int i = 0; i < (maxCountOrgs / count); i++)
            {
                string state = String.Format(_loc.GetString("OrgsConfigWrite") + " ({0} " + _loc.GetString("from") + " {1})",
                                                        (i * count),
                                                        maxCountOrgs);
                notifier.ReportProgress(i * count * 100 / maxCountOrgs, state);

                OrganizationPrice[] localOrgs = new OrganizationPrice[count];
                for (int j = 0; j < count; j++)
                {
                    localOrgs[j] = orgList[i * count + j];
                }
                _protocol.GroupSetConfigOrganization(i * count, count, localOrgs);
            }
            // Remainder batch; for example, 50 slots give batches at 0 and 20, then 10 entries
            // from slot 40.
            if ((maxCountOrgs % count) != 0)
            {
                int iter2 = maxCountOrgs / count;
                int lastCount = maxCountOrgs % count;

                string state = String.Format(_loc.GetString("OrgsConfigWrite") + " ({0} " + _loc.GetString("from") + " {1})",
                                                        (iter2 * count),
                                                        maxCountOrgs);
                notifier.ReportProgress((iter2 * count + 1) * 100 / maxCountOrgs, state);

                OrganizationPrice[] localOrgs = new OrganizationPrice[lastCount];
                for (int i = 0; i < lastCount; i++)
                    localOrgs[i] = orgList[iter2 * count + i];
                _protocol.GroupSetConfigOrganization(iter2 * count, lastCount, localOrgs);
            }

            _logger.Info("Cписок цен для организаций передан на контроллер.");
            return true;
        }
    }

}
