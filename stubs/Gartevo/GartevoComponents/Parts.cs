// Stand-in for the maker's GartevoComponents library: the component kinds that the panel
// modules build (SimMod.AddComp).
using System;
using System.Linq;
using SimDefinitions;

namespace GartevoComponents
{
    public class Display7Seg : Component
    {
        public Display7Seg(msComponent strComp) : base(strComp)
        {
            Class = CompClass.Display;
        }
    }

    public class Led : Component
    {
        public Led(msComponent strComp) : base(strComp)
        {
            Class = CompClass.DigOut;
        }
    }

    public class Rele : Component
    {
        public Rele(msComponent strComp) : base(strComp)
        {
            Class = CompClass.DigOut;
        }
    }

    public class PushButton : Component
    {
        public PushButton(msComponent strComp) : base(strComp)
        {
            Class = CompClass.DigIn;
        }
    }

    public class Rotary : Component
    {
        public Rotary(msComponent strComp) : base(strComp)
        {
            Class = CompClass.DigIn;
        }
    }

    public class Potenciometer : Component
    {
        public Potenciometer(msComponent strComp) : base(strComp)
        {
        }
    }

    public class Servo : Component
    {
        public Servo(msComponent strComp) : base(strComp)
        {
        }
    }

    /// <summary>
    /// Two- or three-position switch.
    /// </summary>
    public class ToggleSwitch : Component
    {
        private readonly CompPin moCentre = new CompPin { Den = CompPinDen.A };

        public ToggleSwitch(msComponent strComp) : base(strComp)
        {
            Class = CompClass.DigIn;
        }

        /// <summary>
        /// The engaged pin; with none engaged the centre/off position (a pin named A, State true).
        /// Null when the switch has no pins.
        /// </summary>
        public CompPin SwithPos()
        {
            if (PinsList.Count == 0)
                return null;

            return FindPinON() ?? moCentre;
        }
    }

    /// <summary>
    /// Quadrature encoder on the pins ENC_A and ENC_B.
    /// </summary>
    public class RotaryEncoder : Component
    {
        /// <summary>
        /// Steps closer together than this (ms) count as a fast turn.
        /// </summary>
        private const long kiFastStepMs = 60;
        private long miLastStepTicks;
        private int miLastDir;

        public RotaryEncoder(msComponent strComp) : base(strComp)
        {
            Class = CompClass.DigIn;
        }

        /// <summary>
        /// Called for each change of an encoder pin (State false = active). A step is counted when
        /// ENC_A becomes active: +1 (clockwise) when ENC_B is idle, -1 when ENC_B is active; ±2 when
        /// the previous step in the same direction came less than 60 ms before. Anything else
        /// gives 0.
        /// </summary>
        public int CalculateRotDirAndSpeed(CompPinDen iPinDen, bool bState)
        {
            if (iPinDen != CompPinDen.ENC_A || bState)
                return 0;

            bool bBActive = PinsList.Any(item => item.Den == CompPinDen.ENC_B && !item.State);
            int iDir = bBActive ? -1 : 1;
            long iNow = Environment.TickCount64;
            bool bFast = iDir == miLastDir && iNow - miLastStepTicks < kiFastStepMs;
            miLastStepTicks = iNow;
            miLastDir = iDir;
            return bFast ? 2 * iDir : iDir;
        }
    }
}
