using System.Collections.Generic;

namespace SolroNor.Source.Config.AutoUpdaterInsertion
{
   /// <summary>
   /// Обновление индикатора и клавиатуры: описание их прошивок с FTP
   /// (BS-02-2-Indicator_0.json, BS-02-2-Keyboard_0.json): тип модуля (Val) -> версия HW (Val) -> файл прошивки.
   /// </summary>
   class ActionUpdatingIndicator
   {
      public class RootJson
      {
         public List<RootJsonDev> Dev { get; set; }
      }

      public class RootJsonDev
      {
         public int Val { get; set; }

         public List<RootJsonHW> HW { get; set; }
      }

      public class RootJsonHW
      {
         public int Val { get; set; }

         public string File { get; set; }
      }
   }
}
