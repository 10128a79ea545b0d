/*
 * Declares three private methods that return fixed values, false, TaskSetResult.Success and true,
 * and do nothing else.
 */
namespace SolroNor.Source.Tasks
{
    class TaskPlanner
    {
        #region Методы

        private bool RegisterTaskType(ITaskType pattern) { return false; }
        private TaskSetResult SetTask() { return TaskSetResult.Success; }
        private bool CancelTask() { return true; }

        #endregion
    }
}
