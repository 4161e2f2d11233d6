using SimDefinitions;

namespace SimCards
{
    /// <summary>
    /// One pin of a board connector: its physical number, its IO number on the board (0 when the
    /// pin carries no IO), its last state and the panel component that the wiring maps to it.
    /// </summary>
    public class BoardPin
    {
        #region Properties

        public byte PinNo { get; set; }
        public byte IOPinNo { get; set; }
        public bool State { get; set; }
        public string Tag { get; set; }
        public SimModType ConnectedModType { get; set; }
        public ModLoc ConnectedModLoc { get; set; }
        public CompDen ConnectedCompID { get; set; }
        public CompType ConnectedCompType { get; set; }
        public CompPinDen ConnectedPinDen { get; set; }
        public string ConnectedPinsFunc { get; set; }

        #endregion

        #region Constructors

        public BoardPin()
        {
        }

        /// <summary>
        /// A pin that stands for a component position, with no board place.
        /// </summary>
        public BoardPin(CompPinDen iPinDen, bool bState, string sFunction, string sTag)
        {
            ConnectedPinDen = iPinDen;
            State = bState;
            ConnectedPinsFunc = sFunction;
            Tag = sTag;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Connects the pin to a component pin of a panel module and returns the pin itself.
        /// </summary>
        public BoardPin MapPin(SimModType iModType, ModLoc iModLoc, CompDen iCompID, CompType iCompType, CompPinDen iPinDen, string sPinFunc = "", string sXpTag = "")
        {
            ConnectedModType = iModType;
            ConnectedModLoc = iModLoc;
            ConnectedCompID = iCompID;
            ConnectedCompType = iCompType;
            ConnectedPinDen = iPinDen;
            ConnectedPinsFunc = sPinFunc;
            Tag = sXpTag;
            return this;
        }

        #endregion
    }
}
