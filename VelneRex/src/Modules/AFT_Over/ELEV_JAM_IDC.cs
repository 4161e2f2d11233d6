/*
 * Declares an internal class with no state, whose parameterless constructor does nothing.
 */
using GartevoComponents;

namespace VelneRex.Modules.AFT_Over {
    class ELEV_JAM_IDC {
        public ELEV_JAM_IDC() { }
    }
}
