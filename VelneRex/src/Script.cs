using System;
namespace VelneRex
{
    public class Script
    {
        private string msDenomination;
        private string msVersion;
        private DateTime moDate;
        private byte miAddOn;
        private byte miStatus;
        private byte miState;

        /// <summary>
        /// Leaves both strings null and the date and byte fields at their defaults.
        /// </summary>
        public Script() { }
        /// <summary>
        /// Sets only name, version and add-on byte; the date stays DateTime.MinValue and status and
        /// state stay 0.
        /// </summary>
        public Script(string sDenomination, string sVersion, byte iAddOn)
        {
            msDenomination = sDenomination;
            msVersion = sVersion;
            miAddOn = iAddOn;
        }

        /// <summary>
        /// Stores and returns the value as given, with no null or empty check.
        /// </summary>
        public string Denomination
        {
            get { return msDenomination; }
            set { msDenomination = value; }
        }

        public string Version
        {
            get { return msVersion; }
            set { msVersion = value; }
        }

        /// <summary>
        /// Any byte from 0 to 255 is stored unchecked.
        /// </summary>
        public byte Status
        {
            get { return miStatus; }
            set { miStatus = value; }
        }

    }
}
