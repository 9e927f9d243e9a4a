/*
 * Holds a TaskFactory that schedules tasks on the synchronization context current when Initialize
 * runs; UIFactory stays null until Initialize is called.
 */
using System.Threading.Tasks;

namespace LORRIRIA.Helper_Classes
{
    public static class UITaskFactoryHelper
    {
        public static TaskFactory UIFactory { get; private set; }

        public static void Initialize()
        {
            // This throws InvalidOperationException on a thread with no synchronization context,
            // so call it from the UI thread.
            UIFactory = new TaskFactory(TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
