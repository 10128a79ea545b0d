namespace SolroNor.Source.Config
{
    /// <summary>
    /// Идентификатор процессора контроллера (три слова IdCpu), сохраняемый в таблицу controllers.
    /// </summary>
    public class ControllerId
    {
        public long IdCpu1 { get; set; }
        public long IdCpu2 { get; set; }
        public long IdCpu3 { get; set; }
    }
}
