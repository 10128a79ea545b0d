/*
 * Maps one trk_smart row holding the settings of a smart dispenser on a controller, bound to
 * columns only through BLToolkit attributes. Every setting is a long column, so the class carries
 * only plain numbers, and Clone gives a fully independent copy for editing.
 */
using System;
using System.ComponentModel;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;

namespace SolroNor.Data
{
    /// <summary>
    /// Настройки "умных" ТРК контроллера (адреса, тип, связь, виды топлива по рукавам).
    /// </summary>
    [TableName("trk_smart")]
    public class FendevikDbSmartTRK
    {
        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        [MapField("id_controller"), NotNull]
        public long IdController { get; set; }

        /// <summary>
        /// Номер ТРК на контроллере: по нему упорядочиваются ТРК контроллера
        /// </summary>
        [MapField("index_dispenser"), NotNull]
        public long IndexDispenser { get; set; }

        [MapField("type"), NotNull]
        public long Type { get; set; }

        [MapField("sub_type"), NotNull]
        public long SubType { get; set; }

        [MapField("version"), NotNull]
        public long Version { get; set; }

        [MapField("interface_trk"), NotNull]
        public long InterfaceTrk { get; set; }

        /// <summary>
        /// These are the serial line parameters of the dispenser link, kept as numbers rather than
        /// enum values.
        /// </summary>
        [MapField("speed"), NotNull]
        public long Speed { get; set; }

        [MapField("data_bits"), NotNull]
        public long DataBits { get; set; }

        [MapField("stop_bits"), NotNull]
        public long StopBits { get; set; }

        [MapField("parity"), NotNull]
        public long Parity { get; set; }

        /// <summary>
        /// There are eight dispenser address columns, from the unsuffixed Address through Address8.
        /// </summary>
        [MapField("address"), NotNull]
        public long Address { get; set; }

        [MapField("address2"), NotNull]
        public long Address2 { get; set; }

        [MapField("address3"), NotNull]
        public long Address3 { get; set; }

        [MapField("address4"), NotNull]
        public long Address4 { get; set; }

        [MapField("address5"), NotNull]
        public long Address5 { get; set; }

        [MapField("address6"), NotNull]
        public long Address6 { get; set; }

        [MapField("address7"), NotNull]
        public long Address7 { get; set; }

        [MapField("address8"), NotNull]
        public long Address8 { get; set; }

        /// <summary>
        /// CountParty sits next to the two AddressParty columns, and CountTypeFuel next to the
        /// eight FuelType columns; the class does not tie the counts to how many of those columns
        /// are filled.
        /// </summary>
        [MapField("count_party"), NotNull]
        public long CountParty { get; set; }

        [MapField("address_party1"), NotNull]
        public long AddressParty1 { get; set; }

        [MapField("address_party2"), NotNull]
        public long AddressParty2 { get; set; }

        [MapField("count_type_fuel"), NotNull]
        public long CountTypeFuel { get; set; }

        /// <summary>
        /// FuelType1 through FuelType8 are separate columns rather than a list, so code that walks
        /// them has to name each property.
        /// </summary>
        [MapField("fuel_type1"), NotNull]
        public long FuelType1 { get; set; }

        [MapField("fuel_type2"), NotNull]
        public long FuelType2 { get; set; }

        [MapField("fuel_type3"), NotNull]
        public long FuelType3 { get; set; }

        [MapField("fuel_type4"), NotNull]
        public long FuelType4 { get; set; }

        [MapField("fuel_type5"), NotNull]
        public long FuelType5 { get; set; }

        [MapField("fuel_type6"), NotNull]
        public long FuelType6 { get; set; }

        [MapField("fuel_type7"), NotNull]
        public long FuelType7 { get; set; }

        [MapField("fuel_type8"), NotNull]
        public long FuelType8 { get; set; }

        /// <summary>
        /// The operating mode settings, including the start-button option, are stored as numeric
        /// columns, and no ranges are checked here.
        /// </summary>
        [MapField("mode_filling"), NotNull]
        public long ModeFilling { get; set; }

        [MapField("mode_rfid"), NotNull]
        public long ModeRfid { get; set; }

        [MapField("mode_topaz20"), NotNull]
        public long ModeTopaz20 { get; set; }

        [MapField("run_from_start_button"), NotNull]
        public long RunFromStartButton { get; set; }

        [MapField("reserve"), NotNull]
        public long Reserve { get; set; }

        /// <summary>
        /// This is a shallow copy, but with only long members it is fully independent of the
        /// original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
