/*
 * A TextBlock with an IsFirstLineLetter flag, false unless set.
 */
using System.Windows.Controls;

namespace EvsatorWpfUCs
{
    public class Letter : TextBlock
    {
        public bool IsFirstLineLetter { get; set; }

        public Letter()
        {
            IsFirstLineLetter = false;
        }
    }
}
