// Stand-in for the maker's SimDefinitions library: component names, kinds and pin names of the
// panels' wiring.
namespace SimDefinitions
{
    public enum CompDen
    {
        NONE
    }

    public enum CompType
    {
        NONE
    }

    public enum CompPinDen
    {
        NONE
    }
}
