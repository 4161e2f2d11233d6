/*
 * Declares an internal ISFD_USB class that has only an empty constructor.
 */
namespace VelneRex.Modules.MIP
{
    internal class ISFD_USB
    {
        public ISFD_USB()
        {
        }
    }
}
