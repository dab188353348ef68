/*
 * Event data carrying one string; the constructor overwrites the empty default, even with null.
 */
using System;

namespace GalviRen.Controls
{
    public class CsInputFuriganaEventArgs : EventArgs
    {
        public string Furigana = "";
        public CsInputFuriganaEventArgs(string furigana)
        {
            this.Furigana = furigana;
        }
    }
}
