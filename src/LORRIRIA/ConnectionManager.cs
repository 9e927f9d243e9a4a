using VelleNix.Communications;

namespace LORRIRIA
{
    /// <summary>
    /// Pauses the program's talk with the interfaces while a device runs a long operation on its own.
    /// </summary>
    public static class ConnectionManager
    {
        public static void PauseCommunication()
        {
            CommManager.StopCOMSearch();
        }

        public static void ResumeCommunications()
        {
            CommManager.StartCOMSearch();
        }
    }
}
