/*
 * Peripheral codes start at 1, and WriteSettings passes the first three to
 * GetFirmwareHardwareInterface.
 */
namespace SolroNor.Source.Utils2.Protocol {
    public enum Device_ForBs_ver2 {
        InterfacePanel = 1,
        Indicator = 2,
        KeyBoard = 3,
        FlowSensor = 4
    }
}
