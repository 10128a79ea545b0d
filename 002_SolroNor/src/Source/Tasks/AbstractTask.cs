/*
 * Holds a static TaskPlanner field, initially null, and a private ReportCompletion method with an
 * empty body.
 */
namespace SolroNor.Source.Tasks
{
    class AbstractTask
    {
        #region Переменные

        
        private static TaskPlanner _planner = null;

        #endregion

        #region Методы

        private void ReportCompletion()
        {

        }

        #endregion

    }
}
