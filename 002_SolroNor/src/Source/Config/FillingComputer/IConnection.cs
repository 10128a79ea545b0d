/*
 * Contract for a filling-computer connection: a link setting, separate v1 and v3 controller lists
 * that both hold ControllerFillingComputer_v1, a version_v1 flag, an add method for each list, and
 * Run.
 */
using SolroNor.Data;

using System.Collections.Generic;

namespace SolroNor.Source.Config.FillingComputer {
    public interface IConnection {
        FendevikDbLinkType Link { get; set; }
        List<ControllerFillingComputer_v1> ListControllers { get; set; }
        List<ControllerFillingComputer_v1> ListControllers_v3 { get; set; }
        bool version_v1 { get; set; }
        void Run();
        void AddController_v1(ControllerFillingComputer_v1 controller);
        void AddController_v3(ControllerFillingComputer_v1 controller);
    }
}
