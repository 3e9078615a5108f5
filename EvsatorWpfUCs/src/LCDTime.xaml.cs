/*
 * Draws a time-style string as seven-segment digits made of WPF Line shapes, placed in a centred
 * Grid that the constructor makes the control's content. Setting the Value dependency property
 * runs a static change callback that empties the grid and redraws the whole string, walking it
 * left to right with a running x offset. Every length, gap and stroke thickness is a fixed
 * fraction of the control's FontSize, and every stroke takes the Foreground brush as it is at
 * redraw time. Digits and colons are drawn, spaces only take room, and any other character takes
 * no room at all.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace EvsatorWpfUCs
{
    /// <summary>
    /// Interaction logic for LCDTime.xaml
    /// </summary>
    public partial class LCDTime : UserControl
    {
        /// <summary>
        /// The registration makes "00:00:00" the default and sends each change through
        /// OnValuePropertyChanged, which is the only place lines are drawn. WPF calls that callback
        /// only when the effective value actually changes, so assigning the string already held
        /// does not redraw, and the default itself is never passed to the callback. AffectsRender
        /// asks for a new render pass whenever the value changes.
        /// </summary>
        public static DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(string), typeof(LCDTime),
            new FrameworkPropertyMetadata("00:00:00", FrameworkPropertyMetadataOptions.AffectsRender, OnValuePropertyChanged));

        /// <summary>
        /// Bindings, styles and markup set the value through SetValue directly, skipping this
        /// wrapper, so the wrapper must hold nothing beyond the GetValue and SetValue calls; any
        /// redraw logic belongs in the change callback.
        /// </summary>
        public string Value
        {
            // The cast gives null when null was stored, because casting a null reference to string
            // does not throw.
            get => (string)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// Holds every segment Line; the change callback empties and refills its Children on each
        /// new Value. The grid has no row or column definitions, so all lines share its one cell
        /// and are placed by their own X1, Y1, X2 and Y2 values measured from the grid's top-left
        /// corner. Lines added here from outside are removed by the next Value change.
        /// </summary>
        public Grid DrawingGrid;

        /// <summary>
        /// InitializeComponent runs first so the markup part of the control is loaded before the
        /// drawing grid is attached. The grid is centred on both axes with no margin, so the drawn
        /// string sits in the middle of whatever space the control is given.
        /// </summary>
        public LCDTime()
        {
            InitializeComponent();
            DrawingGrid = new Grid
            {
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(0)
            };
            // For a content control AddChild sets Content, so the grid becomes the control's
            // single child and every later redraw happens inside it.
            this.AddChild(DrawingGrid);
        }

        /// <summary>
        /// Rebuilds the whole display for the new string, one character cell at a time. Sizes come
        /// from the control's FontSize and the brush from its Foreground at this moment, so
        /// changing either later leaves the existing lines unchanged until Value changes again.
        /// </summary>
        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null or non-string new value returns before the clear, so the previous drawing
            // stays on screen. An empty string passes this check, clears the grid and draws
            // nothing.
            if (!(e.NewValue is string val))
                return;
            // The callback is registered on LCDTime's own property, so d is the LCDTime whose
            // Value changed.
            LCDTime lCD = (LCDTime)d;
            // Removing the old lines first keeps segments from earlier strings from piling up in
            // the grid's shared cell.
            lCD.DrawingGrid.Children.Clear();

            // A digit cell is 0.6 of FontSize wide and the full FontSize high, so at FontSize 20 a
            // digit spans 12 by 20. Horizontal bars run from pos + 0.12F to pos + w - 0.12F, and
            // verticals sit on x = pos (left) or x = pos + w (right).
            double w = lCD.FontSize * 0.6;
            // Left edge of the current character cell, starting at the grid's origin.
            double pos = 0;

            // The iterator moves pos on by w + 0.2 * FontSize after every character, including
            // those that end with continue; at FontSize 20 that is 12 + 4 = 16, so "12:34" puts
            // its cells at x = 0, 16, 32, 48 and 64. Every case ends in continue so that it skips
            // the step back at the bottom of the loop.
            for (int i = 0; i < val.Length; i++, pos += w + lCD.FontSize * 0.2)
            {
                // Only space, colon and the ten digits have cases; any other character falls out
                // of the switch to the step back after it.
                switch (val[i])
                {
                    // A space draws nothing but still takes a full cell, because continue still
                    // runs the loop's advance.
                    case ' ':
                        continue;

                    // The colon is two short vertical strokes on the cell's centre line x = pos +
                    // w/2, one in each half of the digit height, each kept 0.14F clear of the top,
                    // the middle and the bottom. At FontSize 20 and pos 32 both sit at x = 38, the
                    // upper from y 2.8 to 7.2 and the lower from 12.8 to 17.2.
                    case ':':
                        // Stroke thickness is 0.14 of FontSize (2.8 at FontSize 20) and both ends
                        // use triangle caps, which give the pointed segment ends; this styling is
                        // repeated for every segment in the method.
                        Line dot1 = new Line()
                        {
                            X1 = pos + w / 2,
                            X2 = pos + w / 2,
                            Y1 = 0 + lCD.FontSize * 0.14,
                            Y2 = lCD.FontSize / 2 - lCD.FontSize * 0.14,
                            Stroke = lCD.Foreground,
                            StrokeThickness = lCD.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };
                        // Lower dot, the mirror of the upper one about the middle line y =
                        // FontSize / 2.
                        Line dot2 = new Line()
                        {
                            X1 = pos + w / 2,
                            X2 = pos + w / 2,
                            Y1 = lCD.FontSize / 2 + lCD.FontSize * 0.14,
                            Y2 = lCD.FontSize - lCD.FontSize * 0.14,
                            Stroke = lCD.Foreground,
                            StrokeThickness = lCD.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };
                        // Child order only sets drawing order here, since each line places itself
                        // by its own coordinates.
                        foreach (var l in new[] { dot1, dot2 })
                        {
                            lCD.DrawingGrid.Children.Add(l);
                        }
                        // continue skips the step back at the end of the loop, so the colon keeps
                        // its full cell width.
                        continue;

                    // One uses only the two right-hand verticals at x = pos + w, so it sits at the
                    // right edge of its cell. Unlike other digits its outer ends reach y = 0 and y
                    // = FontSize with no 0.12F inset, while the 0.12F gap either side of the
                    // middle stays; at FontSize 20 the strokes run from 0 to 7.6 and from 12.4 to
                    // 20.
                    case '1':
                        {
                            // Upper right stroke, from the very top down to 0.12F above the
                            // middle.
                            Line one1 = new Line()
                            {
                                X1 = pos + w,
                                X2 = pos + w,
                                Y1 = 0,
                                Y2 = lCD.FontSize / 2 - lCD.FontSize * 0.12,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };
                            // Lower right stroke, from 0.12F below the middle down to the very
                            // bottom.
                            Line one2 = new Line()
                            {
                                X1 = pos + w,
                                X2 = pos + w,
                                Y1 = lCD.FontSize / 2 + lCD.FontSize * 0.12,
                                Y2 = lCD.FontSize,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };
                            // Two lines in all for this digit.
                            foreach (var l in new[] { one1, one2 })
                            {
                                lCD.DrawingGrid.Children.Add(l);
                            }
                            continue;
                        }
                    // Two lights the top, middle and bottom bars plus the upper-right and
                    // lower-left verticals, five lines in all.
                    case '2':
                        {
                            // Top bar at y = 0. Every horizontal bar uses the same inset span; for
                            // a digit at pos 16 and FontSize 20 it runs from x 18.4 to 25.6.
                            Line two1 = new Line()
                            {
                                X1 = pos + lCD.FontSize * 0.12,
                                X2 = pos + w - lCD.FontSize * 0.12,
                                Y1 = 0,
                                Y2 = 0,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Middle bar at half the digit height.
                            Line two2 = new Line()
                            {
                                X1 = pos + lCD.FontSize * 0.12,
                                X2 = pos + w - lCD.FontSize * 0.12,
                                Y1 = lCD.FontSize * 0.5,
                                Y2 = lCD.FontSize * 0.5,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Bottom bar at y = FontSize.
                            Line two3 = new Line()
                            {
                                X1 = pos + lCD.FontSize * 0.12,
                                X2 = pos + w - lCD.FontSize * 0.12,
                                Y1 = lCD.FontSize,
                                Y2 = lCD.FontSize,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Upper verticals run from 0.12F to 0.5F - 0.12F (2.4 to 7.6 at
                            // FontSize 20), leaving gaps where they meet the top and middle bars;
                            // x = pos + w puts this one on the right.
                            Line two4 = new Line()
                            {
                                X1 = pos + w,
                                X2 = pos + w,
                                Y1 = lCD.FontSize * 0.12,
                                Y2 = lCD.FontSize / 2 - lCD.FontSize * 0.12,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Lower verticals run from 0.5F + 0.12F to F - 0.12F (12.4 to 17.6 at
                            // FontSize 20); x = pos puts this one on the left, which is what
                            // separates two from three.
                            Line two5 = new Line()
                            {
                                X1 = pos,
                                X2 = pos,
                                Y1 = lCD.FontSize / 2 + lCD.FontSize * 0.12,
                                Y2 = lCD.FontSize - lCD.FontSize * 0.12,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };
                            // Five lines in all for this digit.
                            foreach (var l in new[] { two1, two2, two3, two4, two5 })
                            {
                                lCD.DrawingGrid.Children.Add(l);
                            }
                            continue;
                        }
                    // Three matches two except that the lower vertical moves to the right edge,
                    // giving the three bars and both right verticals.
                    case '3':
                        {
                            // Top bar at y = 0, inset 0.12F from both sides of the cell.
                            Line three1 = new Line()
                            {
                                X1 = pos + lCD.FontSize * 0.12,
                                X2 = pos + w - lCD.FontSize * 0.12,
                                Y1 = 0,
                                Y2 = 0,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Middle bar at half the digit height.
                            Line three2 = new Line()
                            {
                                X1 = pos + lCD.FontSize * 0.12,
                                X2 = pos + w - lCD.FontSize * 0.12,
                                Y1 = lCD.FontSize * 0.5,
                                Y2 = lCD.FontSize * 0.5,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Bottom bar at y = FontSize.
                            Line three3 = new Line()
                            {
                                X1 = pos + lCD.FontSize * 0.12,
                                X2 = pos + w - lCD.FontSize * 0.12,
                                Y1 = lCD.FontSize,
                                Y2 = lCD.FontSize,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Upper right vertical, inset at both ends so it stops short of the
                            // top and middle bars.
                            Line three4 = new Line()
                            {
                                X1 = pos + w,
                                X2 = pos + w,
                                Y1 = lCD.FontSize * 0.12,
                                Y2 = lCD.FontSize / 2 - lCD.FontSize * 0.12,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Lower right vertical, inset at both ends so it stops short of the
                            // middle and bottom bars.
                            Line three5 = new Line()
                            {
                                X1 = pos + w,
                                X2 = pos + w,
                                Y1 = lCD.FontSize / 2 + lCD.FontSize * 0.12,
                                Y2 = lCD.FontSize - lCD.FontSize * 0.12,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };
                            foreach (var l in new[] { three1, three2, three3, three4, three5 })
                            {
                                lCD.DrawingGrid.Children.Add(l);
                            }
                            continue;
                        }
                    // Four has no top or bottom bar; it uses the middle bar, both upper verticals
                    // and the lower right vertical. With no bar above or below, its upper
                    // verticals start at y = 0 and the lower right one ends at y = FontSize,
                    // skipping the 0.12F end inset used where a vertical meets a top or bottom
                    // bar.
                    case '4':
                        {
                            // Middle bar, the only horizontal segment of four.
                            Line four1 = new Line()
                            {
                                X1 = pos + lCD.FontSize * 0.12,
                                X2 = pos + w - lCD.FontSize * 0.12,
                                Y1 = lCD.FontSize * 0.5,
                                Y2 = lCD.FontSize * 0.5,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Upper left vertical on x = pos, from the very top to 0.12F above the
                            // middle.
                            Line four2 = new Line()
                            {
                                X1 = pos,
                                X2 = pos,
                                Y1 = 0,
                                Y2 = lCD.FontSize / 2 - lCD.FontSize * 0.12,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Upper right vertical, same span as the upper left one.
                            Line four3 = new Line()
                            {
                                X1 = pos + w,
                                X2 = pos + w,
                                Y1 = 0,
                                Y2 = lCD.FontSize / 2 - lCD.FontSize * 0.12,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Lower right vertical, from 0.12F below the middle to the very
                            // bottom.
                            Line four4 = new Line()
                            {
                                X1 = pos + w,
                                X2 = pos + w,
                                Y1 = lCD.FontSize / 2 + lCD.FontSize * 0.12,
                                Y2 = lCD.FontSize,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };
                            foreach (var l in new[] { four1, four2, four3, four4 })
                            {
                                lCD.DrawingGrid.Children.Add(l);
                            }
                            continue;
                        }
                    // Five mirrors two: the three bars with the upper-left and lower-right
                    // verticals, five lines in all.
                    case '5':
                        {
                            // Top bar at y = 0.
                            Line five1 = new Line()
                            {
                                X1 = pos + lCD.FontSize * 0.12,
                                X2 = pos + w - lCD.FontSize * 0.12,
                                Y1 = 0,
                                Y2 = 0,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Middle bar at half the digit height.
                            Line five2 = new Line()
                            {
                                X1 = pos + lCD.FontSize * 0.12,
                                X2 = pos + w - lCD.FontSize * 0.12,
                                Y1 = lCD.FontSize * 0.5,
                                Y2 = lCD.FontSize * 0.5,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Bottom bar at y = FontSize.
                            Line five3 = new Line()
                            {
                                X1 = pos + lCD.FontSize * 0.12,
                                X2 = pos + w - lCD.FontSize * 0.12,
                                Y1 = lCD.FontSize,
                                Y2 = lCD.FontSize,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Upper left vertical on x = pos, inset at both ends.
                            Line five4 = new Line()
                            {
                                X1 = pos,
                                X2 = pos,
                                Y1 = lCD.FontSize * 0.12,
                                Y2 = lCD.FontSize / 2 - lCD.FontSize * 0.12,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Lower right vertical on x = pos + w, inset at both ends.
                            Line five5 = new Line()
                            {
                                X1 = pos + w,
                                X2 = pos + w,
                                Y1 = lCD.FontSize / 2 + lCD.FontSize * 0.12,
                                Y2 = lCD.FontSize - lCD.FontSize * 0.12,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };
                            foreach (var l in new[] { five1, five2, five3, five4, five5 })
                            {
                                lCD.DrawingGrid.Children.Add(l);
                            }
                            continue;
                        }
                    // Six is five plus the lower-left vertical: the three bars, the upper left
                    // vertical and both lower verticals, six lines in all.
                    case '6':
                        {
                            // Top bar at y = 0.
                            Line six1 = new Line()
                            {
                                X1 = pos + lCD.FontSize * 0.12,
                                X2 = pos + w - lCD.FontSize * 0.12,
                                Y1 = 0,
                                Y2 = 0,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Middle bar at half the digit height.
                            Line six2 = new Line()
                            {
                                X1 = pos + lCD.FontSize * 0.12,
                                X2 = pos + w - lCD.FontSize * 0.12,
                                Y1 = lCD.FontSize * 0.5,
                                Y2 = lCD.FontSize * 0.5,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Bottom bar at y = FontSize.
                            Line six3 = new Line()
                            {
                                X1 = pos + lCD.FontSize * 0.12,
                                X2 = pos + w - lCD.FontSize * 0.12,
                                Y1 = lCD.FontSize,
                                Y2 = lCD.FontSize,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Upper left vertical on x = pos.
                            Line six4 = new Line()
                            {
                                X1 = pos,
                                X2 = pos,
                                Y1 = lCD.FontSize * 0.12,
                                Y2 = lCD.FontSize / 2 - lCD.FontSize * 0.12,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Lower left vertical on x = pos.
                            Line six5 = new Line()
                            {
                                X1 = pos,
                                X2 = pos,
                                Y1 = lCD.FontSize / 2 + lCD.FontSize * 0.12,
                                Y2 = lCD.FontSize - lCD.FontSize * 0.12,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Lower right vertical on x = pos + w, the same span as the lower left
                            // one.
                            Line six6 = new Line()
                            {
                                X1 = pos + w,
                                X2 = pos + w,
                                Y1 = lCD.FontSize / 2 + lCD.FontSize * 0.12,
                                Y2 = lCD.FontSize - lCD.FontSize * 0.12,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };
                            foreach (var l in new[] { six1, six2, six3, six4, six5, six6 })
                            {
                                lCD.DrawingGrid.Children.Add(l);
                            }
                            continue;
                        }
                    // Seven uses the top bar and both right verticals. The upper one is inset at
                    // the top where it meets the bar; the lower one runs to y = FontSize with no
                    // bottom inset because no bottom bar is drawn.
                    case '7':
                        {
                            // Top bar at y = 0.
                            Line seven1 = new Line()
                            {
                                X1 = pos + lCD.FontSize * 0.12,
                                X2 = pos + w - lCD.FontSize * 0.12,
                                Y1 = 0,
                                Y2 = 0,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Upper right vertical, inset at both ends.
                            Line seven2 = new Line()
                            {
                                X1 = pos + w,
                                X2 = pos + w,
                                Y1 = lCD.FontSize * 0.12,
                                Y2 = lCD.FontSize / 2 - lCD.FontSize * 0.12,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Lower right vertical, from 0.12F below the middle to the very
                            // bottom.
                            Line seven3 = new Line()
                            {
                                X1 = pos + w,
                                X2 = pos + w,
                                Y1 = lCD.FontSize / 2 + lCD.FontSize * 0.12,
                                Y2 = lCD.FontSize,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };
                            foreach (var l in new[] { seven1, seven2, seven3 })
                            {
                                lCD.DrawingGrid.Children.Add(l);
                            }
                            continue;
                        }
                    // Eight draws all seven segments, three bars and four verticals; every other
                    // digit here uses some of these same seven coordinate sets.
                    case '8':
                        {
                            // Top bar at y = 0.
                            Line eight1 = new Line()
                            {
                                X1 = pos + lCD.FontSize * 0.12,
                                X2 = pos + w - lCD.FontSize * 0.12,
                                Y1 = 0,
                                Y2 = 0,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Middle bar at half the digit height.
                            Line eight2 = new Line()
                            {
                                X1 = pos + lCD.FontSize * 0.12,
                                X2 = pos + w - lCD.FontSize * 0.12,
                                Y1 = lCD.FontSize * 0.5,
                                Y2 = lCD.FontSize * 0.5,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Bottom bar at y = FontSize.
                            Line eight3 = new Line()
                            {
                                X1 = pos + lCD.FontSize * 0.12,
                                X2 = pos + w - lCD.FontSize * 0.12,
                                Y1 = lCD.FontSize,
                                Y2 = lCD.FontSize,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Upper left vertical on x = pos.
                            Line eight4 = new Line()
                            {
                                X1 = pos,
                                X2 = pos,
                                Y1 = lCD.FontSize * 0.12,
                                Y2 = lCD.FontSize / 2 - lCD.FontSize * 0.12,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Upper right vertical on x = pos + w.
                            Line eight5 = new Line()
                            {
                                X1 = pos + w,
                                X2 = pos + w,
                                Y1 = lCD.FontSize * 0.12,
                                Y2 = lCD.FontSize / 2 - lCD.FontSize * 0.12,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Lower left vertical on x = pos.
                            Line eight6 = new Line()
                            {
                                X1 = pos,
                                X2 = pos,
                                Y1 = lCD.FontSize / 2 + lCD.FontSize * 0.12,
                                Y2 = lCD.FontSize - lCD.FontSize * 0.12,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Lower right vertical on x = pos + w.
                            Line eight7 = new Line()
                            {
                                X1 = pos + w,
                                X2 = pos + w,
                                Y1 = lCD.FontSize / 2 + lCD.FontSize * 0.12,
                                Y2 = lCD.FontSize - lCD.FontSize * 0.12,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };
                            // Seven lines, the most any character adds to the grid.
                            foreach (var l in new[] { eight1, eight2, eight3, eight4, eight5, eight6, eight7 })
                            {
                                lCD.DrawingGrid.Children.Add(l);
                            }
                            continue;
                        }
                    // Nine is eight without the lower-left vertical: the three bars, both upper
                    // verticals and the lower right one, six lines in all.
                    case '9':
                        {
                            // Top bar at y = 0.
                            Line nine1 = new Line()
                            {
                                X1 = pos + lCD.FontSize * 0.12,
                                X2 = pos + w - lCD.FontSize * 0.12,
                                Y1 = 0,
                                Y2 = 0,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Middle bar at half the digit height.
                            Line nine2 = new Line()
                            {
                                X1 = pos + lCD.FontSize * 0.12,
                                X2 = pos + w - lCD.FontSize * 0.12,
                                Y1 = lCD.FontSize * 0.5,
                                Y2 = lCD.FontSize * 0.5,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Bottom bar at y = FontSize.
                            Line nine3 = new Line()
                            {
                                X1 = pos + lCD.FontSize * 0.12,
                                X2 = pos + w - lCD.FontSize * 0.12,
                                Y1 = lCD.FontSize,
                                Y2 = lCD.FontSize,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Upper left vertical on x = pos.
                            Line nine4 = new Line()
                            {
                                X1 = pos,
                                X2 = pos,
                                Y1 = lCD.FontSize * 0.12,
                                Y2 = lCD.FontSize / 2 - lCD.FontSize * 0.12,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Upper right vertical on x = pos + w.
                            Line nine5 = new Line()
                            {
                                X1 = pos + w,
                                X2 = pos + w,
                                Y1 = lCD.FontSize * 0.12,
                                Y2 = lCD.FontSize / 2 - lCD.FontSize * 0.12,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Lower right vertical on x = pos + w.
                            Line nine6 = new Line()
                            {
                                X1 = pos + w,
                                X2 = pos + w,
                                Y1 = lCD.FontSize / 2 + lCD.FontSize * 0.12,
                                Y2 = lCD.FontSize - lCD.FontSize * 0.12,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };
                            foreach (var l in new[] { nine1, nine2, nine3, nine4, nine5, nine6 })
                            {
                                lCD.DrawingGrid.Children.Add(l);
                            }
                            continue;
                        }
                    // Zero is eight without the middle bar: the top and bottom bars and all four
                    // verticals. The verticals keep their 0.12F inset beside y = 0.5F, so a small
                    // gap shows at mid-height on both sides even though no bar is drawn there.
                    case '0':
                        {
                            // Top bar at y = 0.
                            Line zero1 = new Line()
                            {
                                X1 = pos + lCD.FontSize * 0.12,
                                X2 = pos + w - lCD.FontSize * 0.12,
                                Y1 = 0,
                                Y2 = 0,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Bottom bar at y = FontSize.
                            Line zero2 = new Line()
                            {
                                X1 = pos + lCD.FontSize * 0.12,
                                X2 = pos + w - lCD.FontSize * 0.12,
                                Y1 = lCD.FontSize,
                                Y2 = lCD.FontSize,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Upper left vertical on x = pos.
                            Line zero3 = new Line()
                            {
                                X1 = pos,
                                X2 = pos,
                                Y1 = lCD.FontSize * 0.12,
                                Y2 = lCD.FontSize / 2 - lCD.FontSize * 0.12,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Upper right vertical on x = pos + w.
                            Line zero4 = new Line()
                            {
                                X1 = pos + w,
                                X2 = pos + w,
                                Y1 = lCD.FontSize * 0.12,
                                Y2 = lCD.FontSize / 2 - lCD.FontSize * 0.12,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Lower left vertical on x = pos.
                            Line zero5 = new Line()
                            {
                                X1 = pos,
                                X2 = pos,
                                Y1 = lCD.FontSize / 2 + lCD.FontSize * 0.12,
                                Y2 = lCD.FontSize - lCD.FontSize * 0.12,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };

                            // Lower right vertical on x = pos + w.
                            Line zero6 = new Line()
                            {
                                X1 = pos + w,
                                X2 = pos + w,
                                Y1 = lCD.FontSize / 2 + lCD.FontSize * 0.12,
                                Y2 = lCD.FontSize - lCD.FontSize * 0.12,
                                Stroke = lCD.Foreground,
                                StrokeThickness = lCD.FontSize * 0.14,
                                StrokeEndLineCap = PenLineCap.Triangle,
                                StrokeStartLineCap = PenLineCap.Triangle
                            };
                            // Six lines in all for this digit.
                            foreach (var l in new[] { zero1, zero2, zero3, zero4, zero5, zero6 })
                            {
                                lCD.DrawingGrid.Children.Add(l);
                            }
                            continue;
                        }
                }

                // Only characters without a case reach this line; it undoes the advance the loop
                // iterator is about to add, so they take no room. With FontSize 20, in "1a2" the
                // 'a' cell starts at 16, pos drops back to 0 here, the iterator brings it to 16,
                // and the '2' is drawn at 16 instead of 32.
                pos -= w + lCD.FontSize * 0.2;
            }
        }
    }
}
