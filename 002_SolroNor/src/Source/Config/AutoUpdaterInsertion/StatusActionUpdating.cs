namespace SolroNor.Source.Config.AutoUpdater
{
   /// <summary>
   /// Состояние автообновления основной платы (StatusAutoUpdating.StatusMotherboard).
   /// </summary>
   public enum StatusActionUpdating
   {
      //Обновляется
      Game = 5,
   }
}
