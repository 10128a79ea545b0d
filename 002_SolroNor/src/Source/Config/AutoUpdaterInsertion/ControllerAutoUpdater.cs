/*
 * Holds a controller together with its auto-update flag, running flag, update status and
 * controller status as plain settable properties.
 */
using SolroNor.Data;
using SolroNor.Source.Utils2.Structs;

namespace SolroNor.Source.Config.AutoUpdaterInsertion
{
   class ControllerAutoUpdater
   {
      public DbController Controller { get; set; }

      public bool AutoUpdaterStatus { get; set; }

      public bool IsRun { get; set; }

      public StatusAutoUpdating Status { get; set; }

      public StatusController StatusController { get; set; }
   }
}
