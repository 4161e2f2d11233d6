namespace SimCards
{
    /// <summary>
    /// A changed digital input, as reported by an input event.
    /// </summary>
    public class DigInput
    {
        public BoardPin SC_Pin { get; }
        public SimDefinitions.SimCardBoardID BoardID { get; }

        public DigInput(BoardPin oPin, SimDefinitions.SimCardBoardID iBoardID)
        {
            SC_Pin = oPin;
            BoardID = iBoardID;
        }
    }
}
