using System;

namespace LORRIRIA
{
    public static class Utils
    {
        /// <summary>
        /// Whether an exception must not be caught and carried on from.
        /// </summary>
        public static bool IsCriticalException(this Exception ex)
        {
            return VelleNix.Utils.IsCriticalException(ex);
        }
    }
}
