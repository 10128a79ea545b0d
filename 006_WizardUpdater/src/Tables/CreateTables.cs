/*
 * Builds PostgreSQL DDL as plain strings: each public method returns the text of one or more
 * statements (mostly CREATE TABLE, plus CREATE INDEX, one CREATE OR REPLACE VIEW and two ALTER
 * TABLE) and executes nothing itself. Many tables declare foreign keys to cars, controllers,
 * users, fuels_type, organizations, tanks, sections, level_meters or group_tanks, so the
 * referenced tables must be created before the strings that reference them are run. Several
 * strings pack more than one statement separated by semicolons, so the caller must send each
 * string as a batch. The methods share only the Quotes field.
 */
using Npgsql;

namespace WizardUpdater.Tables
{
    class CreateTables
    {
        /// <summary>
        /// Double-quote character interpolated around identifiers in the controller_dates,
        /// gsm_modem_logger and trk_summator statements. PostgreSQL folds unquoted names to
        /// lowercase, and every quoted name here is already lowercase, so "id" and id name the same
        /// column. The field is public and writable, so changing it changes the SQL those three
        /// methods produce.
        /// </summary>
        public char Quotes = '"';
        public CreateTables() { }

        /// <summary>
        /// Defines a view over accounttransactions that selects five of its columns and keeps only
        /// rows whose deleted equals 1. CREATE OR REPLACE lets this run again without error. The
        /// table from Create_accounttransactions must exist first, or the statement fails.
        /// </summary>
        public string Create_vw_transactions()
        {
            // The fragments are joined with no newlines, so each one must end in a space or comma.
            // For example, without the trailing space after date_add, the text would read
            // date_addFROM and the statement would not parse.
            return @"CREATE OR REPLACE VIEW vw_transactions AS " +
                    "SELECT accounttransactions.id, accounttransactions.id_org, accounttransactions.comment, accounttransactions.sum, accounttransactions.date_add "  +
                    "FROM accounttransactions WHERE accounttransactions.deleted = 1;";
        }

        /// <summary>
        /// Plain CREATE TABLE, so running it against a database that already has the table raises
        /// an error. id_org has no foreign key. Every date column is a BIGINT, not a timestamp
        /// type.
        /// </summary>
        public string Create_accounttransactions()
        {
            return @"CREATE TABLE accounttransactions(" +
                     "id BIGSERIAL PRIMARY KEY," +
                     "id_org BIGINT " + " NOT NULL," +
                     "comment TEXT" + "," +
                     "sum REAL" + " NOT NULL," +
                     "deleted BIGINT NOT NULL," +
                     "date_add    BIGINT NOT NULL," +
                     "date_delete BIGINT NOT NULL," +
                     "date_change_config BIGINT NOT NULL);";
        }

        // CARS
        public string CreateCars()
        {
            // Cars table with no foreign keys of its own. id_org defaults to 0, which is accepted
            // only because no constraint ties it to organizations; a BIGSERIAL id there starts at
            // 1. fillings, cars_limit and cars_limit2 reference cars(id), so this table must be
            // created before them.
            return "CREATE TABLE cars(" +
                     "id BIGSERIAL PRIMARY KEY," +
                     "number" + " TEXT NOT NULL," +
                     "model" + " TEXT NOT NULL," +
                     "type_auth" + " BIGINT NOT NULL," +
                                    "rfid_key_size" + " BIGINT NOT NULL," +
                     "rfid_key" + " TEXT NOT NULL," +
                     "password" + " BIGINT NOT NULL," +
                     "day_limit" + " BIGINT NOT NULL," +
                     "month_limit" + " BIGINT NOT NULL," +
                     "last_date" + " BIGINT NOT NULL," +
                     "deleted BIGINT NOT NULL," +
                     "date_add BIGINT NOT NULL," +
                     "date_change_config BIGINT NOT NULL," +
                     "date_delete BIGINT NOT NULL," +
                     "auth_user BIGINT NOT NULL," +
                     "id_org BIGINT NOT NULL DEFAULT 0," +
                     "contract" + "  TEXT);";              // контракт номер
        }

        /// <summary>
        /// Returns three statements: the table and two indexes. PostgreSQL does not index
        /// referencing columns on its own, so the indexes on id_car and id_controller speed up
        /// lookups and the cascade deletes. cars and controllers must both exist first. Deleting a
        /// car or a controller removes its limit rows.
        /// </summary>
        public string CreateCarsLimit()
        {
            // The run of spaces after id_car is only whitespace inside the SQL and has no effect
            // on the column.
            return @"CREATE TABLE cars_limit(id BIGSERIAL PRIMARY KEY,id_car"
                + "        BIGINT NOT NULL," +
                      "id_controller BIGINT NOT NULL," +
                      "limit_month REAL NOT NULL," +
                      "limit_day REAL NOT NULL," +
                      "date_last_filling BIGINT NOT NULL," +
                      "date_read BIGINT NOT NULL," +
                      "FOREIGN KEY(id_car) REFERENCES cars(id) ON DELETE CASCADE ON UPDATE CASCADE," +
                      "FOREIGN KEY(id_controller) REFERENCES controllers(id) ON DELETE CASCADE ON UPDATE CASCADE" + ");\n" +
                      "CREATE INDEX cars_limit_car_idx ON cars_limit(id_car);" +
                      "CREATE INDEX cars_limit_con_idx ON cars_limit(id_controller);";
        }

        /// <summary>
        /// Per-car limit table with no controller column. limit_changed defaults to 0 when an
        /// insert omits it. Unlike cars_limit, no index on id_car is created here.
        /// </summary>
        public string CreateCarsLimit2()
        {
            return @"CREATE TABLE cars_limit2(" +
                     "id BIGSERIAL PRIMARY KEY," +
                     "id_car BIGINT NOT NULL," +
                     "limit_month REAL NOT NULL," +
                     "limit_day REAL NOT NULL," +
                     "date_last_filling BIGINT NOT NULL," +
                     "date_read BIGINT NOT NULL," +
                     "limit_changed INTEGER NOT NULL DEFAULT 0," +
                     "FOREIGN KEY(id_car) REFERENCES cars(id) ON DELETE CASCADE ON UPDATE CASCADE" +
                     ");";
        }
        // CONTROLLER DATES
        public string CreateController_dates()
        {
            // Every identifier here is wrapped in Quotes, so the generated text reads "id",
            // "controllers" and so on. The foreign key requires controllers to exist first. The
            // two exchange dates default to 0 when an insert leaves them out.
            return  @"CREATE TABLE controller_dates(" +
                      $"{Quotes}id{Quotes}" + " BIGSERIAL " + "PRIMARY KEY," +
                      $"{Quotes}id_controller{Quotes}" + " BIGINT NOT NULL," +
                      $"{Quotes}date_exchange{Quotes}" + " BIGINT NOT NULL DEFAULT 0," +
                      $"{Quotes}date_exchange_ok{Quotes}" + " BIGINT NOT NULL DEFAULT 0,"+
                      $"FOREIGN KEY(id_controller) REFERENCES {Quotes}controllers{Quotes}({Quotes}id{Quotes}) ON DELETE CASCADE ON UPDATE CASCADE);";
        }
        // CONTROLLERS
        public string CreateControllers() {
            // Controllers has no foreign keys, so it can be created before the many tables that
            // reference controllers(id). Apart from description and id_tank, every column is NOT
            // NULL with no default, so inserts must supply all of them. id_tank is nullable and
            // not linked to tanks.
            return  @"CREATE TABLE controllers(id"
                    + "        BIGSERIAL PRIMARY KEY," +
                      "address       BIGINT NOT NULL," +
                      "date_change_config BIGINT NOT NULL," +
                      "date_exchange BIGINT NOT NULL," +
                      "description TEXT," +
                      "date_add BIGINT NOT NULL," +
                      "scanning BIGINT NOT NULL," +
                      "deleted BIGINT NOT NULL," +
                      "date_delete BIGINT NOT NULL," +
                      "version_firmware BIGINT NOT NULL," +
                      "version_protocol BIGINT NOT NULL," +
                      "id_group BIGINT NOT NULL," +
                      "cpu_id1    BIGINT NOT NULL," +
                      "cpu_id2    BIGINT NOT NULL," +
                      "cpu_id3    BIGINT NOT NULL," +
                      "first_config_read BIGINT NOT NULL," +
                      "in_stop_mode INTEGER NOT NULL," +
                      "id_tank   BIGINT," +
                      "date_exchange_ok  BIGINT NOT NULL" + ");";
        }
        // EVENT_DATA
        public string CreateEventData() {
            // Besides creating event_data, the same batch adds hatch_open_type and
            // hatch_open_input to trk_mechanical. That table must already exist and must not yet
            // have those columns, or the ALTER statements fail. Rows in event_data are removed
            // when their controller is deleted.
            return @"CREATE TABLE event_data(id"
                   + "    BIGSERIAL PRIMARY KEY," +
                     "id_controller   BIGINT NOT NULL," +
                     "event_date_time BIGINT NOT NULL," +
                     "event_type      BIGINT NOT NULL," +
                     "FOREIGN KEY(id_controller) REFERENCES controllers(id) ON DELETE CASCADE ON UPDATE CASCADE);\n" +
                     "ALTER TABLE trk_mechanical ADD COLUMN hatch_open_type INTEGER NOT NULL DEFAULT 0;\n" +
                     "ALTER TABLE trk_mechanical ADD COLUMN hatch_open_input INTEGER NOT NULL DEFAULT 0;";
        }
        // FILLINGS
        public string CreateFillings() {
            // Fillings references controllers, users, cars and fuels_type, so all four must exist
            // first. id_car is nullable, and with the default MATCH SIMPLE a NULL id_car skips the
            // check, so a filling can have no car. id_tank is required but has no foreign key. The
            // string also creates four indexes, one per referencing column.
            return @"CREATE TABLE fillings(" +
                    "id" + " BIGSERIAL " + "PRIMARY KEY," +
                    "id_controller" + " BIGINT NOT NULL," +
                    "id_user" + "       BIGINT NOT NULL," +
                    "id_car" + "        BIGINT," +
                    "id_fuel" + " BIGINT NOT NULL," +
                    "date_time" + "      BIGINT NOT NULL," +
                    "litre REAL NOT NULL," +
                    "impulse BIGINT NOT NULL," +
                    "impulse_count BIGINT NOT NULL," +
                    "adjusting_factor BIGINT NOT NULL," +
                    "fill_dosimeter BIGINT NOT NULL," +
                    "power_off BIGINT NOT NULL," +
                    "id_tank" + "  BIGINT NOT NULL," +
                    "FOREIGN KEY(id_controller) REFERENCES controllers(id) ON DELETE CASCADE ON UPDATE CASCADE," +
                    "FOREIGN KEY(id_user) REFERENCES users(id) ON DELETE CASCADE ON UPDATE CASCADE," +
                    "FOREIGN KEY(id_car) REFERENCES cars(id) ON DELETE CASCADE ON UPDATE CASCADE," +
                    "FOREIGN KEY(id_fuel) REFERENCES fuels_type(id) ON DELETE CASCADE ON UPDATE CASCADE);\n" +

                    "CREATE INDEX fillings_con_idx ON fillings(id_controller);\n" +
                    "CREATE INDEX fillings_user_idx ON fillings(id_user);\n" +
                    "CREATE INDEX fillings_car_idx ON fillings(id_car);\n" +
                    "CREATE INDEX fillings_fuel_idx ON fillings(id_fuel);";
        }
        // GSM_MODEM_LOGGER
        public string CreateGsmModemLogger() {
            // NOT NULL next to PRIMARY KEY is redundant, since a primary key already forbids NULL,
            // but it is harmless. The trailing CREATE INDEX runs in the same batch and needs the
            // table created just before it.
            return @"CREATE TABLE gsm_modem_logger("
                      + $"{Quotes}id{Quotes}" + "   bigserial " + "NOT NULL " + "PRIMARY KEY," +
                        $"{Quotes}id_controller{Quotes}" + " bigint NOT NULL," +
                        $"{Quotes}id_message{Quotes}" + " INTEGER NOT NULL," +
                        $"{Quotes}date_time{Quotes}" + "  bigint NOT NULL," +
                        $"{Quotes}type_major{Quotes}" + " INTEGER NOT NULL," +
                        $"{Quotes}type_minor{Quotes}" + " INTEGER NOT NULL," +
                        $"{Quotes}error{Quotes}" + " INTEGER NOT NULL," +
                        $"{Quotes}cme_error{Quotes}" + " INTEGER NOT NULL," +
                        $"{Quotes}modem_error{Quotes}" + " INTEGER NOT NULL," +
                        $"{Quotes}state_error{Quotes}" + " INTEGER NOT NULL," +
                        $"{Quotes}count_error{Quotes}" + " INTEGER NOT NULL," +
                        $"{Quotes}param1{Quotes}" + " INTEGER NOT NULL," +
                        $"{Quotes}param2{Quotes}" + " INTEGER NOT NULL," +
                        $"{Quotes}param3{Quotes}" + " INTEGER NOT NULL," +
                        $"FOREIGN KEY(id_controller) REFERENCES {Quotes}controllers{Quotes}({Quotes}id{Quotes}) " +
                                  "ON DELETE CASCADE ON UPDATE CASCADE);" +
                        "\nCREATE INDEX gsm_modem_logger_con_idx ON gsm_modem_logger(id_controller);";
        }
        // JOURNAL_READ_PARAMS
        public string CreateJournalReadParams() {
            // Table keyed to controllers with a cascading foreign key. Every column is NOT NULL
            // with no default. Unlike fillings or gsm_modem_logger, no index on id_controller is
            // created.
            return @"CREATE TABLE journal_read_params(id"
                      + "    BIGSERIAL PRIMARY KEY," +
                     "id_controller BIGINT NOT NULL," +
                     "date          BIGINT NOT NULL," +
                     "max_messages  BIGINT NOT NULL," +
                     "index_last_message BIGINT NOT NULL," +
                     "roll          BIGINT NOT NULL," +
                     "FOREIGN KEY(id_controller) REFERENCES controllers(id) ON DELETE CASCADE ON UPDATE CASCADE);";
        }
        
        // LEVEL_METERS_DATA

        public string CreateLevelMetersData()
        {
            // Each measurement column is paired with a boolean _valid column, and all of them are
            // NOT NULL, so an insert must give a value and a flag even when the reading is
            // missing. The primary key and foreign keys are named constraints, and level_meters
            // must exist first.
            return @"CREATE TABLE level_meters_data(" +
                        "id bigserial NOT NULL," +
                        "id_level_meter bigint NOT NULL," +
                        "id_controller bigint NOT NULL," +
                        "id_user bigint NOT NULL," +
                        "date_time bigint NOT NULL," +
                        "level double precision NOT NULL," +
                        "level_valid boolean NOT NULL," +
                        "temperature double precision NOT NULL," +
                        "temperature_valid boolean NOT NULL," +
                        "fill double precision NOT NULL," +
                        "fill_valid boolean NOT NULL," +
                        "all_volume double precision NOT NULL," +
                        "all_volume_valid boolean NOT NULL," +
                        "mass double precision NOT NULL," +
                        "mass_valid boolean NOT NULL," +
                        "density double precision NOT NULL," +
                        "density_valid boolean NOT NULL," +
                        "fuel_volume double precision NOT NULL," +
                        "fuel_volume_valid boolean NOT NULL," +
                        "level_water double precision NOT NULL," +
                        "level_water_valid boolean NOT NULL," +
                        "level_critical bigint NOT NULL," +
                        "level_critical_valid boolean NOT NULL," +
                        "CONSTRAINT level_meters_data_pkey PRIMARY KEY(id)," +
                        "CONSTRAINT level_meters_data_id_controller_fkey FOREIGN KEY(id_controller)REFERENCES controllers(id) MATCH SIMPLE ON UPDATE CASCADE ON DELETE CASCADE," +
                        "CONSTRAINT level_meters_data_id_level_meter_fkey FOREIGN KEY(id_level_meter) REFERENCES level_meters(id) MATCH SIMPLE ON UPDATE CASCADE ON DELETE CASCADE" +
                        ");";
        }

        // OILDEPOTS
        public string CreateOildepots()
        {
            // Standalone table with no foreign keys in either direction among these statements.
            // Only id, deleted and date_delete are required.
            return "CREATE TABLE oildepots(" +
                "id bigserial NOT NULL," +
                "name text," +
                "description text," +
                "latitude double precision," +
                "longitude double precision," +
                "deleted bigint NOT NULL," +
                "date_delete bigint NOT NULL," +
                "CONSTRAINT oildepots_pkey PRIMARY KEY(id)" +
                ");";
        }
        // ORGANIZATIONS
        public string CreateOrganizations() {
            // Organizations has no foreign keys of its own, but plan_fillings references it, so it
            // must be created first. Only show_on_map has a default, which is 1. Because cars and
            // users do not link to it, their id_org default of 0 does not conflict with it.
            return @"CREATE TABLE organizations(id BIGSERIAL PRIMARY KEY,name"
                   + " TEXT NOT NULL," +
                     "short_name TEXT NOT NULL," +
                     "inn TEXT," +
                     "kpp TEXT," +
                     "contacts TEXT," +
                     "deleted BIGINT NOT NULL," +
                     "date_add BIGINT NOT NULL," +
                     "date_delete BIGINT NOT NULL," +
                     "date_change_config BIGINT NOT NULL," +
                     "acount_limit REAL," +
                     "acount_state REAL," +
                     "acount_state_date BIGINT," +
                     "color TEXT," +
                     "show_on_map INTEGER NOT NULL DEFAULT 1);";
        }
        /// <summary>
        /// Every column except id is nullable. A NULL id_org or id_fuel_type skips its foreign key
        /// check. Deleting the organization or fuel type deletes the matching plan rows.
        /// </summary>
        public string CreatePlanFillings()
        {
            return @"CREATE TABLE plan_fillings(" +
                     "id bigserial NOT NULL," +
                     "id_org bigint," +
                     "date_time bigint," +
                     "litre double precision," +
                     "id_fuel_type bigint," +
                     "CONSTRAINT plan_fillings_pk PRIMARY KEY(id)," +
                     "FOREIGN KEY(id_org) REFERENCES organizations(id) ON DELETE CASCADE ON UPDATE CASCADE," +
                     "FOREIGN KEY(id_fuel_type) REFERENCES fuels_type(id) ON DELETE CASCADE ON UPDATE CASCADE);";
        }
        public string CreatePlanGroupFillings()
        {
            // The table and its referenced tables are qualified with public, so this one is
            // created in that schema whatever the search_path is. The unqualified statements
            // elsewhere follow search_path instead. fuels_type and group_tanks must exist first.
            return @"CREATE TABLE public.plan_group_fillings(" +
                        "id BIGSERIAL PRIMARY KEY," +
                        "id_group_tank bigint," +
                        "date_time bigint," +
                        "litre double precision," +
                        "id_fuel_type bigint," +
                        "CONSTRAINT plan_group_fillings_id_fuel_type_fkey FOREIGN KEY (id_fuel_type)" +
                            "REFERENCES public.fuels_type(id) MATCH SIMPLE "+
                            "ON UPDATE CASCADE ON DELETE CASCADE," +
                        "CONSTRAINT plan_group_fillings_id_group_tank_fkey FOREIGN KEY(id_group_tank)" +
                            "REFERENCES public.group_tanks(id) MATCH SIMPLE " +
                            "ON UPDATE CASCADE ON DELETE CASCADE);";
        }
        public string CreatePlanTankFillings()
        {
            // Same shape as plan_group_fillings, but it references public.tanks. CreateTank must
            // have run first, and it must have created tanks in public.
            return @"CREATE TABLE public.plan_tank_fillings(" +
                        "id BIGSERIAL PRIMARY KEY," +
                        "id_tank bigint," +
                        "date_time bigint," +
                        "litre double precision," +
                        "id_fuel_type bigint," +
                        "CONSTRAINT plan_tank_fillings_id_fuel_type_fkey FOREIGN KEY (id_fuel_type)" +
                            "REFERENCES public.fuels_type(id) MATCH SIMPLE " +
                            "ON UPDATE CASCADE ON DELETE CASCADE," +
                        "CONSTRAINT plan_tank_fillings_id_tank_fkey FOREIGN KEY(id_tank)" +
                            "REFERENCES public.tanks(id) MATCH SIMPLE " +
                            "ON UPDATE CASCADE ON DELETE CASCADE);";
        }
        // POURINGS 
        public string CreatePourings() {
            // id_section cascades on update and delete. The id_user key has no ON clause, so it
            // defaults to NO ACTION, and a user who still has pourings cannot be deleted. sections
            // and users must exist first.
            return @"CREATE TABLE pourings(id bigserial NOT NULL,"
                   + "id_section  bigint NOT NULL," +
                     "operation_type  int NOT NULL," +
                     "date_time bigint NOT NULL," +
                     "id_user  bigint NOT NULL," +
                     "operation_source  int NOT NULL," +
                     "operation_location  int NOT NULL," +
                     "invoice_number varchar(50)," +
                     "invoice_date_time bigint," +
                     "invoice_volume  double precision," +
                     "invoice_density double precision," +
                     "invoice_temperature double precision," +
                     "invoice_mass double precision," +
                     "start_date_time bigint," +
                     "start_level  double precision," +
                     "start_volume  double precision," +
                     "start_density double precision," +
                     "start_temperature double precision," +
                     "end_date_time bigint," +
                     "end_level  double precision," +
                     "end_volume  double precision," +
                     "end_density double precision," +
                     "end_temperature double precision," +
                     "tank_truck_info  text," +
                     "tank_truck_driver text," +
                     "tank_truck_full_volume  double precision," +
                     "tank_truck_volume  double precision," +
                     "tank_truck_density  double precision," +
                     "fact_litre   double precision," +
                     "fact_kg double precision," +
                     "fact_density double precision," +
                     "date_time_corection bigint," +
                     "price double precision NOT NULL," +
                     "CONSTRAINT pouring_pkey PRIMARY KEY(id)," +
                     "CONSTRAINT pouring_id_section_fkey FOREIGN KEY(id_section)" +
                         "REFERENCES sections(id) MATCH SIMPLE " +
                         "ON UPDATE CASCADE ON DELETE CASCADE," +
                     "CONSTRAINT pouring_id_user_fkey FOREIGN KEY(id_user)" +
                         "REFERENCES users(id) MATCH SIMPLE);";
        }
        /// <summary>
        /// Same columns as pourings, plus pouring_ready and date_first. Both are NOT NULL with no
        /// default, so every insert must supply them. The constraints use pouring2_ names because
        /// the primary key creates an index, and index names must be unique within a schema, so
        /// reusing pouring_pkey would fail if pourings exists.
        /// </summary>
        public string CreatePourings2() {
            return @"CREATE TABLE pourings2(id bigserial NOT NULL,"
                   + "id_section  bigint NOT NULL," +
                     "operation_type  int NOT NULL," +
                     "date_time bigint NOT NULL," +
                     "id_user  bigint NOT NULL," +
                     "operation_source  int NOT NULL," +
                     "operation_location  int NOT NULL," +
                     "invoice_number varchar(50)," +
                     "invoice_date_time bigint," +
                     "invoice_volume  double precision," +
                     "invoice_density double precision," +
                     "invoice_temperature double precision," +
                     "invoice_mass double precision," +
                     "start_date_time bigint," +
                     "start_level  double precision," +
                     "start_volume  double precision," +
                     "start_density double precision," +
                     "start_temperature double precision," +
                     "end_date_time bigint," +
                     "end_level  double precision," +
                     "end_volume  double precision," +
                     "end_density double precision," +
                     "end_temperature double precision," +
                     "tank_truck_info  text," +
                     "tank_truck_driver text," +
                     "tank_truck_full_volume  double precision," +
                     "tank_truck_volume  double precision," +
                     "tank_truck_density  double precision," +
                     "fact_litre   double precision," +
                     "fact_kg double precision," +
                     "fact_density double precision," +
                     "date_time_corection bigint," +
                     "price double precision NOT NULL," +
                     "pouring_ready int NOT NULL," +
                     "date_first bigint NOT NULL," +
                     "CONSTRAINT pouring2_pkey PRIMARY KEY(id)," +
                     "CONSTRAINT pouring2_id_section_fkey FOREIGN KEY(id_section)" +
                         "REFERENCES sections(id) MATCH SIMPLE " +
                         "ON UPDATE CASCADE ON DELETE CASCADE," +
                     "CONSTRAINT pouring2_id_user_fkey FOREIGN KEY(id_user)" +
                         "REFERENCES users(id) MATCH SIMPLE);";
        }

        // SECTIONS
        public string CreateSections()
        {
            // Each measured quantity has an _up/_low threshold pair and a _use switch. Only fill
            // is switched on by default, with 90 as the upper and 10 as the lower limit; every
            // other threshold defaults to 0 and false. tanks and fuels_type must exist first.
            // id_level_meter and id_calibration are not linked to other tables.
            return "CREATE TABLE sections(" +
                        "id bigserial NOT NULL," +
                        "id_tank bigint NOT NULL," +
                        "id_fuels_type bigint NOT NULL," +
                        "id_level_meter bigint," +
                        "height double precision " + " NOT NULL," +
                        "level_height_low double precision NOT NULL DEFAULT 0," +
                        "level_height_up double precision NOT NULL DEFAULT 0," +
                        "volume_low double precision NOT NULL DEFAULT 0," +
                        "volume_up double precision NOT NULL DEFAULT 0," +
                        "volume double precision NOT NULL DEFAULT 0," +
                        "id_calibration bigint," +
                        "description text," +
                        "note text," +
                        "level_up double precision NOT NULL DEFAULT 0," +
                        "level_low double precision NOT NULL DEFAULT 0," +
                        "level_use boolean NOT NULL DEFAULT 'false'," +

                        "temperature_up double precision NOT NULL DEFAULT 0," +
                        "temperature_low double precision NOT NULL DEFAULT 0," +
                        "temperature_use boolean NOT NULL DEFAULT 'false'," +

                        "fill_up double precision NOT NULL DEFAULT 90," +
                        "fill_low double precision NOT NULL DEFAULT 10," +
                        "fill_use boolean NOT NULL DEFAULT 'true'," +

                        "all_volume_up double precision NOT NULL DEFAULT 0," +
                        "all_volume_low double precision NOT NULL DEFAULT 0," +
                        "all_volume_use boolean NOT NULL DEFAULT 'false'," +

                        "mass_up double precision NOT NULL DEFAULT 0," +
                        "mass_low double precision NOT NULL DEFAULT 0," +
                        "mass_use boolean NOT NULL DEFAULT 'false'," +

                        "density_low double precision NOT NULL DEFAULT 0," +
                        "density_up double precision NOT NULL DEFAULT 0," +
                        "density_use boolean NOT NULL DEFAULT 'false'," +

                        "fuel_volume_low double precision NOT NULL DEFAULT 0," +
                        "fuel_volume_up double precision NOT NULL DEFAULT 0," +
                        "fuel_volume_use boolean NOT NULL DEFAULT 'false'," +

                        "level_water_low double precision NOT NULL DEFAULT 0," +
                        "level_water_up double precision NOT NULL DEFAULT 0," +
                        "level_water_use boolean NOT NULL DEFAULT 'false'," +

                        "control_level bigint NOT NULL DEFAULT 0," +

                        "deleted bigint NOT NULL," +
                        "date_delete bigint NOT NULL," +
                        "CONSTRAINT sections_pkey PRIMARY KEY(id)," +
                        "CONSTRAINT csection_id_tank_fkey FOREIGN KEY(id_tank)" +
                            "REFERENCES tanks(id) MATCH SIMPLE " +
                            "ON UPDATE CASCADE ON DELETE CASCADE," +
                        "CONSTRAINT csection_id_fuels_type_fkey FOREIGN KEY(id_fuels_type)" +
                            "REFERENCES fuels_type(id) MATCH SIMPLE " +
                            "ON UPDATE CASCADE ON DELETE CASCADE" +
                    ");";
        }
        // TANK    
        public string CreateTank() {
            // Tanks has no foreign keys, and id_organization is not linked to organizations.
            // sections and plan_tank_fillings reference tanks(id), so this table must be created
            // before them.
            return @"CREATE TABLE tanks(id"
                  + " bigserial NOT NULL," +
                    "description text," +
                    "section_count int NOT NULL," +
                    "note text," +
                    "id_organization bigint," +
                    "latitude double precision," +
                    "longitude double precision," +
                    "deleted bigint NOT NULL," +
                    "date_delete bigint NOT NULL," +
                    "CONSTRAINT tanks_pkey PRIMARY KEY(id));";
        }
        // TRK_SUMMATOR    
        public string CreateTrkSummator() {
            // Identifiers are quoted through Quotes, as in controller_dates. date_read, doze and
            // status default to 0, while summator must always be given.
            return @"CREATE TABLE trk_summator("
                      + $"{Quotes}id{Quotes}" + " BIGSERIAL " + "PRIMARY KEY," +
                        $"{Quotes}id_controller{Quotes}" + "  BIGINT NOT NULL," +
                        $"{Quotes}index_trk{Quotes}" + " INTEGER NOT NULL," +
                        $"{Quotes}summator{Quotes}" + " double precision NOT NULL," +
                        $"{Quotes}date_read{Quotes}" + " BIGINT NOT NULL DEFAULT 0," +
                        $"{Quotes}doze{Quotes}" + " INTEGER NOT NULL DEFAULT 0," +
                        $"{Quotes}status{Quotes}" + " INTEGER NOT NULL DEFAULT 0," +
                        $"FOREIGN KEY(id_controller) REFERENCES {Quotes}controllers{Quotes}({Quotes}id{Quotes}) " +
                                  "ON DELETE CASCADE ON UPDATE CASCADE);";
        }

        // USERS
        public string CreateUsers() {
            // Users has no foreign keys of its own. fillings, pourings, pourings2, users_limit and
            // users_limit2 reference it, so it must be created before them. input_odometr defaults
            // to 1, and id_org defaults to 0 with no constraint.
            return @"CREATE TABLE users(id"
                      + "            BIGSERIAL PRIMARY KEY," +
                            "full_name     TEXT NOT NULL," +
                            "short_name    TEXT NOT NULL," +
                            "type_auth     BIGINT NOT NULL," +
                            "rfid_key_size BIGINT NOT NULL," +
                            "rfid_key      TEXT NOT NULL," +
                            "password      BIGINT NOT NULL," +
                            "type          BIGINT NOT NULL," +
                            "admin_controller BIGINT NOT NULL," +
                            "day_limit     BIGINT NOT NULL," +
                            "month_limit   BIGINT NOT NULL," +
                            "last_date     BIGINT NOT NULL," +
                            "deleted       BIGINT NOT NULL," +
                            "date_add      BIGINT NOT NULL," +
                            "date_change_config BIGINT NOT NULL," +
                            "date_delete   BIGINT NOT NULL," +
                            "auth_auto BIGINT NOT NULL," +
                            "id_org BIGINT NOT NULL DEFAULT 0," +
                            "note      TEXT," +
                            "contract      TEXT," +
                            "input_odometr INTEGER NOT NULL DEFAULT 1" + ");";
        }
        // USERS_LIMITS
        public string CreateUsersLimit() {
            // Per-user, per-controller limits, created with two indexes in the same batch. Both
            // users and controllers must exist first. Deleting either one removes its limit rows.
            return @"CREATE TABLE users_limit(id"
                      + "            BIGSERIAL PRIMARY KEY," +
                        "id_user BIGINT NOT NULL," +
                        "id_controller BIGINT NOT NULL," +
                        "limit_month   REAL NOT NULL," +
                        "limit_day     REAL NOT NULL," +
                        "date_last_filling BIGINT NOT NULL," +
                        "date_read BIGINT NOT NULL," +
                        "FOREIGN KEY(id_user) REFERENCES users(id) ON DELETE CASCADE ON UPDATE CASCADE," +
                        "FOREIGN KEY(id_controller) REFERENCES controllers(id) ON DELETE CASCADE ON UPDATE CASCADE);\n" +
                        "CREATE INDEX users_limit_user_idx ON users_limit(id_user);\n" +
                        "CREATE INDEX users_limit_con_idx ON users_limit(id_controller);";
        }
        // USERS_LIMITS2
        public string CreateUsersLimit2()
        {
            // The index is named users_limit_user_idx2 and not users_limit_user_idx. Index names
            // share one namespace per schema, so reusing the users_limit name would fail once that
            // table exists.
            return @"CREATE TABLE users_limit2(id"
                      + "            BIGSERIAL PRIMARY KEY," +
                        "id_user       BIGINT NOT NULL," +
                        "limit_month REAL NOT NULL,"+
                        "limit_day REAL NOT NULL,"+
                        "date_last_filling BIGINT NOT NULL," +
                        "date_read BIGINT NOT NULL," +
                        "limit_changed INTEGER NOT NULL DEFAULT 0," +
                        "FOREIGN KEY(id_user) REFERENCES users(id) ON DELETE CASCADE ON UPDATE CASCADE);\n" +
                        "CREATE INDEX users_limit_user_idx2 ON users_limit2(id_user);";
        }
    }
}
