using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using BLToolkit.Data.Linq;
using ControllerDevice;
using SolroNor.Data;
using SolroNor.Source.Comunicator;
using SolroNor.Source.Config;
using SolroNor.Source.Config.Tank;
using SolroNor.Source.Config.Synchronization;
using SolroNor.Source.Data;
using SolroNor.Utils;
using SolroNor.Utils.Protocol;
using System.Windows.Forms;
using Xunit;

namespace SolroNor.Tests
{
    /// <summary>
    /// Tanks and level meters as the program joins them: the communicator of the controller's version over
    /// protocol v1 to the device stand-in, the fuel-arrival sync over the journal, on a fresh database.
    /// </summary>
    [Collection("Database")]
    public class TankTests : IDisposable
    {
        private readonly Device _device = new Device();
        private readonly DatalinkProtocolTcpIp _link;
        private readonly DbController _controller;
        private readonly DbLevelMeters _levelMeter;

        public TankTests()
        {
            int port = _device.Start(0);
            _link = new DatalinkProtocolTcpIp(new TcpIpHelper(DatalinkProtocolTcpIp.GetIpAddressParams("127.0.0.1", port)));
            _link.SleepAfterErrorTimeout = 0;
            using (var db = new FendevikDB())
            {
                db.Insert(new DbController { Description = "АЗС", Address = 1, IsDeleted = 1, DateAdd = DateTime.Now.Ticks });
                _controller = db.Controllers.OrderByDescending(c => c.Id).First();
                db.Insert(new DbLevelMeters { IdController = _controller.Id, IndexOnController = 0, Type = (int)LMTypes.LS_0372 });
                _levelMeter = db.LevelMeters.Single(l => l.IdController == _controller.Id);
            }
        }

        public void Dispose()
        {
            _link.Close();
            _device.Stop();
        }

        /// <summary>As the program reads a controller: the codec of its version, then the communicator of that version.</summary>
        private Comunicator Connect()
        {
            FendevikProtocol protocol = FendevikProtocolFactory.GetProtocol(_link, _controller);
            protocol.Open((byte)_controller.Address);
            ControllerSoftwareVersion version = protocol.GetVersionSoftware();
            return new ComunicatorFactory(_controller, protocol.reConnect(version), FormMain._loc).GetComunicator(version);
        }

        /// <summary>
        /// A tank of two sections made as the ribbon's "add tank" makes it (CountSection, then FormTankConfig), linked to the
        /// controller through ExistControllerForTank as the tank's menu does.
        /// </summary>
        [Fact]
        public void Tank_WithTwoSections_LinkedToAController_IsSavedAndReadBack()
        {
            string name = "Резервуар " + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (var db = new FendevikDB())
                db.Insert(new DbFuelsType { ShortName = "ДТ", LongName = "ДТ", UseInApp = true });
            using (var main = new FormMain())
                RefDataFormTests.Press(main, "AddTankEventClick", d =>
                {
                    if (d is CountSection)
                        RefDataFormTests.Field<NumericUpDown>(d, "numericUpDownCount").Value = 2;
                    else
                    {
                        var general = RefDataFormTests.Field<TankCommonPanel>(d, "_panelGeneral");
                        general.textBoxName.Text = name;
                        general.textBoxLatitude.Text = general.textBoxLongitude.Text = "0";
                        for (int i = 1; i <= 2; i++)
                        {
                            var section = RefDataFormTests.Field<TankSectionPanel>(d, "_panelSection" + i);
                            foreach (var box in new[] { section.textBoxHeight, section.textBoxLevelMin, section.textBoxVolumeMinInvoice, section.textBoxLevelMax,
                                section.textBoxVolumeMin, section.textBoxVolumeMax, section.textBoxVolumFull, section.textBoxPeackVolume })
                                box.Text = "100";
                            section.textBoxDescription.Text = "Секция " + i;
                        }
                    }
                });
            DbTanks tank;
            using (var db = new FendevikDB())
                tank = db.Tanks.Single(t => t.Description == name);
            using (var link = new ExistControllerForTank(tank))
            {
                link.Show();
                RefDataFormTests.Field<ComboBox>(link, "comboBoxController").SelectedIndex =
                    RefDataFormTests.Field<System.Collections.Generic.List<DbController>>(link, "_controllers").FindIndex(c => c.Id == _controller.Id);
                link.GetType().GetMethod("OKBtn_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(link, new object[] { link, EventArgs.Empty });
            }
            using (var db = new FendevikDB())
            {
                Assert.Equal(2L, tank.SectionCount);
                Assert.Equal(new[] { "Секция 1", "Секция 2" }, db.TankSections.Where(s => s.IdTank == tank.Id).OrderBy(s => s.IndexOfSection).Select(s => s.Description).ToArray());
                Assert.Equal(_controller.Id, db.Communication.Single(c => c.IDTank == tank.Id).IDController);
            }
        }

        /// <summary>
        /// Справочники → Резервуары → "Добавить": a minimum volume by invoice typed with a decimal comma, which the window's
        /// check lets through, is stored in the section's whole litres.
        /// </summary>
        [Fact]
        public void Tank_AddedWithADecimalMinimumVolumeByInvoice_IsStoredInWholeLitres()
        {
            string name = "Резервуар " + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (var db = new FendevikDB())
                db.Insert(new DbFuelsType { ShortName = "ДТ", LongName = "ДТ", UseInApp = true });
            using (new FormMain()) // the window of the menu; its constructor sets the decimal point of FormMain.formatInfo
            using (var form = new FormTanks { CurrentUserAdmin = true })
            {
                form.Show();
                RefDataFormTests.Press(form, "btnAdd_Click", d =>
                {
                    var general = RefDataFormTests.Field<TankCommonPanel>(d, "_panelGeneral");
                    general.textBoxName.Text = name;
                    general.textBoxLatitude.Text = general.textBoxLongitude.Text = "0";
                    var section = RefDataFormTests.Field<TankSectionPanel>(d, "_panelSection1");
                    foreach (var box in new[] { section.textBoxHeight, section.textBoxLevelMin, section.textBoxLevelMax,
                        section.textBoxVolumeMin, section.textBoxVolumeMax, section.textBoxVolumFull, section.textBoxPeackVolume })
                        box.Text = "100";
                    section.textBoxVolumeMinInvoice.Text = "150,6";
                });
            }
            using (var db = new FendevikDB())
                Assert.Equal(151L, db.TankSections.Single(s => s.IdTank == db.Tanks.Single(t => t.Description == name).Id).VolumeLowInvoice);
        }

        /// <summary>
        /// "Приход топлива" entered by hand in the culture the program sets at its start (ru): the price is stored whether
        /// it is typed with a point or with a comma.
        /// </summary>
        [Fact]
        public void FuelArrival_EnteredByHand_IsStoredWithThePriceTypedWithAPointOrAComma()
        {
            string name = "Резервуар " + Guid.NewGuid().ToString("N").Substring(0, 8);
            long sectionId = AddSection(name);
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("ru"); // as FormMain_Shown sets it
            try
            {
                using (var main = new FormMain())
                    foreach (string price in new[] { "56.70", "56,70" })
                        RefDataFormTests.Press(main, "toolStripButtonFuelArrival_Click", d => // the questions on the fields left empty: yes
                        {
                            var form = (FormFuelArrivalConfig)d;
                            form.comboBoxTank.SelectedIndex = form.comboBoxTank.Items.IndexOf(name);
                            form.comboBoxSection.SelectedIndex = 0;
                            RefDataFormTests.Field<TextBox>(d, "textBoxBeginVolume").Text = "1000";
                            RefDataFormTests.Field<TextBox>(d, "textBoxEndVolume").Text = "5000";
                            RefDataFormTests.Field<TextBox>(d, "textBoxPrice").Text = price;
                        });
            }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
            using (var db = new FendevikDB())
                Assert.Equal(new[] { 56.7, 56.7 }, db.Pourings2.Where(p => p.IdSection == sectionId).Select(p => p.Price).ToArray());
        }

        /// <summary>
        /// A new "Приход топлива" entered by hand is a first edit: the invoice volume is stored as the real one, with no
        /// question and a zero delta. A second edit of its volume asks and adds the difference to the delta.
        /// </summary>
        [Fact]
        public void FuelArrival_New_IsAFirstEdit_ASecondEditAsksAndAddsTheDifference()
        {
            string name = "Резервуар " + Guid.NewGuid().ToString("N").Substring(0, 8);
            long sectionId = AddSection(name);
            string question = FormFuelArrivalConfig._loc.GetString("InvoiceVolumeChanged1");
            List<string> messages;
            using (var main = new FormMain())
                messages = RefDataFormTests.Press(main, "toolStripButtonFuelArrival_Click", d => // the questions on the fields left empty: yes
                {
                    var form = (FormFuelArrivalConfig)d;
                    form.comboBoxTank.SelectedIndex = form.comboBoxTank.Items.IndexOf(name);
                    form.comboBoxSection.SelectedIndex = 0;
                    foreach (var box in new[] { "textBoxTTN_number:1", "textBoxTTN_volume:1000", "textBoxTTN_density:840", "textBoxBeginVolume:4000",
                        "textBoxBeginDensity:840", "textBoxEndVolume:5000", "textBoxEndDensity:840", "textBoxPrice:50" })
                        RefDataFormTests.Field<TextBox>(d, box.Split(':')[0]).Text = box.Split(':')[1];
                });
            Assert.DoesNotContain(messages, m => m.StartsWith(question));
            DbPourings2 arrival;
            using (var db = new FendevikDB())
                arrival = db.Pourings2.Single(p => p.IdSection == sectionId);
            Assert.Equal(new[] { 1000.0, 1000, 0 }, new[] { arrival.InvoiceVolume, arrival.InvoiceVolumeReal, arrival.InvoiceVolumeDelta });

            using (var form = new FormFuelArrivalConfig { FuelArrival = arrival, CurrentUserID = arrival.IdUser })
                messages = RefDataFormTests.Press(null, () => form.ShowDialog(), d => RefDataFormTests.Field<TextBox>(d, "textBoxTTN_volume").Text = "1050");
            Assert.Single(messages, m => m.StartsWith(question));
            Assert.Equal(new[] { 1050.0, 1000, 50 }, new[] { arrival.InvoiceVolume, arrival.InvoiceVolumeReal, arrival.InvoiceVolumeDelta });
        }

        /// <summary>A tank with one section of fuel, as the reference windows make them; gives the section's id.</summary>
        private static long AddSection(string name)
        {
            using (var db = new FendevikDB())
            {
                db.Insert(new DbTanks { Description = name, SectionCount = 1, IsDeleted = 1 });
                db.Insert(new DbFuelsType { ShortName = "ДТ", UseInApp = true });
                db.Insert(new DbTankSections { IdTank = db.Tanks.Max(t => t.Id), IdFuelType = db.FuelsType.Max(f => f.Id), Description = "Секция 1", Volume = 10000, IsDeleted = 1 });
                return db.TankSections.Max(s => s.Id);
            }
        }

        /// <summary>
        /// Level meter 1 of type 1 (all values needed) and meter 2 of type 2 (LS_0372) with no table, so no volumes: each
        /// reading is judged by its own meter's type, so both are stored. Meter 1's table is on the controller, written
        /// while it was of type 2 (only that type gets one written); the stand-in gives volumes only from a table.
        /// </summary>
        [Fact]
        public void LevelMetersOfTwoTypes_ReadFromTheController_AreBothStored()
        {
            _device.Levels = new float[] { 800, 1500 }; // mm
            DbLevelMeters first, second = _levelMeter;
            using (var db = new FendevikDB())
            {
                second.IndexOnController = 1;
                db.Update(second);
                db.Insert(new DbLevelMeters { IdController = _controller.Id, IndexOnController = 0, Type = (int)LMTypes.LS_0372 });
                first = db.LevelMeters.Single(l => l.IdController == _controller.Id && l.IndexOnController == 0);
                for (int i = 1; i <= 200; i++) // only a table of 200 points is written
                    db.Insert(new FendevikDbLevelMeterTable { IdLevelMeter = first.Id, IdPoint = i, Levelmm = 10 * i, Volume = 50 * i });
                db.Insert(new FendevikDbLevelMeterParams { IdLevelMeter = first.Id });
            }
            Comunicator comunicator = Connect();
            comunicator.WriteLevelMetersParams_(first, 0);
            using (var db = new FendevikDB())
            {
                first.Type = 1;
                db.Update(first);
            }
            Assert.True(comunicator.ReadLevelMeter());
            using (var db = new FendevikDB())
            {
                Assert.Equal(0.8f, db.LevelMetersData.Single(d => d.IdLevelMeter == first.Id).Level); // m
                Assert.Equal(1.5f, db.LevelMetersData.Single(d => d.IdLevelMeter == second.Id).Level);
            }
        }

        [Fact]
        public void CalibrationTable_WrittenToTheController_IsReadBackIntoTheDatabase()
        {
            using (var db = new FendevikDB())
            {
                for (int i = 1; i <= 200; i++)
                    db.Insert(new FendevikDbLevelMeterTable { IdLevelMeter = _levelMeter.Id, IdPoint = i, Levelmm = 10 * i, Volume = 50 * i });
                db.Insert(new FendevikDbLevelMeterParams { IdLevelMeter = _levelMeter.Id });
            }
            Comunicator comunicator = Connect();
            comunicator.WriteLevelMetersParams_(_levelMeter, 0);
            using (var db = new FendevikDB())
            {
                db.LmTable.Where(t => t.IdLevelMeter == _levelMeter.Id).Delete();
                comunicator.ReadLevelMetersParams(db, db, 0, _levelMeter);
                var table = db.LmTable.Where(t => t.IdLevelMeter == _levelMeter.Id).OrderBy(t => t.IdPoint).ToList();
                Assert.Equal(200, table.Count);
                Assert.Equal(new long[] { 1990, 9950 }, new[] { table[198].Levelmm, table[198].Volume });
            }
        }

        /// <summary>The calibration table of a v2 Omnicomm level meter (type 2) after an import of 101 points from Excel, shown in its window.</summary>
        [Fact]
        public void CalibrationTable_ImportedFromExcel_IsShown()
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            ExcelExport.FileName = file;
            ExcelExport.GetLM(Enumerable.Range(1, 101).Select(i => new FendevikDbLevelMeterTable { Levelmm = 10 * i, Volume = 50 * i }).ToList());
            try
            {
                using (var form = new FormViewCalibrTable { param = _levelMeter, IdLevelMeter = _levelMeter.Id, LevelMeterType = 2, CurrentUserAdmin = true })
                {
                    form.Show();
                    var messages = RefDataFormTests.Press(form, "tbsExcelImport_Click", d =>
                        ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                            .GetValue(RefDataFormTests.Field<OpenFileDialog>(form, "openFileDialog1"))).Text = file);
                    Assert.Single(messages); // the question only
                    var grid = RefDataFormTests.Field<DataGridView>(form, "dataGridViewTable");
                    Assert.Equal(101, grid.Rows.Count);
                    Assert.Equal(5050L, Convert.ToInt64(grid.Rows[100].Cells[4].Value));
                }
            }
            finally { System.IO.File.Delete(file); }
        }

        /// <summary>
        /// The controller journals the start and the end of a fuel arrival (4/103) with the level meter's readings; the sync
        /// pairs them (the start carries the end's time) into one arrival of the section whose level meter it is.
        /// </summary>
        [Fact]
        public void FuelArrival_FromTheStartAndEndReadingsInTheJournal_IsStoredWithTheVolumeReceived()
        {
            long start = 1780000000, end = start + 1800;
            long sectionId;
            using (var db = new FendevikDB())
            {
                db.Insert(new DbUsers { FullName = "Оператор", ShortName = "Оператор", DateAdd = DateTime.Now.Ticks });
                long userId = db.Users.Max(u => u.Id);
                db.Insert(new DbTanks { Description = "Резервуар 1", SectionCount = 1, IsDeleted = 1 });
                long tankId = db.Tanks.Max(t => t.Id);
                db.Insert(new DbFuelsType { ShortName = "АИ-92", UseInApp = true });
                long fuelId = db.FuelsType.Max(f => f.Id);
                db.Insert(new DbTankSections { IdTank = tankId, IdFuelType = fuelId, Description = "Секция 1", IdLevelMeter = _levelMeter.Id, IsDeleted = 1 });
                sectionId = db.TankSections.Max(s => s.Id);
                db.Insert(new FendevikDbCommunication { IDController = _controller.Id, IDTank = tankId });
                db.Insert(new FendevikDbJournalMessage { IdController = _controller.Id, TypeMajor = 4, TypeMinor = 103, idUser = userId,
                    params_32_0 = start, params_16_0 = end & 0xFFFF, params_16_4 = end >> 16, params_16_2 = 12345, params_32_2 = 20000 });
                db.Insert(new FendevikDbJournalMessage { IdController = _controller.Id, TypeMajor = 4, TypeMinor = 103, idUser = userId,
                    params_32_0 = end, params_16_0 = 5000, params_16_2 = 15432, params_32_2 = 25000 });
            }

            new FuelArrivalSync(new LoadingNotifier(new CancellationTokenSource())).SyncArrival();

            using (var db = new FendevikDB())
            {
                DbPourings2 arrival = db.Pourings2.Single(p => p.IdSection == sectionId);
                Assert.Equal(5000.0, arrival.FactLitre);
                Assert.Equal(1234.5, arrival.StartLevel);
                Assert.Equal(new DateTime(1970, 1, 1).AddSeconds(end).Ticks, arrival.EndDateTime);
            }
        }

        /// <summary>
        /// Two tanks of one controller take fuel at the same time: both starts are journalled before the first end. Each
        /// end completes the arrival of its own level meter's section.
        /// </summary>
        [Fact]
        public void FuelArrivals_OfTwoTanksAtOnce_EachGetTheVolumeOfItsOwnEnd()
        {
            long start = 1780000000;
            long[] sections = new long[2];
            using (var db = new FendevikDB())
            {
                db.Insert(new DbUsers { FullName = "Оператор", ShortName = "Оператор", DateAdd = DateTime.Now.Ticks });
                long userId = db.Users.Max(u => u.Id);
                db.Insert(new DbLevelMeters { IdController = _controller.Id, IndexOnController = 1, Type = (int)LMTypes.LS_0372 });
                long[] meters = { _levelMeter.Id, db.LevelMeters.Max(l => l.Id) };
                db.Insert(new DbFuelsType { ShortName = "АИ-92", UseInApp = true });
                long fuelId = db.FuelsType.Max(f => f.Id);
                for (int i = 0; i < 2; i++)
                {
                    db.Insert(new DbTanks { Description = "Резервуар " + (i + 1), SectionCount = 1, IsDeleted = 1 });
                    long tankId = db.Tanks.Max(t => t.Id);
                    db.Insert(new DbTankSections { IdTank = tankId, IdFuelType = fuelId, Description = "Секция 1", IdLevelMeter = meters[i], IsDeleted = 1 });
                    sections[i] = db.TankSections.Max(s => s.Id);
                    db.Insert(new FendevikDbCommunication { IDController = _controller.Id, IDTank = tankId });
                }
                // level meter, start, end, volumes at the start and at the end: 5000 l reach the first tank, 3000 l the second
                long[][] arrivals = { new[] { 0, start, start + 1800, 20000, 25000L }, new[] { 1, start + 600, start + 2400, 10000, 13000L } };
                foreach (long[] a in arrivals)
                    db.Insert(new FendevikDbJournalMessage { IdController = _controller.Id, TypeMajor = 4, TypeMinor = 103, idUser = userId,
                        params_16_1 = a[0], params_32_0 = a[1], params_16_0 = a[2] & 0xFFFF, params_16_4 = a[2] >> 16, params_16_2 = 12345, params_32_2 = a[3] });
                foreach (long[] a in arrivals)
                    db.Insert(new FendevikDbJournalMessage { IdController = _controller.Id, TypeMajor = 4, TypeMinor = 103, idUser = userId,
                        params_16_1 = a[0], params_32_0 = a[2], params_16_0 = 5000, params_16_2 = 15432, params_32_2 = a[4] });
            }

            new FuelArrivalSync(new LoadingNotifier(new CancellationTokenSource())).SyncArrival();

            using (var db = new FendevikDB())
                Assert.Equal(new[] { 5000.0, 3000.0 }, sections.Select(s => db.Pourings2.Single(p => p.IdSection == s).FactLitre));
        }
    }
}
