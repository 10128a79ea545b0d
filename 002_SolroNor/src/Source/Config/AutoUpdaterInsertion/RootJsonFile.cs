namespace SolroNor.Source.Config.AutoUpdaterInsertion
{
   /// <summary>
   /// Файл прошивки, названный в описании с FTP, с прочитанной из него версией.
   /// </summary>
   class RootJsonFile
   {
      public string File { get; set; }

      public RootJsonInsertion Insertion { get; set; }
   }
}
