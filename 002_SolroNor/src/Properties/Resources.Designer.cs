//------------------------------------------------------------------------------
// Картинки программы (Properties.Resources), в форме сгенерированного Resources.Designer.cs.
// Goes with Resources.resx (blank placeholder images).
//------------------------------------------------------------------------------

namespace SolroNor.Properties {
    
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("SolroNor.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static global::System.Drawing.Bitmap Add_24x24 {
            get {
                object obj = ResourceManager.GetObject("Add_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap AllRead_24x24 {
            get {
                object obj = ResourceManager.GetObject("AllRead_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap AutoRead_24 {
            get {
                object obj = ResourceManager.GetObject("AutoRead_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap AutoRead_24x24 {
            get {
                object obj = ResourceManager.GetObject("AutoRead_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap AutoReport_off_24 {
            get {
                object obj = ResourceManager.GetObject("AutoReport_off_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap AutoReport_off_24x24 {
            get {
                object obj = ResourceManager.GetObject("AutoReport_off_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap AutoReport_on_24 {
            get {
                object obj = ResourceManager.GetObject("AutoReport_on_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Cars_24x24 {
            get {
                object obj = ResourceManager.GetObject("Cars_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ChangeAddress_24 {
            get {
                object obj = ResourceManager.GetObject("ChangeAddress_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ChangePrice_24 {
            get {
                object obj = ResourceManager.GetObject("ChangePrice_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap CounterImpulses_24 {
            get {
                object obj = ResourceManager.GetObject("CounterImpulses_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Delete_24x24 {
            get {
                object obj = ResourceManager.GetObject("Delete_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap DinamicMoney_24 {
            get {
                object obj = ResourceManager.GetObject("DinamicMoney_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Doc_24 {
            get {
                object obj = ResourceManager.GetObject("Doc_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Downloads_20x20 {
            get {
                object obj = ResourceManager.GetObject("Downloads_20x20", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Edit_24x24 {
            get {
                object obj = ResourceManager.GetObject("Edit_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Export_24 {
            get {
                object obj = ResourceManager.GetObject("Export_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Export_24x24 {
            get {
                object obj = ResourceManager.GetObject("Export_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap File_40x40 {
            get {
                object obj = ResourceManager.GetObject("File_40x40", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Fillings_24 {
            get {
                object obj = ResourceManager.GetObject("Fillings_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Fillings_24x24 {
            get {
                object obj = ResourceManager.GetObject("Fillings_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap FuelIntake_24x24 {
            get {
                object obj = ResourceManager.GetObject("FuelIntake_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Fuel_PK {
            get {
                object obj = ResourceManager.GetObject("Fuel_PK", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Fuel_PK_24 {
            get {
                object obj = ResourceManager.GetObject("Fuel_PK_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Import {
            get {
                object obj = ResourceManager.GetObject("Import", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap LevelMeter_24 {
            get {
                object obj = ResourceManager.GetObject("LevelMeter_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap LevelMeter_24x24 {
            get {
                object obj = ResourceManager.GetObject("LevelMeter_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Limits_24 {
            get {
                object obj = ResourceManager.GetObject("Limits_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Organizations_24x24 {
            get {
                object obj = ResourceManager.GetObject("Organizations_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Pdf {
            get {
                object obj = ResourceManager.GetObject("Pdf", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Play_20x20 {
            get {
                object obj = ResourceManager.GetObject("Play_20x20", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Print_24x24 {
            get {
                object obj = ResourceManager.GetObject("Print_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Read_24 {
            get {
                object obj = ResourceManager.GetObject("Read_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Read_24x24 {
            get {
                object obj = ResourceManager.GetObject("Read_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Refresh_24 {
            get {
                object obj = ResourceManager.GetObject("Refresh_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Refresh_24x24 {
            get {
                object obj = ResourceManager.GetObject("Refresh_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ResetFactorySettings_24 {
            get {
                object obj = ResourceManager.GetObject("ResetFactorySettings_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Search_RFID_2 {
            get {
                object obj = ResourceManager.GetObject("Search_RFID_2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Settings {
            get {
                object obj = ResourceManager.GetObject("Settings", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Settings_24 {
            get {
                object obj = ResourceManager.GetObject("Settings_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Settings_40x40 {
            get {
                object obj = ResourceManager.GetObject("Settings_40x40", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap StatusConnect_01 {
            get {
                object obj = ResourceManager.GetObject("StatusConnect_01", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap StatusConnect_02 {
            get {
                object obj = ResourceManager.GetObject("StatusConnect_02", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap StatusConnect_03 {
            get {
                object obj = ResourceManager.GetObject("StatusConnect_03", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap StatusConnect_04 {
            get {
                object obj = ResourceManager.GetObject("StatusConnect_04", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap StatusConnect_05 {
            get {
                object obj = ResourceManager.GetObject("StatusConnect_05", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap StatusConnect_06 {
            get {
                object obj = ResourceManager.GetObject("StatusConnect_06", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap StatusConnect_07 {
            get {
                object obj = ResourceManager.GetObject("StatusConnect_07", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap StatusConnect_09 {
            get {
                object obj = ResourceManager.GetObject("StatusConnect_09", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap StatusConnect_10 {
            get {
                object obj = ResourceManager.GetObject("StatusConnect_10", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap SumFillings_16 {
            get {
                object obj = ResourceManager.GetObject("SumFillings_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap SumFillings_24 {
            get {
                object obj = ResourceManager.GetObject("SumFillings_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Summator_24x24 {
            get {
                object obj = ResourceManager.GetObject("Summator_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Tanks_24 {
            get {
                object obj = ResourceManager.GetObject("Tanks_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Tanks_24x24 {
            get {
                object obj = ResourceManager.GetObject("Tanks_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Test_24 {
            get {
                object obj = ResourceManager.GetObject("Test_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Updater_24 {
            get {
                object obj = ResourceManager.GetObject("Updater_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Users_24 {
            get {
                object obj = ResourceManager.GetObject("Users_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Users_24x24 {
            get {
                object obj = ResourceManager.GetObject("Users_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Write_24x24 {
            get {
                object obj = ResourceManager.GetObject("Write_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Write_limits_2 {
            get {
                object obj = ResourceManager.GetObject("Write_limits_2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap chart {
            get {
                object obj = ResourceManager.GetObject("chart", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap iconmonstr_warning_4_icon_64 {
            get {
                object obj = ResourceManager.GetObject("iconmonstr_warning_4_icon_64", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap limits_2 {
            get {
                object obj = ResourceManager.GetObject("limits_2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Icon logo {
            get {
                object obj = ResourceManager.GetObject("logo", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap logo1 {
            get {
                object obj = ResourceManager.GetObject("logo1", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap minusflat_105990 {
            get {
                object obj = ResourceManager.GetObject("minusflat_105990", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap nofile_video_20x20 {
            get {
                object obj = ResourceManager.GetObject("nofile_video_20x20", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap play_mark {
            get {
                object obj = ResourceManager.GetObject("play_mark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap refresh_20x20 {
            get {
                object obj = ResourceManager.GetObject("refresh_20x20", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap search {
            get {
                object obj = ResourceManager.GetObject("search", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap zenlator {
            get {
                object obj = ResourceManager.GetObject("zenlator", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
