/*
 * Reports whether a task is still pending. A null task counts as not running, and finished,
 * faulted or canceled tasks return false.
 */
using System.Threading.Tasks;
namespace DorreRio.Helpers
{
    public static class CustomExtensions
    {
        public static bool IsRunning(this Task task)
        {
            return task != null && (!task.IsCompleted || task.Status == TaskStatus.Running || task.Status == TaskStatus.WaitingToRun || task.Status == TaskStatus.WaitingForActivation);
        }
    }
}
