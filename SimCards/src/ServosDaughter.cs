/*
 * Keeps an activation mask for 16 servos and sends servo telegrams. ActivateServo and
 * ActivateAllServos change only the stored mask, so the board sees a mask change only with the
 * next SendServo. Each SendServo telegram carries one servo's position and speed plus the whole
 * mask, then raises ServoValChanged.
 */
using SimDefinitions;
using SimDefinitions.Events;
using System;
using System.Collections;

namespace SimCards
{
    /// <summary>
    /// Daughter board of up to 16 servos. A servo telegram carries byte 4 the servo, 5 its
    /// position, 6 its speed, 7-8 the mask of the activated servos (bit n = servo n).
    /// </summary>
    public class ServosDaughter : SimCardDaughter
    {
        #region Members

        private readonly BitArray moActivated = new BitArray(16);

        public event EventHandler<ServoEventArgs> ServoValChanged;

        #endregion

        #region Constructors

        public ServosDaughter(SimCardMother oSC) : base(oSC)
        {
            SetDen(SimCardBoardID.SRV, "SRV");
        }

        #endregion

        #region Methods

        public bool IsServoActivated(byte iServo)
        {
            // Servo numbers of 16 and above read as not activated instead of throwing, and
            // ActivateServo ignores them.
            return iServo < moActivated.Length && moActivated[iServo];
        }

        public void ActivateServo(byte iServo, bool bVal)
        {
            if (iServo < moActivated.Length) moActivated[iServo] = bVal;
        }

        public void ActivateAllServos(bool bVal)
        {
            moActivated.SetAll(bVal);
        }

        public int SendServo(ServoNo iServo, byte iVal, byte iSpeed = 0)
        {
            byte[] aPayload = new byte[5];
            aPayload[0] = (byte)iServo;
            aPayload[1] = iVal;
            aPayload[2] = iSpeed;
            // Bit n goes to bit n % 8 of payload byte 3 + n / 8, so servo 9 is bit 1 of telegram
            // byte 8.
            moActivated.CopyTo(aPayload, 3);
            int iRes = Send(CreateTel(OutType.Servos, aPayload));
            ServoValChanged?.Invoke(this, new ServoEventArgs());
            return iRes;
        }

        #endregion
    }
}
