/*
 * Task states coded 0 to 7, with NEW as 0 and CANCELED as the highest.
 */
using SolroNor.Source.Config;


namespace SolroNor.Source.Tasks {
    public enum TaskState {
        NEW = 0,
        RUNNING = 1,
        COMPLETED = 2,
        SUSPENDED = 3,
        FAILED = 4,
        HANGED = 5,
        SKIPED = 6,
        CANCELED = 7,
    }
}
