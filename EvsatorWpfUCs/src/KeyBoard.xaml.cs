/*
 * Highlights the key on an on-screen keyboard for the character in Highlighted, and marks the
 * Shift key of the opposite hand when the character needs Shift. The constructor collects every
 * RadioButton from six grids into one list. Keys are found by matching their Content text. A
 * character with no key of its own, such as '!', is turned into its unshifted twin by a recursive
 * call. The two HighLight overloads share the button field, and lastButton with
 * buttonOrigBackground let each call restore the previously lit key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace EvsatorWpfUCs
{
    /// <summary>
    /// Interaction logic for KeyBoard.xaml
    /// </summary>
    public partial class KeyBoard : UserControl
    {
        /// <summary>
        /// Character to show on the keyboard.
        /// </summary>
        public char  Highlighted
        {
            get { return (char)GetValue(HighlightedProperty); }
            set { SetValue(HighlightedProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Highlighted.  This enables animation, styling, binding, etc...
        public static DependencyProperty HighlightedProperty =
            DependencyProperty.Register("Highlighted", typeof(char), typeof(KeyBoard),
            new FrameworkPropertyMetadata(OnHighlightPropertyChanged));

        /// <summary>
        /// Runs only when the value changes, so repeating the same character does not highlight it
        /// again.
        /// </summary>
        private static  void OnHighlightPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((KeyBoard)sender).HighLight((char)e.NewValue);
        }

        /// <summary>
        /// Characters that need Shift with a left-hand key. A match lights the right Shift.
        /// rightButtons lights the left Shift.
        /// </summary>
        private string leftButtons = "FDSATREWQGBVCXZ^%$#@!~";
        private string rightButtons ="HJKL:\"YUIOP{}|NM<>?&*()_+";
        private Grid[] grids;
        /// <summary>
        /// Key found by the latest lookup. It is written by both HighLight overloads and read back
        /// when lastButton is updated.
        /// </summary>
        private RadioButton button;
        List<RadioButton> buttons;        
        /// <summary>
        /// Background of the currently lit key, saved just before it was painted, so it can be put
        /// back later.
        /// </summary>
        private Brush buttonOrigBackground;
        private Brush shiftOrigBackground;
        /// <summary>
        /// Key lit by the last call. It is restored at the start of the next one.
        /// </summary>
        private RadioButton lastButton;
        private SolidColorBrush shiftBrush;
        private SolidColorBrush highlightBrush;        

        public KeyBoard()
        {
            InitializeComponent();
            grids = new Grid[] { gr1, gr2, gr3, gr4, gr5, gr6 };
            buttons = new List<RadioButton>();
            // Every child of these grids must be a RadioButton, because the foreach casts each
            // one.
            foreach (Grid gr in  grids )
            {
                foreach (RadioButton but in gr.Children)
                {
                    buttons.Add(but);
                }
            }
            highlightBrush = new SolidColorBrush(Colors.Yellow);
            shiftBrush = new SolidColorBrush(Colors.OrangeRed);
            shiftOrigBackground = lShift.Background;
            // Needs at least one key. The first key's background also serves as the restore value
            // until a real key is lit.
            lastButton = buttons[0];
            buttonOrigBackground = lastButton.Background;
            DoubleAnimation opacityAni = new DoubleAnimation
            {
                Duration = TimeSpan.FromMilliseconds(400),
                RepeatBehavior = RepeatBehavior.Forever,
                From = 0,
                To = 0.7,
                AutoReverse = true
            };
            highlightBrush.BeginAnimation(SolidColorBrush.OpacityProperty, opacityAni);
            shiftBrush.BeginAnimation(SolidColorBrush.OpacityProperty, opacityAni);
        }

        /// <summary>
        /// Saves the key's current background, then paints it with the pulsing Shift brush.
        /// </summary>
        private void HighlightLShift()
        {
            this.shiftOrigBackground = lShift.Background;
            lShift.Background = shiftBrush;
        }

        private void HighlightRShift()
        {
            this.shiftOrigBackground = rShift.Background;
            rShift.Background = shiftBrush;
        }

        /// <summary>
        /// Clears both Shift keys and the last lit key first, then lights the key for ch. A shifted
        /// symbol is handled by lighting its unshifted key recursively.
        /// </summary>
        private void HighLight(char ch)
        {
            lShift.Background = rShift.Background= this.shiftOrigBackground;            
            // Shift goes on the hand opposite the key's hand, so a right-hand character lights the
            // left Shift.
            if (rightButtons.Contains(ch))
            {   
                HighlightLShift();
            }
            else  if (leftButtons.Contains(ch))
            {                
                HighlightRShift();
            }
            
            lastButton.Background = this.buttonOrigBackground;
            // Labels are compared in upper case, so 'a' matches the key labelled "A".
            // SingleOrDefault throws if two keys carry the same label.
            button = buttons.SingleOrDefault( but => but.Content.ToString() == ch.ToString().ToUpper());
            if (button != null)
            {
                // The key's own background is saved first, because the next call restores it
                // through lastButton.
                buttonOrigBackground = button.Background;
                button.Background = highlightBrush;
            }
             else
            {
                 // Control characters go to keys with word labels, and shifted symbols go to their
                 // unshifted key. For example, '!' lights "1", and then, because '!' is a
                 // left-hand character, the right Shift is marked below.
                 switch (ch)
                 {    
                     case '\b':                         
                        HighLight("Back");
                         break;
                     case '\t':                         
                        HighLight("Tab");
                         break;
                     case '\n':                         
                        HighLight("Enter");
                         break;
                     case ' ':                         
                        HighLight("Space");
                         break;
                     case '!':                         
                        HighLight('1');                         
                         break;
                     case '@':                         
                        HighLight('2');                         
                         break;
                     case '#':                        
                        HighLight('3');                         
                         break;
                     case '$':                         
                        HighLight('4');                         
                         break;
                     case '%':                        
                        HighLight('5');                         
                         break;
                     case '^':                         
                        HighLight('6');                         
                         break;
                     case '&':                        
                        HighLight('7');                         
                         break;
                     case '*':                         
                        HighLight('8');                         
                         break;
                     case '(':                         
                        HighLight('9');                         
                         break;
                     case ')':                         
                        HighLight('0');                         
                         break;
                     case '+':                         
                        HighLight('=');                         
                         break;
                     case '~':                         
                        HighLight('`');                         
                         break;
                     // Reaching here means no key carries this label, so the character is left
                     // unmarked and lastButton is unchanged.
                     case '\'':
                     case ';':
                     case '=':
                     case ',':
                     case '-':
                     case '.':
                     case '/':
                     case '[':
                     case '\\':
                     case ']':
                         return;
                     case '"':
                         HighLight('\'');                         
                         break;
                     case ':':
                         HighLight(  ';');                         
                         break;
                     case '_':
                         HighLight('-');                         
                         break;
                     case '<':
                         HighLight(',');                         
                         break;
                     case '>':
                         HighLight('.');                         
                         break;
                     case '?':
                         HighLight('/');                         
                         break;
                     case '{':                        
                        HighLight('[');                         
                         break;
                     case '|':                        
                        HighLight('\\');                         
                         break;
                     case '}':                         
                        HighLight(']');                         
                         break;
                     // A character with no key and no mapping returns early. The previous key
                     // stays restored and lastButton is unchanged.
                     default:
                         return;
                 }         
                 // The call above reset both Shift keys, so the Shift this symbol needs is marked
                 // again.
                 if (rightButtons.Contains(ch))
                     HighlightLShift();
                 else if (leftButtons.Contains(ch))
                     HighlightRShift();
            }
            // After a recursive or string-label call, button holds the key that call lit, so the
            // next call restores that key.
            this.lastButton = button;
        }

        /// <summary>
        /// Lights a key by its exact text, such as "Enter". It saves the key's background first, so
        /// a later call can restore it through lastButton.
        /// </summary>
        private void HighLight(string key)
        {
            button = buttons.SingleOrDefault(but => but.Content.ToString() == key);
            buttonOrigBackground = button.Background;
            if (button != null)
            {                
                button.Background = highlightBrush;
            }

        }
    }
}
