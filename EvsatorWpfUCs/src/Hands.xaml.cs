/*
 * Shows which finger should type a character by painting ellipses that stand for the ten fingers.
 * Setting the Highlighted dependency property runs the char overload of HighLight. That overload
 * decides whether Shift is needed, paints the opposite little finger as the Shift marker, folds
 * the character to lower case and picks one finger ellipse. The Ellipse overload then moves a
 * single yellow highlight onto that finger. The fields lastEll and originalColor carry state from
 * one character to the next.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Animation;


namespace EvsatorWpfUCs
{
    /// <summary>
    /// Interaction logic for Hands.xaml
    /// </summary>
    public partial class Hands : UserControl
    {       
        /// <summary>
        /// Capital letters and shifted symbols typed with the left hand. A character found here
        /// puts the Shift marker on the right little finger.
        /// </summary>
        private string leftButtons = "FDSATREWQGBVCXZ^%$#@!~";
        /// <summary>
        /// Right-hand counterpart of leftButtons. A match puts the Shift marker on the left little
        /// finger.
        /// </summary>
        private string rightButtons ="HJKL:\"YUIOP{}|NM<>?&*()_+";

        /// <summary>
        /// Character to show, as set in code or through binding.
        /// </summary>
        public char Highlighted
        {
            get { return (char)GetValue(HighlightedProperty); }
            set { SetValue(HighlightedProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Highlighted.  This enables animation, styling, binding, etc...
        public static DependencyProperty HighlightedProperty =
            DependencyProperty.Register("Highlighted", typeof(char), typeof(Hands),
            new FrameworkPropertyMetadata(OnHighlightPropertyChanged));

        /// <summary>
        /// WPF calls this only when the value actually changes, so the same character set twice in
        /// a row is not marked again.
        /// </summary>
        private static  void OnHighlightPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((Hands)sender).HighLight((char)e.NewValue);
        }

        /// <summary>
        /// Ellipse lit by the last call, so the next call knows what to restore. It starts on
        /// lLittle so the first reset has a target.
        /// </summary>
        private Ellipse lastEll;
        private Brush originalColor;
        /// <summary>
        /// Both brushes are shared by every ellipse that shows them, so one animation makes them
        /// all blink together.
        /// </summary>
        private SolidColorBrush shiftBrush;
        private SolidColorBrush highlightBrush;

        public Hands()
        {
            InitializeComponent();
            highlightBrush = new SolidColorBrush(Colors.Yellow);
            shiftBrush = new SolidColorBrush(Colors.OrangeRed);
            // The left little finger's XAML fill is taken as the resting colour for every finger.
            originalColor = lLittle.Fill;
            lastEll = lLittle;

            // Opacity fades from 0 to 0.7 and back every 400 ms, without end.
            DoubleAnimation opacityAni = new DoubleAnimation
            {
                Duration = TimeSpan.FromMilliseconds(400),
                RepeatBehavior = RepeatBehavior.Forever,
                From = 0,
                To = 0.7,
                AutoReverse = true
            };
            // One animation object drives both brushes, so the Shift marker and the finger
            // highlight pulse in step.
            highlightBrush.BeginAnimation(SolidColorBrush.OpacityProperty, opacityAni);
            shiftBrush.BeginAnimation(SolidColorBrush.OpacityProperty, opacityAni);
        }

        /// <summary>
        /// Maps a character to a finger. Both hand sets are checked before the character is
        /// lowered, because only the upper-case form tells that Shift is needed.
        /// </summary>
        private void HighLight(char ch)
        {            
            // The little-finger ellipses also serve as Shift markers, so both are reset before the
            // next character is marked.
            lLittle.Fill = rLittle.Fill = originalColor;
            if (leftButtons.Contains(ch))
            {                
                // A left-hand character marks the right-hand side's Shift, shown on rLittle.
                HighLightRS();
                // For example, 'A' becomes 'a' and lands on lLittle. Symbols such as '^' stay
                // unchanged and match no case, so only the Shift marker shows.
                ch = ch.ToString().ToLower()[0];
            }
            else  if (rightButtons.Contains(ch))
            {                
                ch = ch.ToString().ToLower()[0];
                HighLightLS();
            }

            // A character with no case calls no Ellipse overload. The previously lit finger stays
            // yellow unless it is a little finger, which was reset above.
            switch (ch)
            {
                case '\b':
                    HighLight(rLittle);
                    break;
                case '\n':
                   HighLight(this.rLittle);
                   break;
                case '1':
                case 'a':
                case 'q':
                case 'z':
                    HighLight(this.lLittle);
                    break;
                case '2':
                case 's':
                case 'w':
                case 'x':
                    HighLight(this.lRing);
                    break;
                case '3':
                case 'c':
                case 'd':
                case 'e':
                   HighLight(this.lMiddle);
                   break;
                case '4':
                case '5':
                case '6':
                case 'b':
                case 'f':
                case 'g':
                case 'r':
                case 't':
                case 'v':
                   HighLight(this.lPoint);
                   break;
                case '7':
                case 'h':
                case 'j':
                case 'm':
                case 'n':
                case 'u':
                case 'y':
                   HighLight(this.rPoint);
                   break;
                case ',':
                case '8':
                case 'i':
                case 'k':
                   HighLight(this.rMiddle);
                   break;
                case '.':
                case '9':
                case 'l':
                case 'o':
                   HighLight(this.rRing);
                   break;
                case '\'':
                case '-':
                case '/':
                case '0':
                case ';':
                case '=':
                case '[':
                case '\\':
                case ']':
                case 'p':
                   HighLight(this.rLittle);
                   break;
                case ' ':
                   HighLight(this.rThumb);
                   break;
            }
        }

        private  void HighLightLS()
        {
            lLittle.Fill = shiftBrush;            
        }

        private void HighLightRS()
        {
            rLittle.Fill = shiftBrush;            
        }

        /// <summary>
        /// Only the previously lit ellipse is reset, so at most one finger shows the highlight
        /// brush; a Shift marker just painted on it stays.
        /// </summary>
        private void HighLight(Ellipse ell)
        {
            // For example, 'P' paints lLittle with the Shift brush while lastEll is lLittle.
            // lLittle keeps the marker and rLittle turns yellow.
            if (lastEll.Fill != shiftBrush)
                lastEll.Fill = originalColor;
            ell.Fill = highlightBrush;
            lastEll = ell;
        }

    }
}
