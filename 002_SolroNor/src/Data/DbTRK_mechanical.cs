/*
 * Maps one row of trk_mechanical, the settings of one mechanical fuel dispenser on a controller,
 * through BLToolkit attributes. The columns go in groups: flow sensor and its impulses, pump, gate
 * and slowing valves, the volumes near start and stop, button, dose limits, hatch, four generic
 * inputs, and the "Svoy club" server settings. Every column but the two server names is NotNull.
 * Clone copies every property at once, which lets a caller change a copy and keep the loaded
 * values untouched.
 */
using System;
using System.ComponentModel;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;

namespace SolroNor.Data
{
    /// <summary>
    /// Настройки механической ТРК контроллера: датчик расхода, насос, клапаны, кнопки, дозы, "Свой клуб".
    /// </summary>
    [TableName("trk_mechanical")]
    public class DbTRK_mechanical
    {
        /// <summary>
        /// Id is the key and is never written on update.
        /// </summary>
        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        /// <summary>
        /// IdController ties this row to its controller, and nothing in the class stops several
        /// rows from sharing one controller.
        /// </summary>
        [MapField("id_controller"), NotNull]
        public long IdController { get; set; }

        /// <summary>
        /// Used is a long code rather than a bool, so any value, not just 0 or 1, can be stored.
        /// </summary>
        [MapField("used"), NotNull]
        public long Used { get; set; }

        [MapField("type_trk"), NotNull]
        public long TypeTRK { get; set; }

        [MapField("fuel_type"), NotNull]
        public long FuelType { get; set; }

        [MapField("flow_sensor_type"), NotNull]
        public long FlowSensorType { get; set; }

        [MapField("flow_sensor_counter_type"), NotNull]
        public long FlowSensorCounterType { get; set; }

        [MapField("flow_sensor_input1"), NotNull]
        public long FlowSensorInput1 { get; set; }

        [MapField("flow_sensor_input2"), NotNull]
        public long FlowSensorInput2 { get; set; }

        [MapField("flow_sensor_impulse_first_time"), NotNull]
        public long FlowSensorImpulseFirstTime { get; set; }

        [MapField("flow_sensor_impulse_next_time"), NotNull]
        public long FlowSensorImpulseNextTime { get; set; }

        /// <summary>
        /// FlowSensorImpulseLength is the only double in the sensor group; the impulse times and
        /// counts beside it are whole numbers.
        /// </summary>
        [MapField("flow_sensor_impulse_length"), NotNull]
        public double FlowSensorImpulseLength { get; set; }

        [MapField("impulse_count"), NotNull]
        public long ImpulseCount { get; set; }

        [MapField("adjusting_factor"), NotNull]
        public long AdjustingFactor { get; set; }

        [MapField("stop_if_error_flow_sensor"), NotNull]
        public long StopIfErrorFlowSensor { get; set; }

        [MapField("pump_type_control"), NotNull]
        public long PumpTypeControl { get; set; }

        [MapField("pump_control_output"), NotNull]
        public long PumpControlOutput { get; set; }

        [MapField("pump_start_delay"), NotNull]
        public long PumpStartDelay { get; set; }

        [MapField("delay_doze_stop_after_pump_off"), NotNull]
        public long DelayDozeStopAfterPumpOff { get; set; }

        [MapField("valve_gate_type"), NotNull]
        public long ValveGateType { get; set; }

        [MapField("valve_gate_control"), NotNull]
        public long ValveGateControl { get; set; }

        [MapField("valve_gate_output"), NotNull]
        public long ValveGateOutput { get; set; }

        [MapField("valve_decrease_type"), NotNull]
        public long ValveDecreaseType { get; set; }

        [MapField("valve_decrease_control"), NotNull]
        public long ValveDecreaseControl { get; set; }

        [MapField("valve_decrease_output"), NotNull]
        public long ValveDecreaseOutput { get; set; }

        /// <summary>
        /// VolumeAfterStart and VolumeBeforeStop are double while DozeMin and DozeMax are long, so
        /// fractional volumes fit only in these two.
        /// </summary>
        [MapField("volume_after_start"), NotNull]
        public double VolumeAfterStart { get; set; }

        [MapField("volume_before_stop"), NotNull]
        public double VolumeBeforeStop { get; set; }

        [MapField("button_type"), NotNull]
        public long ButtonType { get; set; }

        [MapField("button_input"), NotNull]
        public long ButtonInput { get; set; }

        [MapField("button_duration"), NotNull]
        public long ButtonDuration { get; set; }

        [MapField("doze_min"), NotNull]
        public long DozeMin { get; set; }

        [MapField("doze_max"), NotNull]
        public long DozeMax { get; set; }

        [MapField("time_show_last_doze"), NotNull]
        public long TimeShowLastDoze { get; set; }

        [MapField("hatch_open_type"), NotNull]
        public long HatchOpenType { get; set; }

        [MapField("hatch_open_input"), NotNull]
        public long HatchOpenInput { get; set; }

        /// <summary>
        /// IN_1 to IN_4 are plain long settings, one per generic input, with no meaning set by this
        /// class.
        /// </summary>
        [MapField("in_1"), NotNull]
        public long IN_1 { get; set; }

        [MapField("in_2"), NotNull]
        public long IN_2 { get; set; }

        [MapField("in_3"), NotNull]
        public long IN_3 { get; set; }

        [MapField("in_4"), NotNull]
        public long IN_4 { get; set; }

        /// <summary>
        /// InterfacePanel is a byte, so values above 255 can't be stored in it.
        /// </summary>
        [MapField("interface_panel"), NotNull]
        public byte InterfacePanel { get; set; }

        [MapField("on_ind_and_key"), NotNull]
        public long OnIndAndKey { get; set; }

        [MapField("count_dispenser"), NotNull]
        public long CountDispenser { get; set; }

        [MapField("summator"), NotNull]
        public long Summator { get; set; }

        [MapField("count_change_k"), NotNull]
        public long CountChangeK { get; set; }

        /// <summary>
        /// address_flowrate keeps the column's own spelling as its property name, unlike every
        /// other property here.
        /// </summary>
        [MapField("address_flowrate"), NotNull]
        public long address_flowrate { get; set; }

        /// <summary>
        /// The Svoy club settings use short, byte and int types that match the narrower column
        /// sizes.
        /// </summary>
        [MapField("svoy_club_fuel_type"), NotNull]
        public short SvoyClubFuelType { get; set; }

        [MapField("svoy_club_currency"), NotNull]
        public byte SvoyClubCurrency { get; set; }

        /// <summary>
        /// The two server addresses are the only columns without NotNull, so either may be null;
        /// each has its own port column.
        /// </summary>
        [MapField("svoy_club_server1")]
        public string SvoyClubServer1 { get; set; }

        [MapField("svoy_club_port1"), NotNull]
        public int SvoyClubPort1 { get; set; }

        [MapField("svoy_club_server2")]
        public string SvoyClubServer2 { get; set; }

        [MapField("svoy_club_port2"), NotNull]
        public int SvoyClubPort2 { get; set; }

        [MapField("svoy_club_service_point_number"), NotNull]
        public int SvoyClubServicePointNumber { get; set; }

        [MapField("svoy_club_settings_interface_user"), NotNull]
        public int SvoyClubSettingsInterfaceUser { get; set; }

        /// <summary>
        /// Both timeouts are bytes, which limits each one to 0 through 255.
        /// </summary>
        [MapField("svoy_club_timeout_connection"), NotNull]
        public byte SvoyClubTimeoutConnection { get; set; }

        [MapField("svoy_club_timeout_show_error"), NotNull]
        public byte SvoyClubTimeoutShowError { get; set; }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, but every property is a value type or an immutable
        /// string, so editing the copy never changes the original; the result is object and has to
        /// be cast back to DbTRK_mechanical.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
