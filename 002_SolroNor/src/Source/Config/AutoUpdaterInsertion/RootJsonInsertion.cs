namespace SolroNor.Source.Config.AutoUpdaterInsertion
{
   /// <summary>
   /// Версия прошивки из её файла на FTP (VerMajor.VerMinor.VerPatch).
   /// </summary>
   class RootJsonInsertion
   {
      public int VerMajor { get; set; }

      public int VerMinor { get; set; }

      public int VerPatch { get; set; }
   }
}
