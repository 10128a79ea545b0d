/*
 * Receives text messages and progress percentages, optionally with a user state object.
 */
namespace SolroNor.Source.Notification {
    public interface INotifier {
        void Notify(string message);
        void ReportProgress(int percentProgress);
        void ReportProgress(int percentProgress, object userState);
    }
}
