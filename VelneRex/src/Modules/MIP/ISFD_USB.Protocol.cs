/*
 * Declares an empty internal ISFD_USB class in the MIP namespace.
 */
using System.Security.Cryptography;
using SimDefinitions;
using VelneRex.IFly;

namespace VelneRex.Modules.MIP
{
    internal class ISFD_USB
    {
    }
}
