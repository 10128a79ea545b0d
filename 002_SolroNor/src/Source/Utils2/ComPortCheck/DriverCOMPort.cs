/*
 * Holds one USB vendor ID and product ID pair as hex strings.
 */
namespace SolroNor.Source.Utils2.ComPortCheck
{
    public class DriverCOMPort
    {
        public string VID { get; set; }
        public string PID { get; set; }
    }
}
