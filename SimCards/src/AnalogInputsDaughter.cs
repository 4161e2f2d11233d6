using SimDefinitions;
using System.Linq;

namespace SimCards
{
    /// <summary>
    /// Daughter board of 11 analog inputs; its telegram carries them as 11 little-endian 16-bit
    /// values from byte 6.
    /// </summary>
    public class AnalogInputsDaughter : SimCardDaughter
    {
        public byte[] CuAnalogInputsBytes { get; private set; }

        public AnalogInputsDaughter(SimCardMother oSC) : base(oSC)
        {
            SetDen(SimCardBoardID.ADC, "ADC");
            CuAnalogInputsBytes = new byte[22];
        }

        public void ReadAnalogInputs(byte[] receiveBytes)
        {
            CuAnalogInputsBytes = receiveBytes.Skip(6).Take(22).ToArray();
        }
    }
}
