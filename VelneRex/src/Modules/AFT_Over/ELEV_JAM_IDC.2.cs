/*
 * Declares an internal class whose only member is an empty constructor.
 */
using SimCards;
using SimDefinitions;
using SimDefinitions.Events;
using XPGartevoConnector;

namespace VelneRex.Modules.AFT_Over
{
    class ELEV_JAM_IDC
    {
        public ELEV_JAM_IDC()
        {

        }



    }
}
