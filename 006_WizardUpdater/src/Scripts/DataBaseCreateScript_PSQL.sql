-- SolroNor: схема базы данных PostgreSQL (новая база). Выполняется мастером WizardUpdater
-- (ресурс WizardUpdater.Scripts.DataBaseCreateScript_PSQL.sql) одной командой, затем update_views_fendevik.sql.
-- Таблицы и столбцы - по классам-отображениям программы (TableName/MapField, PrimaryKey, NonUpdatable/Identity)
-- и запросам самой программы. Даты хранятся в ticks (bigint). Ключ id - bigserial: программа вставляет строки без id.
-- Текстовые столбцы допускают NULL: программа пишет строки объектов как есть, а строковые поля новых объектов - null.
-- Версия структуры 5.19 - последняя, которую знает мастер (DbInitManager.VersionsNew).

CREATE SCHEMA IF NOT EXISTS data;

-- FendevikServerDbVersion, DbVersions
CREATE TABLE data.db_version (
    "name" text,
    "major" integer NOT NULL DEFAULT 0,
    "minor" integer NOT NULL DEFAULT 0
);

-- FendevikDbJournalMessage_v2
CREATE TABLE journal_v2 (
    id bigserial PRIMARY KEY,
    "idController" bigint NOT NULL DEFAULT 0,
    "idMessage" bigint NOT NULL DEFAULT 0,
    "codeError" bigint NOT NULL DEFAULT 0,
    "timeInSecond" bigint NOT NULL DEFAULT 0,
    "array_data" bytea
);

-- FendevikDbLinkType
CREATE TABLE link_type (
    id bigserial PRIMARY KEY,
    "type" bigint NOT NULL DEFAULT 0,
    "name" text,
    "comport_name" text,
    "comport_speed" bigint,
    "server_addr" text,
    "server_port" bigint,
    "server_user_name" text,
    "server_user_passwd" text
);

-- FendevikDbGroupTanks
CREATE TABLE group_tanks (
    id bigserial PRIMARY KEY,
    "name" text
);

-- FendevikDbGroups
CREATE TABLE group_controllers (
    id bigserial PRIMARY KEY,
    "name" text
);

-- FendevikDbControllerEvent
CREATE TABLE event_data (
    id bigserial PRIMARY KEY,
    "id_controller" bigint NOT NULL DEFAULT 0,
    "event_date_time" bigint NOT NULL DEFAULT 0,
    "event_type" bigint NOT NULL DEFAULT 0,
    "event_in" bigint NOT NULL DEFAULT 0
);

-- FendevikDbGsmLogger
CREATE TABLE gsm_modem_logger (
    id bigserial PRIMARY KEY,
    "id_controller" bigint NOT NULL DEFAULT 0,
    "id_message" bigint NOT NULL DEFAULT 0,
    "date_time" bigint NOT NULL DEFAULT 0,
    "type_major" bigint NOT NULL DEFAULT 0,
    "type_minor" bigint NOT NULL DEFAULT 0,
    "error" bigint NOT NULL DEFAULT 0,
    "cme_error" bigint NOT NULL DEFAULT 0,
    "modem_error" bigint NOT NULL DEFAULT 0,
    "state_error" bigint NOT NULL DEFAULT 0,
    "count_error" bigint NOT NULL DEFAULT 0,
    "param1" bigint NOT NULL DEFAULT 0,
    "param2" bigint NOT NULL DEFAULT 0,
    "param3" bigint NOT NULL DEFAULT 0
);

-- FendevikDbJournalReadParams
CREATE TABLE journal_read_params (
    id bigserial PRIMARY KEY,
    "id_controller" bigint NOT NULL DEFAULT 0,
    "date" bigint NOT NULL DEFAULT 0,
    "max_messages" bigint NOT NULL DEFAULT 0,
    "index_last_message" bigint NOT NULL DEFAULT 0,
    "roll" bigint NOT NULL DEFAULT 0
);

-- FendevikDbLevelMeterParams
CREATE TABLE level_meters_params (
    id bigserial PRIMARY KEY,
    "id_level_meter" bigint NOT NULL DEFAULT 0,
    "delay_after_filling" bigint NOT NULL DEFAULT 0,
    "auto_write" bigint NOT NULL DEFAULT 0,
    "volume_down" bigint NOT NULL DEFAULT 0,
    "level_down" bigint NOT NULL DEFAULT 0,
    "destiny_change" bigint NOT NULL DEFAULT 0,
    "temperature_change" bigint NOT NULL DEFAULT 0,
    "wate_level_change" bigint NOT NULL DEFAULT 0,
    "param1" bigint NOT NULL DEFAULT 0,
    "param2" bigint NOT NULL DEFAULT 0,
    "param3" bigint NOT NULL DEFAULT 0,
    "param4" bigint NOT NULL DEFAULT 0,
    "param5" integer NOT NULL DEFAULT 0,
    "param6" bigint NOT NULL DEFAULT 0
);

-- DbLevelMeters
CREATE TABLE level_meters (
    id bigserial PRIMARY KEY,
    "id_controller" bigint NOT NULL DEFAULT 0,
    "number_on_controller" bigint NOT NULL DEFAULT 0,
    "deleted" bigint NOT NULL DEFAULT 0,
    "date_delete" bigint NOT NULL DEFAULT 0,
    "type" bigint NOT NULL DEFAULT 0,
    "address" bigint NOT NULL DEFAULT 0,
    "polling_period" bigint NOT NULL DEFAULT 0,
    "chart_point_max_count" bigint NOT NULL DEFAULT 0
);

-- DbOilDepots
CREATE TABLE oildepots (
    id bigserial PRIMARY KEY,
    "name" text,
    "description" text,
    "latitude" double precision,
    "longitude" double precision,
    "deleted" bigint NOT NULL DEFAULT 0,
    "date_delete" bigint NOT NULL DEFAULT 0
);

-- DbPourings
CREATE TABLE pourings (
    id bigserial PRIMARY KEY,
    "id_section" bigint NOT NULL DEFAULT 0,
    "operation_type" bigint NOT NULL DEFAULT 0,
    "date_time" bigint NOT NULL DEFAULT 0,
    "id_user" bigint NOT NULL DEFAULT 0,
    "operation_source" bigint NOT NULL DEFAULT 0,
    "operation_location" bigint NOT NULL DEFAULT 0,
    "invoice_number" text,
    "invoice_date_time" bigint NOT NULL DEFAULT 0,
    "invoice_volume" double precision NOT NULL DEFAULT 0,
    "invoice_density" double precision NOT NULL DEFAULT 0,
    "invoice_temperature" double precision NOT NULL DEFAULT 0,
    "invoice_mass" double precision NOT NULL DEFAULT 0,
    "start_date_time" bigint NOT NULL DEFAULT 0,
    "start_level" double precision NOT NULL DEFAULT 0,
    "start_volume" double precision NOT NULL DEFAULT 0,
    "start_density" double precision NOT NULL DEFAULT 0,
    "start_temperature" double precision NOT NULL DEFAULT 0,
    "end_date_time" bigint NOT NULL DEFAULT 0,
    "end_level" double precision NOT NULL DEFAULT 0,
    "end_volume" double precision NOT NULL DEFAULT 0,
    "end_density" double precision NOT NULL DEFAULT 0,
    "end_temperature" double precision NOT NULL DEFAULT 0,
    "tank_truck_info" text,
    "tank_truck_driver" text,
    "tank_truck_full_volume" double precision NOT NULL DEFAULT 0,
    "tank_truck_volume" double precision NOT NULL DEFAULT 0,
    "tank_truck_density" double precision NOT NULL DEFAULT 0,
    "fact_litre" double precision NOT NULL DEFAULT 0,
    "fact_kg" double precision NOT NULL DEFAULT 0,
    "fact_density" double precision NOT NULL DEFAULT 0,
    "date_time_corection" bigint NOT NULL DEFAULT 0,
    "price" double precision NOT NULL DEFAULT 0,
    "invoice_volume_delta" double precision,
    "invoice_volume_real" double precision,
    "metre_stick_start" double precision,
    "metre_stick_end" double precision,
    "metre_stick_delta_volume" double precision
);

-- DbFuelsType
CREATE TABLE fuels_type (
    id bigserial PRIMARY KEY,
    "short_name" text,
    "long_name" text,
    "measurement_units" integer NOT NULL DEFAULT 0,
    "extern_code" integer NOT NULL DEFAULT 0,
    "use_in_app" boolean NOT NULL DEFAULT false
);

-- DbTankSections
CREATE TABLE sections (
    id bigserial PRIMARY KEY,
    "id_tank" bigint NOT NULL DEFAULT 0,
    "id_fuels_type" bigint NOT NULL DEFAULT 0,
    "id_level_meter" bigint,
    "height" double precision NOT NULL DEFAULT 0,
    "level_height_low" double precision NOT NULL DEFAULT 0,
    "level_height_up" double precision NOT NULL DEFAULT 0,
    "volume_low" double precision NOT NULL DEFAULT 0,
    "volume_up" double precision NOT NULL DEFAULT 0,
    "volume" double precision NOT NULL DEFAULT 0,
    "id_calibration" bigint,
    "description" text,
    "note" text,
    "level_up" double precision NOT NULL DEFAULT 0,
    "level_low" double precision NOT NULL DEFAULT 0,
    "level_use" boolean NOT NULL DEFAULT false,
    "temperature_up" double precision NOT NULL DEFAULT 0,
    "temperature_low" double precision NOT NULL DEFAULT 0,
    "temperature_use" boolean NOT NULL DEFAULT false,
    "fill_up" double precision NOT NULL DEFAULT 0,
    "fill_low" double precision NOT NULL DEFAULT 0,
    "fill_use" boolean NOT NULL DEFAULT false,
    "all_volume_up" double precision NOT NULL DEFAULT 0,
    "all_volume_low" double precision NOT NULL DEFAULT 0,
    "all_volume_use" boolean NOT NULL DEFAULT false,
    "mass_up" double precision NOT NULL DEFAULT 0,
    "mass_low" double precision NOT NULL DEFAULT 0,
    "mass_use" boolean NOT NULL DEFAULT false,
    "density_low" double precision NOT NULL DEFAULT 0,
    "density_up" double precision NOT NULL DEFAULT 0,
    "density_use" boolean NOT NULL DEFAULT false,
    "fuel_volume_low" double precision NOT NULL DEFAULT 0,
    "fuel_volume_up" double precision NOT NULL DEFAULT 0,
    "fuel_volume_use" boolean NOT NULL DEFAULT false,
    "level_water_low" double precision NOT NULL DEFAULT 0,
    "level_water_up" double precision NOT NULL DEFAULT 0,
    "level_water_use" boolean NOT NULL DEFAULT false,
    "deleted" bigint NOT NULL DEFAULT 0,
    "date_delete" bigint NOT NULL DEFAULT 0,
    "control_level" bigint NOT NULL DEFAULT 0,
    "peak_volume" double precision NOT NULL DEFAULT 0,
    "fuel_balance" double precision NOT NULL DEFAULT 0,
    "fuel_balance_controller" double precision NOT NULL DEFAULT 0,
    "date_read_controller" bigint NOT NULL DEFAULT 0,
    "volume_low_invoice" bigint NOT NULL DEFAULT 0,
    "volume_delta" bigint NOT NULL DEFAULT 0,
    "number_section" bigint
);

-- FendevikDbLevelMeterTable
CREATE TABLE lm_table (
    id bigserial PRIMARY KEY,
    "id_lm" bigint NOT NULL DEFAULT 0,
    "id_point" bigint NOT NULL DEFAULT 0,
    "level_mm" bigint NOT NULL DEFAULT 0,
    "volume" bigint NOT NULL DEFAULT 0,
    "reserv" bigint NOT NULL DEFAULT 0
);

-- FendevikDbControllerCars
CREATE TABLE controller_cars (
    id bigserial PRIMARY KEY,
    "id_controller" bigint NOT NULL DEFAULT 0,
    "id_car" bigint NOT NULL DEFAULT 0,
    "needwrite" bigint NOT NULL DEFAULT 0
);

-- DbTRK_mechanical
CREATE TABLE trk_mechanical (
    id bigserial PRIMARY KEY,
    "id_controller" bigint NOT NULL DEFAULT 0,
    "used" bigint NOT NULL DEFAULT 0,
    "type_trk" bigint NOT NULL DEFAULT 0,
    "fuel_type" bigint NOT NULL DEFAULT 0,
    "flow_sensor_type" bigint NOT NULL DEFAULT 0,
    "flow_sensor_counter_type" bigint NOT NULL DEFAULT 0,
    "flow_sensor_input1" bigint NOT NULL DEFAULT 0,
    "flow_sensor_input2" bigint NOT NULL DEFAULT 0,
    "flow_sensor_impulse_first_time" bigint NOT NULL DEFAULT 0,
    "flow_sensor_impulse_next_time" bigint NOT NULL DEFAULT 0,
    "flow_sensor_impulse_length" double precision NOT NULL DEFAULT 0,
    "impulse_count" bigint NOT NULL DEFAULT 0,
    "adjusting_factor" bigint NOT NULL DEFAULT 0,
    "stop_if_error_flow_sensor" bigint NOT NULL DEFAULT 0,
    "pump_type_control" bigint NOT NULL DEFAULT 0,
    "pump_control_output" bigint NOT NULL DEFAULT 0,
    "pump_start_delay" bigint NOT NULL DEFAULT 0,
    "delay_doze_stop_after_pump_off" bigint NOT NULL DEFAULT 0,
    "valve_gate_type" bigint NOT NULL DEFAULT 0,
    "valve_gate_control" bigint NOT NULL DEFAULT 0,
    "valve_gate_output" bigint NOT NULL DEFAULT 0,
    "valve_decrease_type" bigint NOT NULL DEFAULT 0,
    "valve_decrease_control" bigint NOT NULL DEFAULT 0,
    "valve_decrease_output" bigint NOT NULL DEFAULT 0,
    "volume_after_start" double precision NOT NULL DEFAULT 0,
    "volume_before_stop" double precision NOT NULL DEFAULT 0,
    "button_type" bigint NOT NULL DEFAULT 0,
    "button_input" bigint NOT NULL DEFAULT 0,
    "button_duration" bigint NOT NULL DEFAULT 0,
    "doze_min" bigint NOT NULL DEFAULT 0,
    "doze_max" bigint NOT NULL DEFAULT 0,
    "time_show_last_doze" bigint NOT NULL DEFAULT 0,
    "hatch_open_type" bigint NOT NULL DEFAULT 0,
    "hatch_open_input" bigint NOT NULL DEFAULT 0,
    "in_1" bigint NOT NULL DEFAULT 0,
    "in_2" bigint NOT NULL DEFAULT 0,
    "in_3" bigint NOT NULL DEFAULT 0,
    "in_4" bigint NOT NULL DEFAULT 0,
    "interface_panel" smallint NOT NULL DEFAULT 0,
    "on_ind_and_key" bigint NOT NULL DEFAULT 0,
    "count_dispenser" bigint NOT NULL DEFAULT 0,
    "summator" bigint NOT NULL DEFAULT 0,
    "count_change_k" bigint NOT NULL DEFAULT 0,
    "address_flowrate" bigint NOT NULL DEFAULT 0,
    "svoy_club_fuel_type" smallint NOT NULL DEFAULT 0,
    "svoy_club_currency" smallint NOT NULL DEFAULT 0,
    "svoy_club_server1" text,
    "svoy_club_port1" integer NOT NULL DEFAULT 0,
    "svoy_club_server2" text,
    "svoy_club_port2" integer NOT NULL DEFAULT 0,
    "svoy_club_service_point_number" integer NOT NULL DEFAULT 0,
    "svoy_club_settings_interface_user" integer NOT NULL DEFAULT 0,
    "svoy_club_timeout_connection" smallint NOT NULL DEFAULT 0,
    "svoy_club_timeout_show_error" smallint NOT NULL DEFAULT 0
);

-- FendevikDbPrinter
CREATE TABLE controller_printer (
    id bigserial PRIMARY KEY,
    "id_controller" bigint NOT NULL DEFAULT 0,
    "type" bigint NOT NULL DEFAULT 0,
    "header1" text,
    "header2" text,
    "footer" text,
    "param1" bigint NOT NULL DEFAULT 0,
    "param2" bigint NOT NULL DEFAULT 0,
    "param3" bigint NOT NULL DEFAULT 0,
    "param4" bigint NOT NULL DEFAULT 0
);

-- FendevikDbAccountTransactions
CREATE TABLE accounttransactions (
    id bigserial PRIMARY KEY,
    "id_org" bigint NOT NULL DEFAULT 0,
    "comment" text,
    "sum" numeric NOT NULL DEFAULT 0,
    "deleted" bigint NOT NULL DEFAULT 0,
    "date_add" bigint NOT NULL DEFAULT 0,
    "date_delete" bigint NOT NULL DEFAULT 0,
    "date_change_config" bigint NOT NULL DEFAULT 0
);

-- ControllerDates
CREATE TABLE controller_dates (
    id bigserial PRIMARY KEY,
    "id_controller" bigint NOT NULL DEFAULT 0,
    "date_exchange" bigint NOT NULL DEFAULT 0,
    "date_exchange_ok" bigint NOT NULL DEFAULT 0
);

-- ComputerSoftwareVersionRun
CREATE TABLE monitoring_run_software (
    id bigserial PRIMARY KEY,
    "name_computer" text,
    "ip_address" text,
    "version_software" text,
    "date_time_end_run" bigint NOT NULL DEFAULT 0
);

-- FendevikDbPlanFillings
CREATE TABLE plan_fillings (
    id bigserial PRIMARY KEY,
    "id_org" bigint NOT NULL DEFAULT 0,
    "date_time" bigint NOT NULL DEFAULT 0,
    "litre" numeric NOT NULL DEFAULT 0,
    "id_fuel_type" bigint NOT NULL DEFAULT 0
);

-- FendevikDbControllerInfo
CREATE TABLE controller_info (
    id bigserial PRIMARY KEY,
    "id_controller" bigint NOT NULL DEFAULT 0,
    "controller_type" bigint NOT NULL DEFAULT 0,
    "version_family_config" bigint NOT NULL DEFAULT 0,
    "version_struct_config" bigint NOT NULL DEFAULT 0,
    "hardware_revision_major" bigint NOT NULL DEFAULT 0,
    "hardware_revision_minor" bigint NOT NULL DEFAULT 0,
    "has_modem" integer NOT NULL DEFAULT 0,
    "flash_type" text,
    "flash_size" bigint NOT NULL DEFAULT 0,
    "fram_type" text,
    "fram_size" bigint NOT NULL DEFAULT 0,
    "max_users" bigint NOT NULL DEFAULT 0,
    "max_orgs" bigint NOT NULL DEFAULT 0,
    "date_manufacture" bigint NOT NULL DEFAULT 0,
    "version_loader" bigint NOT NULL DEFAULT 0,
    "volt" bigint NOT NULL DEFAULT 0,
    "gsm_type" text,
    "gsm_version" text,
    "ip_address" bigint NOT NULL DEFAULT 0,
    "is_interface_panel" integer NOT NULL DEFAULT 0,
    "interface_version_firmware" bigint NOT NULL DEFAULT 0,
    "interface_version_hardware" bigint NOT NULL DEFAULT 0,
    "is_indicator" integer NOT NULL DEFAULT 0,
    "indicator_version_firmware" bigint NOT NULL DEFAULT 0,
    "indicator_version_hardware" bigint NOT NULL DEFAULT 0,
    "is_indicator2" integer NOT NULL DEFAULT 0,
    "indicator_version_firmware2" bigint NOT NULL DEFAULT 0,
    "indicator_version_hardware2" bigint NOT NULL DEFAULT 0,
    "type_module_indicator" bigint NOT NULL DEFAULT 0,
    "is_keyboard" integer NOT NULL DEFAULT 0,
    "keyboard_version_firmware" bigint NOT NULL DEFAULT 0,
    "keyboard_version_hardware" bigint NOT NULL DEFAULT 0,
    "is_keyboard2" integer NOT NULL DEFAULT 0,
    "keyboard_version_firmware2" bigint NOT NULL DEFAULT 0,
    "keyboard_version_hardware2" bigint NOT NULL DEFAULT 0,
    "type_module_keyboard" bigint NOT NULL DEFAULT 0,
    "keyboard_interface" smallint NOT NULL DEFAULT 0
);

-- DbFendevikDbUsersLimit
CREATE TABLE users_limit (
    id bigserial PRIMARY KEY,
    "id_user" bigint NOT NULL DEFAULT 0,
    "id_controller" bigint NOT NULL DEFAULT 0,
    "limit_month" numeric NOT NULL DEFAULT 0,
    "limit_day" numeric NOT NULL DEFAULT 0,
    "date_last_filling" bigint NOT NULL DEFAULT 0,
    "date_read" bigint NOT NULL DEFAULT 0
);

-- FendevikDbCarsLimit2
CREATE TABLE cars_limit2 (
    id bigserial PRIMARY KEY,
    "id_car" bigint NOT NULL DEFAULT 0,
    "limit_month" numeric NOT NULL DEFAULT 0,
    "limit_day" numeric NOT NULL DEFAULT 0,
    "date_last_filling" bigint NOT NULL DEFAULT 0,
    "date_read" bigint NOT NULL DEFAULT 0,
    "limit_changed" bigint NOT NULL DEFAULT 0,
    "type_limit" integer NOT NULL DEFAULT 0,
    "absolut_limit" numeric NOT NULL DEFAULT 0
);

-- FendevikDbCars
CREATE TABLE cars (
    id bigserial PRIMARY KEY,
    "number" text,
    "model" text,
    "rfid_key_size" bigint NOT NULL DEFAULT 0,
    "rfid_key" text,
    "password" bigint NOT NULL DEFAULT 0,
    "day_limit" bigint NOT NULL DEFAULT 0,
    "month_limit" bigint NOT NULL DEFAULT 0,
    "type_limit" integer NOT NULL DEFAULT 0,
    "absolut_limit" bigint NOT NULL DEFAULT 0,
    "deleted" bigint NOT NULL DEFAULT 0,
    "date_add" bigint NOT NULL DEFAULT 0,
    "date_delete" bigint NOT NULL DEFAULT 0,
    "id_org" bigint NOT NULL DEFAULT 0,
    "contract" text,
    "extern_code" bigint NOT NULL DEFAULT 0,
    "type_auth" bigint NOT NULL DEFAULT 0,
    "last_date" bigint NOT NULL DEFAULT 0,
    "date_change_config" bigint NOT NULL DEFAULT 0
);

-- FendevikDbCommunication
CREATE TABLE communication (
    id bigserial PRIMARY KEY,
    "id_controller" bigint NOT NULL DEFAULT 0,
    "id_tank" bigint NOT NULL DEFAULT 0,
    "section1_sleeve" integer NOT NULL DEFAULT 0,
    "section2_sleeve" integer NOT NULL DEFAULT 0,
    "section3_sleeve" integer NOT NULL DEFAULT 0,
    "section4_sleeve" integer NOT NULL DEFAULT 0
);

-- FendevikDbOrganizations
CREATE TABLE organizations (
    id bigserial PRIMARY KEY,
    "name" text,
    "short_name" text,
    "inn" text,
    "kpp" text,
    "contacts" text,
    "deleted" bigint NOT NULL DEFAULT 0,
    "date_add" bigint NOT NULL DEFAULT 0,
    "date_delete" bigint NOT NULL DEFAULT 0,
    "acount_limit" numeric NOT NULL DEFAULT 0,
    "type_limit" integer NOT NULL DEFAULT 0,
    "limit_absolut" bigint NOT NULL DEFAULT 0,
    "balance_limit" bigint NOT NULL DEFAULT 0,
    "extern_code" bigint NOT NULL DEFAULT 0,
    "date_change_config" bigint NOT NULL DEFAULT 0,
    "report_logo_path" text
);

-- FendevikDbSmartTRK
CREATE TABLE trk_smart (
    id bigserial PRIMARY KEY,
    "id_controller" bigint NOT NULL DEFAULT 0,
    "index_dispenser" bigint NOT NULL DEFAULT 0,
    "type" bigint NOT NULL DEFAULT 0,
    "sub_type" bigint NOT NULL DEFAULT 0,
    "version" bigint NOT NULL DEFAULT 0,
    "interface_trk" bigint NOT NULL DEFAULT 0,
    "speed" bigint NOT NULL DEFAULT 0,
    "data_bits" bigint NOT NULL DEFAULT 0,
    "stop_bits" bigint NOT NULL DEFAULT 0,
    "parity" bigint NOT NULL DEFAULT 0,
    "address" bigint NOT NULL DEFAULT 0,
    "address2" bigint NOT NULL DEFAULT 0,
    "address3" bigint NOT NULL DEFAULT 0,
    "address4" bigint NOT NULL DEFAULT 0,
    "address5" bigint NOT NULL DEFAULT 0,
    "address6" bigint NOT NULL DEFAULT 0,
    "address7" bigint NOT NULL DEFAULT 0,
    "address8" bigint NOT NULL DEFAULT 0,
    "count_party" bigint NOT NULL DEFAULT 0,
    "address_party1" bigint NOT NULL DEFAULT 0,
    "address_party2" bigint NOT NULL DEFAULT 0,
    "count_type_fuel" bigint NOT NULL DEFAULT 0,
    "fuel_type1" bigint NOT NULL DEFAULT 0,
    "fuel_type2" bigint NOT NULL DEFAULT 0,
    "fuel_type3" bigint NOT NULL DEFAULT 0,
    "fuel_type4" bigint NOT NULL DEFAULT 0,
    "fuel_type5" bigint NOT NULL DEFAULT 0,
    "fuel_type6" bigint NOT NULL DEFAULT 0,
    "fuel_type7" bigint NOT NULL DEFAULT 0,
    "fuel_type8" bigint NOT NULL DEFAULT 0,
    "mode_filling" bigint NOT NULL DEFAULT 0,
    "mode_rfid" bigint NOT NULL DEFAULT 0,
    "mode_topaz20" bigint NOT NULL DEFAULT 0,
    "run_from_start_button" bigint NOT NULL DEFAULT 0,
    "reserve" bigint NOT NULL DEFAULT 0
);

-- DbControllerUsers
CREATE TABLE controller_users (
    id bigserial PRIMARY KEY,
    "id_user" bigint NOT NULL DEFAULT 0,
    "id_controller" bigint NOT NULL DEFAULT 0,
    "needwrite" bigint NOT NULL DEFAULT 0
);

-- DbLevelMetersData
CREATE TABLE level_meters_data (
    id bigserial PRIMARY KEY,
    "id_level_meter" bigint NOT NULL DEFAULT 0,
    "id_controller" bigint NOT NULL DEFAULT 0,
    "id_user" bigint NOT NULL DEFAULT 0,
    "date_time" bigint NOT NULL DEFAULT 0,
    "level" real NOT NULL DEFAULT 0,
    "level_valid" boolean NOT NULL DEFAULT false,
    "temperature" real NOT NULL DEFAULT 0,
    "temperature_valid" boolean NOT NULL DEFAULT false,
    "fill" real NOT NULL DEFAULT 0,
    "fill_valid" boolean NOT NULL DEFAULT false,
    "all_volume" real NOT NULL DEFAULT 0,
    "all_volume_valid" boolean NOT NULL DEFAULT false,
    "mass" real NOT NULL DEFAULT 0,
    "mass_valid" boolean NOT NULL DEFAULT false,
    "density" real NOT NULL DEFAULT 0,
    "density_valid" boolean NOT NULL DEFAULT false,
    "fuel_volume" real NOT NULL DEFAULT 0,
    "fuel_volume_valid" boolean NOT NULL DEFAULT false,
    "level_water" real NOT NULL DEFAULT 0,
    "level_water_valid" boolean NOT NULL DEFAULT false,
    "level_critical" bigint NOT NULL DEFAULT 0,
    "level_critical_valid" boolean NOT NULL DEFAULT false,
    "data_from" bigint NOT NULL DEFAULT 0
);

-- FendevikDbCarsLimit
CREATE TABLE cars_limit (
    id bigserial PRIMARY KEY,
    "id_car" bigint NOT NULL DEFAULT 0,
    "id_controller" bigint NOT NULL DEFAULT 0,
    "limit_month" numeric NOT NULL DEFAULT 0,
    "limit_day" numeric NOT NULL DEFAULT 0,
    "date_last_filling" bigint NOT NULL DEFAULT 0,
    "date_read" bigint NOT NULL DEFAULT 0
);

-- DbPourings2
CREATE TABLE pourings2 (
    id bigserial PRIMARY KEY,
    "id_section" bigint NOT NULL DEFAULT 0,
    "operation_type" bigint NOT NULL DEFAULT 0,
    "date_time" bigint NOT NULL DEFAULT 0,
    "id_user" bigint NOT NULL DEFAULT 0,
    "operation_source" bigint NOT NULL DEFAULT 0,
    "operation_location" bigint NOT NULL DEFAULT 0,
    "invoice_number" text,
    "invoice_date_time" bigint NOT NULL DEFAULT 0,
    "invoice_volume" double precision NOT NULL DEFAULT 0,
    "invoice_density" double precision NOT NULL DEFAULT 0,
    "invoice_temperature" double precision NOT NULL DEFAULT 0,
    "invoice_mass" double precision NOT NULL DEFAULT 0,
    "start_date_time" bigint NOT NULL DEFAULT 0,
    "start_level" double precision NOT NULL DEFAULT 0,
    "start_volume" double precision NOT NULL DEFAULT 0,
    "start_density" double precision NOT NULL DEFAULT 0,
    "start_temperature" double precision NOT NULL DEFAULT 0,
    "end_date_time" bigint NOT NULL DEFAULT 0,
    "end_level" double precision NOT NULL DEFAULT 0,
    "end_volume" double precision NOT NULL DEFAULT 0,
    "end_density" double precision NOT NULL DEFAULT 0,
    "end_temperature" double precision NOT NULL DEFAULT 0,
    "tank_truck_info" text,
    "tank_truck_driver" text,
    "tank_truck_full_volume" double precision NOT NULL DEFAULT 0,
    "tank_truck_volume" double precision NOT NULL DEFAULT 0,
    "tank_truck_density" double precision NOT NULL DEFAULT 0,
    "fact_litre" double precision NOT NULL DEFAULT 0,
    "fact_kg" double precision NOT NULL DEFAULT 0,
    "fact_density" double precision NOT NULL DEFAULT 0,
    "date_time_corection" bigint NOT NULL DEFAULT 0,
    "price" double precision NOT NULL DEFAULT 0,
    "invoice_volume_delta" double precision NOT NULL DEFAULT 0,
    "invoice_volume_real" double precision NOT NULL DEFAULT 0,
    "metre_stick_start" double precision NOT NULL DEFAULT 0,
    "metre_stick_end" double precision NOT NULL DEFAULT 0,
    "metre_stick_delta_volume" double precision NOT NULL DEFAULT 0,
    "edit_invoice_mass" integer NOT NULL DEFAULT 0,
    "first_edit" boolean NOT NULL DEFAULT false,
    "pouring_ready" integer NOT NULL DEFAULT 0,
    "date_first" bigint NOT NULL DEFAULT 0
);

-- FendevikDbModem
CREATE TABLE gsm_modem (
    id bigserial PRIMARY KEY,
    "id_controller" bigint NOT NULL DEFAULT 0,
    "gprs_apn" text,
    "gprs_user" text,
    "gprs_password" text,
    "server_name" text,
    "server_port" bigint NOT NULL DEFAULT 0,
    "server_ping" bigint NOT NULL DEFAULT 0,
    "server_param1" bigint NOT NULL DEFAULT 0,
    "server_param2" bigint NOT NULL DEFAULT 0,
    "server_param3" bigint NOT NULL DEFAULT 0,
    "sms_restart_pwd" text
);

-- DbTanks
CREATE TABLE tanks (
    id bigserial PRIMARY KEY,
    "description" text,
    "section_count" integer NOT NULL DEFAULT 0,
    "note" text,
    "id_organization" bigint NOT NULL DEFAULT 0,
    "latitude" numeric NOT NULL DEFAULT 0,
    "longitude" numeric NOT NULL DEFAULT 0,
    "deleted" bigint NOT NULL DEFAULT 0,
    "date_delete" bigint NOT NULL DEFAULT 0,
    "extern_code" bigint NOT NULL DEFAULT 0,
    "id_group" bigint,
    "visible" integer NOT NULL DEFAULT 0
);

-- FendevikDbFuelPrices
CREATE TABLE fuelprices (
    id bigserial PRIMARY KEY,
    "id_org" bigint NOT NULL DEFAULT 0,
    "id_fueltype" bigint NOT NULL DEFAULT 0,
    "price" double precision NOT NULL DEFAULT 0,
    "deleted" bigint NOT NULL DEFAULT 0,
    "date_add" bigint NOT NULL DEFAULT 0,
    "date_change_config" bigint NOT NULL DEFAULT 0
);

-- FendevikDbLogActionUser
CREATE TABLE log_action_users (
    id bigserial PRIMARY KEY,
    "ip_address" text,
    "id_user" bigint NOT NULL DEFAULT 0,
    "date_time_action" bigint NOT NULL DEFAULT 0,
    "description" text
);

-- DbUsers
CREATE TABLE users (
    id bigserial PRIMARY KEY,
    "full_name" text,
    "short_name" text,
    "type_auth" bigint NOT NULL DEFAULT 0,
    "rfid_key_size" bigint NOT NULL DEFAULT 0,
    "rfid_key" text,
    "password" bigint NOT NULL DEFAULT 0,
    "password_soft" bigint NOT NULL DEFAULT 0,
    "password_change" bigint NOT NULL DEFAULT 0,
    "password_time_end" bigint NOT NULL DEFAULT 0,
    "type" bigint NOT NULL DEFAULT 0,
    "admin_controller" bigint NOT NULL DEFAULT 0,
    "admin_fill_tank" bigint NOT NULL DEFAULT 0,
    "admin_off_sirena" bigint NOT NULL DEFAULT 0,
    "admin_view_level_meters" bigint NOT NULL DEFAULT 0,
    "day_limit" bigint NOT NULL DEFAULT 0,
    "month_limit" bigint NOT NULL DEFAULT 0,
    "type_limit" integer NOT NULL DEFAULT 0,
    "absolut_limit" bigint NOT NULL DEFAULT 0,
    "last_date" bigint NOT NULL DEFAULT 0,
    "deleted" bigint NOT NULL DEFAULT 0,
    "date_add" bigint NOT NULL DEFAULT 0,
    "date_change_config" bigint NOT NULL DEFAULT 0,
    "date_delete" bigint NOT NULL DEFAULT 0,
    "auth_auto" bigint NOT NULL DEFAULT 0,
    "id_org" bigint NOT NULL DEFAULT 0,
    "note" text,
    "contract" text,
    "extern_code" bigint NOT NULL DEFAULT 0,
    "input_odometr" integer NOT NULL DEFAULT 0,
    "visible_all_controllers" integer NOT NULL DEFAULT 0
);

-- DbFendevikDbUsersLimit2
CREATE TABLE users_limit2 (
    "limit_changed" bigint NOT NULL DEFAULT 0,
    "type_limit" integer NOT NULL DEFAULT 0,
    "absolut_limit" numeric NOT NULL DEFAULT 0,
    id bigserial PRIMARY KEY,
    "id_user" bigint NOT NULL DEFAULT 0,
    "limit_month" numeric NOT NULL DEFAULT 0,
    "limit_day" numeric NOT NULL DEFAULT 0,
    "date_last_filling" bigint NOT NULL DEFAULT 0,
    "date_read" bigint NOT NULL DEFAULT 0
);

-- DbControllerOrgs
CREATE TABLE controller_orgs (
    id bigserial PRIMARY KEY,
    "id_org" bigint NOT NULL DEFAULT 0,
    "id_controller" bigint NOT NULL DEFAULT 0
);

-- FendevikDbPlanGroupTanksFillings
CREATE TABLE plan_group_fillings (
    id bigserial PRIMARY KEY,
    "litre" numeric NOT NULL DEFAULT 0,
    "date_time" bigint NOT NULL DEFAULT 0,
    "id_group_tank" bigint NOT NULL DEFAULT 0,
    "id_fuel_type" bigint NOT NULL DEFAULT 0
);

-- FendevikDbPlanTankFillings
CREATE TABLE plan_tank_fillings (
    id bigserial PRIMARY KEY,
    "litre" numeric NOT NULL DEFAULT 0,
    "date_time" bigint NOT NULL DEFAULT 0,
    "id_tank" bigint NOT NULL DEFAULT 0,
    "id_fuel_type" bigint NOT NULL DEFAULT 0
);

-- FendevikDbJournalConnect
CREATE TABLE log_connects (
    id bigserial PRIMARY KEY,
    "id_controller" bigint NOT NULL DEFAULT 0,
    "date_time" bigint NOT NULL DEFAULT 0,
    "csq" bigint NOT NULL DEFAULT 0,
    "err" bigint NOT NULL DEFAULT 0
);

-- FendevikDbReportLevelMeters
CREATE TABLE level_meters_report (
    id bigserial PRIMARY KEY,
    "id_controller" bigint NOT NULL DEFAULT 0,
    "id_user" bigint NOT NULL DEFAULT 0,
    "id_car" bigint,
    "id_fuel" bigint NOT NULL DEFAULT 0,
    "date_time" bigint NOT NULL DEFAULT 0,
    "litre" double precision NOT NULL DEFAULT 0,
    "to_level_meter_data" double precision NOT NULL DEFAULT 0,
    "after_level_meter_data" double precision NOT NULL DEFAULT 0,
    "sleeve" integer NOT NULL DEFAULT 0,
    "raz" double precision NOT NULL DEFAULT 0
);

-- ControllerCardReader
CREATE TABLE controller_card_reader (
    id bigserial PRIMARY KEY,
    "id_controller" bigint NOT NULL DEFAULT 0,
    "api_key" text,
    "term_info" text
);

-- FendevikDbTrkSummator
CREATE TABLE trk_summator (
    id bigserial PRIMARY KEY,
    "id_controller" bigint NOT NULL DEFAULT 0,
    "index_trk" bigint NOT NULL DEFAULT 0,
    "summator" double precision NOT NULL DEFAULT 0,
    "date_read" bigint NOT NULL DEFAULT 0,
    "doze" bigint NOT NULL DEFAULT 0,
    "status" bigint NOT NULL DEFAULT 0
);

-- FendevikDbConfigAutoReport
CREATE TABLE auto_report_config (
    id bigserial PRIMARY KEY,
    "report_type_config" bigint NOT NULL DEFAULT 0,
    "report_name_config" text,
    "id_controllers" text,
    "id_users" text,
    "id_cars" text,
    "id_orgs" text,
    "id_org_sum" text,
    "id_org_transaction" text,
    "name_filter_org" text,
    "name_filter_group" text,
    "id_filter_sum" integer,
    "id_org_config" integer,
    "is_all" bigint NOT NULL DEFAULT 0,
    "id_tanks" text
);

-- FendevikDbJournalMessage
CREATE TABLE journal (
    id bigserial PRIMARY KEY,
    "id_controller" bigint NOT NULL DEFAULT 0,
    "id_message" bigint NOT NULL DEFAULT 0,
    "date_time" bigint NOT NULL DEFAULT 0,
    "major" bigint NOT NULL DEFAULT 0,
    "minor" bigint NOT NULL DEFAULT 0,
    "iduser" bigint NOT NULL DEFAULT 0,
    "params_32_0" bigint NOT NULL DEFAULT 0,
    "params_32_1" bigint NOT NULL DEFAULT 0,
    "params_32_2" bigint NOT NULL DEFAULT 0,
    "params_16_0" bigint NOT NULL DEFAULT 0,
    "params_16_1" bigint NOT NULL DEFAULT 0,
    "params_16_2" bigint NOT NULL DEFAULT 0,
    "params_16_3" bigint NOT NULL DEFAULT 0,
    "params_16_4" bigint NOT NULL DEFAULT 0,
    "error" bigint NOT NULL DEFAULT 0
);

-- FendevikDbChangeParams
CREATE TABLE changes (
    id bigserial PRIMARY KEY,
    "id_controller" bigint NOT NULL DEFAULT 0,
    "date_time" bigint NOT NULL DEFAULT 0,
    "changes_type" bigint NOT NULL DEFAULT 0,
    "applied" bigint NOT NULL DEFAULT 0
);

-- FendevikDbReportLimitsUsers
CREATE TABLE report_limits_users (
    id bigserial PRIMARY KEY,
    "id_filling" bigint NOT NULL DEFAULT 0,
    "ost_day_limit" double precision NOT NULL DEFAULT 0,
    "ost_month_limit" double precision NOT NULL DEFAULT 0
);

-- DbController
CREATE TABLE controllers (
    id bigserial PRIMARY KEY,
    "address" bigint NOT NULL DEFAULT 0,
    "description" text,
    "version_firmware" bigint NOT NULL DEFAULT 0,
    "in_stop_mode" bigint NOT NULL DEFAULT 0,
    "version_protocol" bigint NOT NULL DEFAULT 0,
    "date_change_config" bigint NOT NULL DEFAULT 0,
    "date_exchange" bigint NOT NULL DEFAULT 0,
    "date_add" bigint NOT NULL DEFAULT 0,
    "scanning" bigint NOT NULL DEFAULT 0,
    "deleted" bigint NOT NULL DEFAULT 0,
    "date_delete" bigint NOT NULL DEFAULT 0,
    "id_group" bigint NOT NULL DEFAULT 0,
    "cpu_id1" bigint NOT NULL DEFAULT 0,
    "cpu_id2" bigint NOT NULL DEFAULT 0,
    "cpu_id3" bigint NOT NULL DEFAULT 0,
    "first_config_read" bigint NOT NULL DEFAULT 0,
    "control_level" integer NOT NULL DEFAULT 0,
    "video_server" text,
    "video_server_id_camera" integer NOT NULL DEFAULT 0,
    "video_user" text,
    "video_pass" text,
    "date_exchange_ok" bigint NOT NULL DEFAULT 0,
    "mode_intake" integer NOT NULL DEFAULT 0,
    "defaultsettings" integer NOT NULL DEFAULT 0,
    "levelup" numeric NOT NULL DEFAULT 0,
    "levellow" numeric NOT NULL DEFAULT 0,
    "leveluse" boolean NOT NULL DEFAULT false,
    "temperaturaup" numeric NOT NULL DEFAULT 0,
    "temperaturalow" numeric NOT NULL DEFAULT 0,
    "temperaturause" boolean NOT NULL DEFAULT false,
    "fillup" numeric NOT NULL DEFAULT 0,
    "filllow" numeric NOT NULL DEFAULT 0,
    "filluse" boolean NOT NULL DEFAULT false,
    "allvolumeup" numeric NOT NULL DEFAULT 0,
    "allvolumelow" numeric NOT NULL DEFAULT 0,
    "allvolumeuse" boolean NOT NULL DEFAULT false,
    "massup" numeric NOT NULL DEFAULT 0,
    "masslow" numeric NOT NULL DEFAULT 0,
    "massuse" boolean NOT NULL DEFAULT false,
    "densityup" numeric NOT NULL DEFAULT 0,
    "densitylow" numeric NOT NULL DEFAULT 0,
    "densityuse" boolean NOT NULL DEFAULT false,
    "fuelvolumeup" numeric NOT NULL DEFAULT 0,
    "fuelvolumelow" numeric NOT NULL DEFAULT 0,
    "fuelvolumeuse" boolean NOT NULL DEFAULT false,
    "levelwaterup" numeric NOT NULL DEFAULT 0,
    "levelwaterlow" numeric NOT NULL DEFAULT 0,
    "levelwateruse" boolean NOT NULL DEFAULT false,
    "hash_v2" bigint NOT NULL DEFAULT 0,
    "id_organization" bigint NOT NULL DEFAULT 0,
    "extern_code" bigint,
    "serial_port_index" integer,
    "link_type_id" integer,
    "status_connect" integer,
    "login_controller" text,
    "password_controller" text
);

-- DbFillings
CREATE TABLE fillings (
    id bigserial PRIMARY KEY,
    "id_controller" bigint NOT NULL DEFAULT 0,
    "id_user" bigint NOT NULL DEFAULT 0,
    "id_car" bigint,
    "id_fuel" bigint NOT NULL DEFAULT 0,
    "date_time" bigint NOT NULL DEFAULT 0,
    "litre" double precision NOT NULL DEFAULT 0,
    "impulse" bigint NOT NULL DEFAULT 0,
    "impulse_count" bigint NOT NULL DEFAULT 0,
    "adjusting_factor" bigint NOT NULL DEFAULT 0,
    "fill_dosimeter" bigint NOT NULL DEFAULT 0,
    "power_off" bigint NOT NULL DEFAULT 0,
    "id_tank" bigint NOT NULL DEFAULT 0,
    "count_error_link" bigint NOT NULL DEFAULT 0,
    "state_end" bigint NOT NULL DEFAULT 0,
    "level_data_start" bigint NOT NULL DEFAULT 0,
    "level_data_end" bigint NOT NULL DEFAULT 0,
    "trk_error" integer NOT NULL DEFAULT 0,
    "sleeve" integer NOT NULL DEFAULT 0,
    "is_check_video" integer NOT NULL DEFAULT 0,
    "id_video" bigint NOT NULL DEFAULT 0
);

-- FendevikDBFuelDispensingSync
CREATE TABLE fuel_dispensing_synchronization (
    id bigserial PRIMARY KEY,
    "date_time" bigint,
    "id_controller" bigint,
    "litre_lvl_meter" numeric,
    "litre_journal" numeric,
    "iduser" bigint
);

-- Таблицы только из списка последовательностей DbInitManager.error23505 (столбцы в программе не отображены)
CREATE TABLE controller_reboot (
    id bigserial PRIMARY KEY
);

CREATE TABLE trk_errors (
    id bigserial PRIMARY KEY
);

CREATE TABLE change_param_trk_work (
    id bigserial PRIMARY KEY
);

-- Внешние ключи (как в прежнем описании таблиц мастера, Tables/CreateTables.cs)
ALTER TABLE fillings ADD FOREIGN KEY ("id_controller") REFERENCES controllers(id) ON DELETE CASCADE ON UPDATE CASCADE;
ALTER TABLE fillings ADD FOREIGN KEY ("id_user") REFERENCES users(id) ON DELETE CASCADE ON UPDATE CASCADE;
ALTER TABLE fillings ADD FOREIGN KEY ("id_car") REFERENCES cars(id) ON DELETE CASCADE ON UPDATE CASCADE;
ALTER TABLE fillings ADD FOREIGN KEY ("id_fuel") REFERENCES fuels_type(id) ON DELETE CASCADE ON UPDATE CASCADE;
ALTER TABLE cars_limit ADD FOREIGN KEY ("id_car") REFERENCES cars(id) ON DELETE CASCADE ON UPDATE CASCADE;
ALTER TABLE cars_limit ADD FOREIGN KEY ("id_controller") REFERENCES controllers(id) ON DELETE CASCADE ON UPDATE CASCADE;
ALTER TABLE cars_limit2 ADD FOREIGN KEY ("id_car") REFERENCES cars(id) ON DELETE CASCADE ON UPDATE CASCADE;
ALTER TABLE users_limit ADD FOREIGN KEY ("id_user") REFERENCES users(id) ON DELETE CASCADE ON UPDATE CASCADE;
ALTER TABLE users_limit ADD FOREIGN KEY ("id_controller") REFERENCES controllers(id) ON DELETE CASCADE ON UPDATE CASCADE;
ALTER TABLE users_limit2 ADD FOREIGN KEY ("id_user") REFERENCES users(id) ON DELETE CASCADE ON UPDATE CASCADE;
ALTER TABLE controller_dates ADD FOREIGN KEY ("id_controller") REFERENCES controllers(id) ON DELETE CASCADE ON UPDATE CASCADE;
ALTER TABLE event_data ADD FOREIGN KEY ("id_controller") REFERENCES controllers(id) ON DELETE CASCADE ON UPDATE CASCADE;
ALTER TABLE gsm_modem_logger ADD FOREIGN KEY ("id_controller") REFERENCES controllers(id) ON DELETE CASCADE ON UPDATE CASCADE;
ALTER TABLE journal_read_params ADD FOREIGN KEY ("id_controller") REFERENCES controllers(id) ON DELETE CASCADE ON UPDATE CASCADE;
ALTER TABLE level_meters_data ADD FOREIGN KEY ("id_controller") REFERENCES controllers(id) ON DELETE CASCADE ON UPDATE CASCADE;
ALTER TABLE level_meters_data ADD FOREIGN KEY ("id_level_meter") REFERENCES level_meters(id) ON DELETE CASCADE ON UPDATE CASCADE;
ALTER TABLE plan_fillings ADD FOREIGN KEY ("id_org") REFERENCES organizations(id) ON DELETE CASCADE ON UPDATE CASCADE;
ALTER TABLE plan_fillings ADD FOREIGN KEY ("id_fuel_type") REFERENCES fuels_type(id) ON DELETE CASCADE ON UPDATE CASCADE;
ALTER TABLE plan_group_fillings ADD FOREIGN KEY ("id_group_tank") REFERENCES group_tanks(id) ON DELETE CASCADE ON UPDATE CASCADE;
ALTER TABLE plan_group_fillings ADD FOREIGN KEY ("id_fuel_type") REFERENCES fuels_type(id) ON DELETE CASCADE ON UPDATE CASCADE;
ALTER TABLE plan_tank_fillings ADD FOREIGN KEY ("id_tank") REFERENCES tanks(id) ON DELETE CASCADE ON UPDATE CASCADE;
ALTER TABLE plan_tank_fillings ADD FOREIGN KEY ("id_fuel_type") REFERENCES fuels_type(id) ON DELETE CASCADE ON UPDATE CASCADE;
ALTER TABLE pourings ADD FOREIGN KEY ("id_section") REFERENCES sections(id) ON DELETE CASCADE ON UPDATE CASCADE;
ALTER TABLE pourings2 ADD FOREIGN KEY ("id_section") REFERENCES sections(id) ON DELETE CASCADE ON UPDATE CASCADE;
ALTER TABLE sections ADD FOREIGN KEY ("id_tank") REFERENCES tanks(id) ON DELETE CASCADE ON UPDATE CASCADE;
ALTER TABLE sections ADD FOREIGN KEY ("id_fuels_type") REFERENCES fuels_type(id) ON DELETE CASCADE ON UPDATE CASCADE;
ALTER TABLE trk_summator ADD FOREIGN KEY ("id_controller") REFERENCES controllers(id) ON DELETE CASCADE ON UPDATE CASCADE;

-- Индексы
CREATE INDEX cars_limit_id_car_idx ON cars_limit ("id_car");
CREATE INDEX cars_limit_id_controller_idx ON cars_limit ("id_controller");
CREATE INDEX fillings_id_controller_idx ON fillings ("id_controller");
CREATE INDEX fillings_id_user_idx ON fillings ("id_user");
CREATE INDEX fillings_id_car_idx ON fillings ("id_car");
CREATE INDEX fillings_id_fuel_idx ON fillings ("id_fuel");
CREATE INDEX fillings_date_time_idx ON fillings ("date_time");
CREATE INDEX gsm_modem_logger_id_controller_idx ON gsm_modem_logger ("id_controller");
CREATE INDEX users_limit_id_user_idx ON users_limit ("id_user");
CREATE INDEX users_limit_id_controller_idx ON users_limit ("id_controller");
CREATE INDEX users_limit2_id_user_idx ON users_limit2 ("id_user");
CREATE INDEX journal_id_controller_idx ON journal ("id_controller");
CREATE INDEX journal_v2_idcontroller_idx ON journal_v2 ("idController");
CREATE INDEX level_meters_data_id_controller_idx ON level_meters_data ("id_controller");
CREATE INDEX level_meters_data_date_time_idx ON level_meters_data ("date_time");

-- Версия структуры БД, которую проверяет программа (DbVersions.GetFirst) и мастер
INSERT INTO data.db_version (name, major, minor) VALUES ('fendevik', 5, 19);
