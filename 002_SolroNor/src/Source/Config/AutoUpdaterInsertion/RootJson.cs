using System.Collections.Generic;

namespace SolroNor.Source.Config.AutoUpdaterInsertion
{
   /// <summary>
   /// Описание прошивок материнской платы с FTP (BS-02-2-Mainboard_0.json):
   /// устройство (Val) -> версия HW (Val = (major &lt;&lt; 8) + minor) -> семейство конфигурации (Val) -> файл прошивки.
   /// </summary>
   class RootJson
   {
      public List<RootJsonDev> Dev { get; set; }
   }

   class RootJsonDev
   {
      public int Val { get; set; }

      public List<RootJsonHW> HW { get; set; }
   }

   class RootJsonHW
   {
      public int Val { get; set; }

      public List<RootJsonVConf> VConf { get; set; }
   }

   class RootJsonVConf
   {
      public int Val { get; set; }

      public string File { get; set; }
   }
}
