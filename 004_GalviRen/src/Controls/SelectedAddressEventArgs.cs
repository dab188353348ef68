/*
 * Holds a chosen postal code and address as public fields that an event handler reads directly;
 * the address appears whole and in three parts, in two forms.
 */
using System;
namespace GalviRen.Controls
{
        public class SelectedAddressEventArgs : EventArgs
        {
                //-----------
                // 表示用 
                //-----------
                public string Zip;
                public string Address;
                public string Address1;
                public string Address2;
                public string Address3;

                //----------
                // 漢字
                //----------
                public string Addressx;
                public string Addressx1;
                public string Addressx2;
                public string Addressx3;
        }
}
