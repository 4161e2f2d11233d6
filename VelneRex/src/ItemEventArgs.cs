/*
 * Carries an item's type, subtype and the names, indices and owner of a mother or daughter entry
 * as an event payload. Each of the four constructors fills a different subset of fields and sets
 * IsDaughter to say which shape was built. Fields no constructor touches, such as ConnDen, SCIO,
 * StrMod, StrComp and Father, are left to callers to assign after construction.
 */
using System;
using SimDefinitions;

namespace VelneRex
{
    public class ItemEventArgs : EventArgs
    {
        // TYPES AND SUBTYPES FOR MODULES
        
        public byte ItemType;
        public byte ItemSubtype;       
        public string SCMotherDen;
        public string SCDaughterDen;
        public string SimCardOwner;
        public int SCMotherIndex;
        public int SCDaughterIndex;
        public bool IsDaughter;
        public string ConnDen;
        public string SCIO;
        public msPanel StrMod;
        public msComponent StrComp;

        public object Father;

         /// <summary>
         /// Only type, subtype and mother name are set, so the indices stay 0 and SimCardOwner
         /// stays null.
         /// </summary>
         public ItemEventArgs(byte iItemType, byte iItemSubtype, string sSimCardDen)
         {
             this.ItemType = iItemType;
             this.ItemSubtype = iItemSubtype;
             this.SCMotherDen = sSimCardDen;
             this.IsDaughter = false;
         }

         /// <summary>
         /// ItemSubtype is not set here and stays 0.
         /// </summary>
         public ItemEventArgs(byte iItemType, int iSCIndex, string sSimCardDen, string sSimCardOwner)
         {
             this.ItemType = iItemType;
             this.SCMotherIndex = iSCIndex;
             this.SCMotherDen = sSimCardDen;
             this.SimCardOwner = sSimCardOwner;
             this.IsDaughter = false;
         }

         /// <summary>
         /// sSimCardDen lands in SCDaughterDen here, not SCMotherDen as in the first two overloads.
         /// The mother name comes from sLastSCMotherDen.
         /// </summary>
         public ItemEventArgs(byte iItemType, byte iItemSubtype, int iSCIndex, int iDaughterIndex,string sLastSCMotherDen ,string sSimCardDen, string sSimCardOwner)
         {
             this.ItemType = iItemType;
             this.ItemSubtype = iItemSubtype;
             this.SCMotherIndex = iSCIndex;
             this.SCDaughterIndex = iDaughterIndex;
             this.SCMotherDen = sLastSCMotherDen;
             this.SCDaughterDen = sSimCardDen;
             this.SimCardOwner = sSimCardOwner;
             this.IsDaughter = true;
         }
         
         /// <summary>
         /// Same as the overload above but without indices, so both indices stay 0.
         /// </summary>
         public ItemEventArgs(byte iItemType, byte iItemSubtype, string sLastSCMotherDen, string sSimCardDen, string sSimCardOwner)
         {
             this.ItemType = iItemType;
             this.ItemSubtype = iItemSubtype;
             this.SCMotherDen = sLastSCMotherDen;
             this.SCDaughterDen = sSimCardDen;
             this.SimCardOwner = sSimCardOwner;
             this.IsDaughter = true;
         }
    }
}
