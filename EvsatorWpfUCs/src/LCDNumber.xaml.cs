/*
 * Draws a double as seven-segment style digits built from WPF Line shapes inside one centered
 * Grid. Setting Value fires a static changed callback that clears the grid and then either draws a
 * lone zero or walks the invariant-culture text of the number one character at a time. For each
 * digit, minus sign or decimal point, the callback adds that character's bars at a shared x
 * offset, and every character then moves the offset right by 0.8 * FontSize. Every size is a
 * fraction of FontSize and every stroke uses Foreground, both read at the moment Value changes.
 * The grid is created once in the constructor, and the callback reaches it through the control it
 * is handed.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace EvsatorWpfUCs
{
    /// <summary>
    /// Interaction logic for LCDNumber.xaml
    /// </summary>
    public partial class LCDNumber : UserControl
    {
        /// <summary>
        /// Builds the one Grid that every redraw fills and attaches it to the control.
        /// InitializeComponent loads the markup part of the control first. The grid is then created
        /// and handed to AddChild, which for a UserControl places it as the content. The grid is
        /// never replaced afterwards, so the Value callback always clears and refills the same
        /// element.
        /// </summary>
        public LCDNumber()
        {
            InitializeComponent();

            // The grid has no row or column definitions, so every Line the callback adds lands in
            // its one cell, and all X and Y values count from the same top-left corner. The slots
            // of the number are spread out only by the x offset in the callback. Centered
            // alignment keeps the block of digits in the middle of the space given to the control,
            // and the zero margin adds no border around it.
            DrawingGrid = new Grid
            {
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                Margin = new Thickness(0)
            };
            // AddChild on a content control sets its Content. From here on the grid is what the
            // control shows, and it is the element the Value callback clears and refills.
            this.AddChild(DrawingGrid);
        }

        #region property Value
        /// <summary>
        /// Number shown by the control. The wrapper only forwards to GetValue and SetValue. WPF
        /// writes values from bindings, styles and animations straight to ValueProperty without
        /// passing through here, so all redraw work sits in ValuePropertyChanged and not in this
        /// setter.
        /// </summary>
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            // Assigning the value already held raises no change, so the lines are not rebuilt.
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Registers Value on LCDNumber with a default of 0 and ValuePropertyChanged as the changed
        /// callback. The default is cast to double because WPF throws at registration when the
        /// default's type differs from the property type, and a plain int 0 would do that. The
        /// callback runs only when the value actually changes, so no lines exist until Value is
        /// first set to a number other than 0. After that, returning to 0 draws the zero glyph.
        /// AffectsRender requests a new render pass on each change.
        /// </summary>
        public static DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(LCDNumber),
            new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.AffectsRender, ValuePropertyChanged));

        /// <summary>
        /// Rebuilds every line from scratch for the new value. It reads FontSize and Foreground at
        /// call time and copies them into each Line. A later change of font size, or a new brush
        /// assigned to Foreground, therefore leaves the drawn lines as they are until Value changes
        /// again. Control runs in this order: clear the grid, handle an exact zero, otherwise draw
        /// one slot per character of the text.
        /// </summary>
        private static void ValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // d is the control whose Value changed; its grid, font size and brush drive the whole
            // redraw.
            var lcd_number = (LCDNumber)d;
            // Clearing first drops the lines of the previous value, so new strokes do not pile
            // onto old ones. It comes before the zero branch, so a change from 42 to 0 leaves only
            // the zero glyph.
            lcd_number.DrawingGrid.Children.Clear();

            // Each slot is 0.6 of FontSize wide, and every other measure below is a fraction of
            // FontSize too. At FontSize 20 the slot is 12 wide, so left bars sit at x = offset and
            // right bars at x = offset + 12. A FontSize of 0 collapses every coordinate and
            // thickness to 0.
            var char_width = lcd_number.FontSize * 0.6;
            // Left edge of the slot being drawn. It starts at 0 and the zero branch never moves
            // it, so a lone zero fills the first slot.
            var current_x_offset = 0.0;

            // Lines are laid out from the text of the number, so every character of
            // input_val.ToString() takes one slot of width. The text is written in the invariant
            // culture, so the separator is always '.'. The 'E' and '+' of exponent notation have
            // no case below. They draw nothing but still advance the offset, which leaves blank
            // gaps.
            var input_val = (double)e.NewValue;
            // This writes back the same value that was just set, as a current value, so a binding,
            // style setter or animation that supplies Value stays in place. WPF raises the changed
            // callback only when the stored value differs, so setting an equal value here does not
            // call this method again.
            lcd_number.SetCurrentValue(ValueProperty, input_val);

            // special case 
            if (input_val == 0)
            {
                // Value is exactly zero, and -0.0 compares equal too, so either one shows a single
                // zero whatever sign its text would carry. The six lines here have the same
                // coordinates as case '0' further down: top and bottom bars plus the four
                // verticals. The top bar is inset 0.12 * FontSize from each side of the slot. At
                // FontSize 20 it runs from x 2.4 to 9.6 at y 0, with a stroke 2.8 thick.
                System.Windows.Shapes.Line top_bar = new Line
                {
                    X1 = current_x_offset + lcd_number.FontSize * 0.12,
                    X2 = current_x_offset + char_width - lcd_number.FontSize * 0.12,
                    Y1 = 0,
                    Y2 = 0,
                    Stroke = lcd_number.Foreground,
                    StrokeThickness = lcd_number.FontSize * 0.14,
                    StrokeEndLineCap = PenLineCap.Triangle,
                    StrokeStartLineCap = PenLineCap.Triangle
                };

                // The bottom bar sits at y FontSize, the bottom edge of the digit. No line is drawn
                // at the half-height mark.
                System.Windows.Shapes.Line bottom_bar = new Line
                {
                    X1 = current_x_offset + lcd_number.FontSize * 0.12,
                    X2 = current_x_offset + char_width - lcd_number.FontSize * 0.12,
                    Y1 = lcd_number.FontSize,
                    Y2 = lcd_number.FontSize,
                    Stroke = lcd_number.Foreground,
                    StrokeThickness = lcd_number.FontSize * 0.14,
                    StrokeEndLineCap = PenLineCap.Triangle,
                    StrokeStartLineCap = PenLineCap.Triangle
                };

                // Vertical bars stop 0.12 * FontSize short of the top, of the middle and of the
                // bottom. At FontSize 20 this upper-left bar runs down x 0 from y 2.4 to 7.6.
                System.Windows.Shapes.Line top_left_bar = new Line
                {
                    X1 = current_x_offset,
                    X2 = current_x_offset,
                    Y1 = lcd_number.FontSize * 0.12,
                    Y2 = lcd_number.FontSize / 2 - lcd_number.FontSize * 0.12,
                    Stroke = lcd_number.Foreground,
                    StrokeThickness = lcd_number.FontSize * 0.14,
                    StrokeEndLineCap = PenLineCap.Triangle,
                    StrokeStartLineCap = PenLineCap.Triangle
                };

                // Same span as the upper-left bar, moved to the right edge of the slot at x =
                // char_width, which is x 12 at FontSize 20.
                System.Windows.Shapes.Line top_right_bar = new Line
                {
                    X1 = current_x_offset + char_width,
                    X2 = current_x_offset + char_width,
                    Y1 = lcd_number.FontSize * 0.12,
                    Y2 = lcd_number.FontSize / 2 - lcd_number.FontSize * 0.12,
                    Stroke = lcd_number.Foreground,
                    StrokeThickness = lcd_number.FontSize * 0.14,
                    StrokeEndLineCap = PenLineCap.Triangle,
                    StrokeStartLineCap = PenLineCap.Triangle
                };

                // Lower half, from 0.62 to 0.88 of FontSize, which is y 12.4 to 17.6 at FontSize
                // 20. The 0.24 * FontSize gap around the middle matches the one in the upper half.
                System.Windows.Shapes.Line bottom_left_bar = new Line
                {
                    X1 = current_x_offset,
                    X2 = current_x_offset,
                    Y1 = lcd_number.FontSize / 2 + lcd_number.FontSize * 0.12,
                    Y2 = lcd_number.FontSize - lcd_number.FontSize * 0.12,
                    Stroke = lcd_number.Foreground,
                    StrokeThickness = lcd_number.FontSize * 0.14,
                    StrokeEndLineCap = PenLineCap.Triangle,
                    StrokeStartLineCap = PenLineCap.Triangle
                };

                // Lower-right bar; with the five lines above it, it completes the outline of the
                // zero.
                System.Windows.Shapes.Line bottom_right_bar = new Line
                {
                    X1 = current_x_offset + char_width,
                    X2 = current_x_offset + char_width,
                    Y1 = lcd_number.FontSize / 2 + lcd_number.FontSize * 0.12,
                    Y2 = lcd_number.FontSize - lcd_number.FontSize * 0.12,
                    Stroke = lcd_number.Foreground,
                    StrokeThickness = lcd_number.FontSize * 0.14,
                    StrokeEndLineCap = PenLineCap.Triangle,
                    StrokeStartLineCap = PenLineCap.Triangle
                };

                // The six lines are gathered so that one loop can add them.
                foreach (var line in new System.Windows.Shapes.Line[] {
                    top_bar,
                    bottom_bar,
                    top_left_bar,
                    top_right_bar,
                    bottom_left_bar,
                    bottom_right_bar
                })
                {
                    // Adding to Children puts each line in the control's visual tree, and the grid
                    // lays them out in its single cell.
                    lcd_number.DrawingGrid.Children.Add(line);
                }

                // Leaving here skips the text loop, so the zero is drawn once and current_x_offset
                // stays at 0.
                return;
            }
            
            // One slot per character of the invariant text, left to right: 12.5 gives "12.5",
            // which is four slots. NaN and the infinities come out as "NaN", "Infinity" and
            // "-Infinity". Only the minus sign among those characters has a case, so NaN draws no
            // lines, and negative infinity draws one minus bar followed by blank slots.
            foreach (var ch in input_val.ToString(CultureInfo.InvariantCulture))
            {
                // Each case adds the bars of one character at the current offset. All bars share a
                // thickness of 0.14 * FontSize, the Foreground brush and triangle caps at both
                // ends. The cases differ only in which bars they add and where those bars start
                // and stop.
                switch (ch)
                {
                    // The minus sign is the middle bar alone, at 0.5 * FontSize.
                    case '-':
                        // Inset like every horizontal bar: at FontSize 20 and offset 0 it spans x
                        // 2.4 to 9.6 at y 10. For -3 the minus fills the first slot and the 3
                        // starts one step, 16, further right.
                        lcd_number.DrawingGrid.Children.Add(new Line
                        {
                            X1 = current_x_offset + lcd_number.FontSize * 0.12,
                            X2 = current_x_offset + char_width - lcd_number.FontSize * 0.12,
                            Y1 = lcd_number.FontSize * 0.5,
                            Y2 = lcd_number.FontSize * 0.5,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        });
                        // The minus takes a full slot, the same width as a digit.
                        break;

                    case '.':
                        // The point is a short vertical stroke on the right edge of its slot,
                        // running from 0.8 * FontSize down to the bottom. At FontSize 20 it sits
                        // at x = offset + 12 and spans y 16 to 20. It still takes a whole slot, so
                        // in "1.5" the 5 starts two steps from the left edge, 32 at FontSize 20.
                        System.Windows.Shapes.Line dot_bar = new Line
                        {
                            X1 = current_x_offset + char_width,
                            X2 = current_x_offset + char_width,
                            Y1 = lcd_number.FontSize / 2 + lcd_number.FontSize * 0.3,
                            Y2 = lcd_number.FontSize,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };
                        lcd_number.DrawingGrid.Children.Add(dot_bar);
                        break;
                    case '1':
                        // A 1 is the two right bars only. Unlike most digits, its upper bar starts
                        // at y 0 and its lower bar ends at y FontSize, with no 0.12 * FontSize gap
                        // at the outer ends; the gaps at the middle stay. At FontSize 20 the bars
                        // span y 0 to 7.6 and y 12.4 to 20.
                        System.Windows.Shapes.Line right_top_bar = new Line
                        {
                            X1 = current_x_offset + char_width,
                            X2 = current_x_offset + char_width,
                            Y1 = 0,
                            Y2 = lcd_number.FontSize / 2 - lcd_number.FontSize * 0.12,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        System.Windows.Shapes.Line right_bottom_bar = new Line
                        {
                            X1 = current_x_offset + char_width,
                            X2 = current_x_offset + char_width,
                            Y1 = lcd_number.FontSize / 2 + lcd_number.FontSize * 0.12,
                            Y2 = lcd_number.FontSize,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };
                        foreach (var line in new System.Windows.Shapes.Line[] {
                            right_top_bar,
                            right_bottom_bar
                        })
                        {
                            lcd_number.DrawingGrid.Children.Add(line);
                        }
                        break;

                    case '2':
                        // A 2 is the three horizontal bars with the upper-right and lower-left
                        // verticals, five lines in all. The top bar lies on y 0, the upper edge of
                        // the slot.
                        System.Windows.Shapes.Line top_bar = new Line
                        {
                            X1 = current_x_offset + lcd_number.FontSize * 0.12,
                            X2 = current_x_offset + char_width - lcd_number.FontSize * 0.12,
                            Y1 = 0,
                            Y2 = 0,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        // The middle bar lies at exactly half the font size, y 10 at FontSize 20,
                        // which is the same height as the minus sign.
                        System.Windows.Shapes.Line mid_bar = new Line
                        {
                            X1 = current_x_offset + lcd_number.FontSize * 0.12,
                            X2 = current_x_offset + char_width - lcd_number.FontSize * 0.12,
                            Y1 = lcd_number.FontSize * 0.5,
                            Y2 = lcd_number.FontSize * 0.5,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        // The bottom bar lies on y FontSize, the lower edge of the slot.
                        System.Windows.Shapes.Line bot_bar = new Line
                        {
                            X1 = current_x_offset + lcd_number.FontSize * 0.12,
                            X2 = current_x_offset + char_width - lcd_number.FontSize * 0.12,
                            Y1 = lcd_number.FontSize,
                            Y2 = lcd_number.FontSize,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        // Upper-right vertical with the usual gaps, from 0.12 to 0.38 of FontSize.
                        System.Windows.Shapes.Line top_right_bar = new Line
                        {
                            X1 = current_x_offset + char_width,
                            X2 = current_x_offset + char_width,
                            Y1 = lcd_number.FontSize * 0.12,
                            Y2 = lcd_number.FontSize / 2 - lcd_number.FontSize * 0.12,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        // Lower-left vertical, from 0.62 to 0.88 of FontSize. The 2 is the only
                        // digit whose left side has this bar without the one above it.
                        System.Windows.Shapes.Line bottom_left_bar = new Line
                        {
                            X1 = current_x_offset,
                            X2 = current_x_offset,
                            Y1 = lcd_number.FontSize / 2 + lcd_number.FontSize * 0.12,
                            Y2 = lcd_number.FontSize - lcd_number.FontSize * 0.12,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        foreach (var line in new System.Windows.Shapes.Line[] {
                            top_bar,
                            mid_bar,
                            bot_bar,
                            top_right_bar,
                            bottom_left_bar
                        })
                        {
                            lcd_number.DrawingGrid.Children.Add(line);
                        }

                        break;

                    case '3':
                        // A 3 is the three horizontal bars with both right verticals, five lines,
                        // all with the usual 0.12 * FontSize gaps. At FontSize 10 the slot is 6
                        // wide, the horizontal bars span x 1.2 to 4.8, and the right bars sit at x
                        // 6.
                        System.Windows.Shapes.Line top_line = new Line
                        {
                            X1 = current_x_offset + lcd_number.FontSize * 0.12,
                            X2 = current_x_offset + char_width - lcd_number.FontSize * 0.12,
                            Y1 = 0,
                            Y2 = 0,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        // Middle bar of the 3, at y 5 for FontSize 10.
                        System.Windows.Shapes.Line middle_line = new Line
                        {
                            X1 = current_x_offset + lcd_number.FontSize * 0.12,
                            X2 = current_x_offset + char_width - lcd_number.FontSize * 0.12,
                            Y1 = lcd_number.FontSize * 0.5,
                            Y2 = lcd_number.FontSize * 0.5,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        System.Windows.Shapes.Line bottom_line = new Line
                        {
                            X1 = current_x_offset + lcd_number.FontSize * 0.12,
                            X2 = current_x_offset + char_width - lcd_number.FontSize * 0.12,
                            Y1 = lcd_number.FontSize,
                            Y2 = lcd_number.FontSize,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        // The right verticals of the 3 match those of the 8: y 1.2 to 3.8 and y
                        // 6.2 to 8.8 at FontSize 10.
                        System.Windows.Shapes.Line three_top_right_bar = new Line
                        {
                            X1 = current_x_offset + char_width,
                            X2 = current_x_offset + char_width,
                            Y1 = lcd_number.FontSize * 0.12,
                            Y2 = lcd_number.FontSize / 2 - lcd_number.FontSize * 0.12,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        System.Windows.Shapes.Line bottom_right_bar = new Line
                        {
                            X1 = current_x_offset + char_width,
                            X2 = current_x_offset + char_width,
                            Y1 = lcd_number.FontSize / 2 + lcd_number.FontSize * 0.12,
                            Y2 = lcd_number.FontSize - lcd_number.FontSize * 0.12,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };


                        foreach (var line in new System.Windows.Shapes.Line[] {
                            top_line,
                            middle_line,
                            bottom_line,
                            three_top_right_bar,
                            bottom_right_bar
                        })
                        {
                            lcd_number.DrawingGrid.Children.Add(line);
                        }

                        break;

                    case '4':
                        // A 4 is the middle bar, both upper verticals and the lower-right
                        // vertical. Its two upper bars start at y 0 and its lower-right bar ends
                        // at y FontSize. Like the bars of a 1, they reach the top and bottom edges
                        // of the slot with no outer gap.
                        System.Windows.Shapes.Line four_mid_bar = new Line
                        {
                            X1 = current_x_offset + lcd_number.FontSize * 0.12,
                            X2 = current_x_offset + char_width - lcd_number.FontSize * 0.12,
                            Y1 = lcd_number.FontSize * 0.5,
                            Y2 = lcd_number.FontSize * 0.5,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        // Upper-left bar at x = offset; at FontSize 20 it spans y 0 to 7.6.
                        System.Windows.Shapes.Line four_left_top_bar = new Line
                        {
                            X1 = current_x_offset,
                            X2 = current_x_offset,
                            Y1 = 0,
                            Y2 = lcd_number.FontSize / 2 - lcd_number.FontSize * 0.12,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        // Upper-right bar of the 4 at x = offset + char_width, also starting at y
                        // 0.
                        System.Windows.Shapes.Line four_right_top_bar = new Line
                        {
                            X1 = current_x_offset + char_width,
                            X2 = current_x_offset + char_width,
                            Y1 = 0,
                            Y2 = lcd_number.FontSize / 2 - lcd_number.FontSize * 0.12,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        // At FontSize 20 this bar spans y 12.4 to 20.
                        System.Windows.Shapes.Line four_right_bottom_bar = new Line
                        {
                            X1 = current_x_offset + char_width,
                            X2 = current_x_offset + char_width,
                            Y1 = lcd_number.FontSize / 2 + lcd_number.FontSize * 0.12,
                            Y2 = lcd_number.FontSize,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        // Four lines for the 4. With no top or bottom bar, nothing lies along y 0
                        // or y FontSize except the ends of the verticals.
                        foreach (var line in new System.Windows.Shapes.Line[] {
                            four_mid_bar,
                            four_left_top_bar,
                            four_right_top_bar,
                            four_right_bottom_bar
                        })
                        {
                            lcd_number.DrawingGrid.Children.Add(line);
                        }

                        break;

                    case '5':
                        // A 5 mirrors the 2: the three horizontal bars with the upper-left and
                        // lower-right verticals, in place of the upper-right and lower-left.
                        System.Windows.Shapes.Line five_top_bar = new Line
                        {
                            X1 = current_x_offset + lcd_number.FontSize * 0.12,
                            X2 = current_x_offset + char_width - lcd_number.FontSize * 0.12,
                            Y1 = 0,
                            Y2 = 0,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        System.Windows.Shapes.Line five_mid_bar = new Line
                        {
                            X1 = current_x_offset + lcd_number.FontSize * 0.12,
                            X2 = current_x_offset + char_width - lcd_number.FontSize * 0.12,
                            Y1 = lcd_number.FontSize * 0.5,
                            Y2 = lcd_number.FontSize * 0.5,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        System.Windows.Shapes.Line five_bottom_bar = new Line
                        {
                            X1 = current_x_offset + lcd_number.FontSize * 0.12,
                            X2 = current_x_offset + char_width - lcd_number.FontSize * 0.12,
                            Y1 = lcd_number.FontSize,
                            Y2 = lcd_number.FontSize,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        // Upper-left bar with the usual gaps, unlike the one in the 4, which
                        // starts at y 0.
                        System.Windows.Shapes.Line five_left_top_bar = new Line
                        {
                            X1 = current_x_offset,
                            X2 = current_x_offset,
                            Y1 = lcd_number.FontSize * 0.12,
                            Y2 = lcd_number.FontSize / 2 - lcd_number.FontSize * 0.12,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        // Lower-right bar from 0.62 to 0.88 of FontSize, the same span the 3, 6,
                        // 8, 9 and 0 use, whereas the 1, 4 and 7 run theirs on to FontSize.
                        System.Windows.Shapes.Line five_right_bottom_bar = new Line
                        {
                            X1 = current_x_offset + char_width,
                            X2 = current_x_offset + char_width,
                            Y1 = lcd_number.FontSize / 2 + lcd_number.FontSize * 0.12,
                            Y2 = lcd_number.FontSize - lcd_number.FontSize * 0.12,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        foreach (var line in new System.Windows.Shapes.Line[] {
                            five_top_bar,
                            five_mid_bar,
                            five_bottom_bar,
                            five_left_top_bar,
                            five_right_bottom_bar
                        })
                        {
                            lcd_number.DrawingGrid.Children.Add(line);
                        }

                        break;

                    case '6':
                        // A 6 is the 5 with the lower-left vertical added, six lines; only the
                        // upper-right bar is left out.
                        System.Windows.Shapes.Line six_top_bar = new Line
                        {
                            X1 = current_x_offset + lcd_number.FontSize * 0.12,
                            X2 = current_x_offset + char_width - lcd_number.FontSize * 0.12,
                            Y1 = 0,
                            Y2 = 0,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        System.Windows.Shapes.Line six_mid_bar = new Line
                        {
                            X1 = current_x_offset + lcd_number.FontSize * 0.12,
                            X2 = current_x_offset + char_width - lcd_number.FontSize * 0.12,
                            Y1 = lcd_number.FontSize * 0.5,
                            Y2 = lcd_number.FontSize * 0.5,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        System.Windows.Shapes.Line six_bottom_bar = new Line
                        {
                            X1 = current_x_offset + lcd_number.FontSize * 0.12,
                            X2 = current_x_offset + char_width - lcd_number.FontSize * 0.12,
                            Y1 = lcd_number.FontSize,
                            Y2 = lcd_number.FontSize,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        System.Windows.Shapes.Line six_left_top_bar = new Line
                        {
                            X1 = current_x_offset,
                            X2 = current_x_offset,
                            Y1 = lcd_number.FontSize * 0.12,
                            Y2 = lcd_number.FontSize / 2 - lcd_number.FontSize * 0.12,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        // Lower-left bar, the one that tells a 6 from a 5.
                        System.Windows.Shapes.Line six_left_bottom_bar = new Line
                        {
                            X1 = current_x_offset,
                            X2 = current_x_offset,
                            Y1 = lcd_number.FontSize / 2 + lcd_number.FontSize * 0.12,
                            Y2 = lcd_number.FontSize - lcd_number.FontSize * 0.12,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        // Lower-right bar of the 6 at x = offset + char_width, from 0.62 to 0.88
                        // of FontSize.
                        System.Windows.Shapes.Line six_right_bottom_bar = new Line
                        {
                            X1 = current_x_offset + char_width,
                            X2 = current_x_offset + char_width,
                            Y1 = lcd_number.FontSize / 2 + lcd_number.FontSize * 0.12,
                            Y2 = lcd_number.FontSize - lcd_number.FontSize * 0.12,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };
                        // Six lines: every bar but the upper-right one.
                        foreach (var line in new System.Windows.Shapes.Line[] {
                            six_top_bar,
                            six_mid_bar,
                            six_bottom_bar,
                            six_left_top_bar,
                            six_left_bottom_bar,
                            six_right_bottom_bar
                        })
                        {
                            lcd_number.DrawingGrid.Children.Add(line);
                        }
                        break;

                    case '7':
                        // A 7 is the top bar and both right verticals, three lines. Its
                        // upper-right bar keeps the usual gaps, starting at 0.12 * FontSize, while
                        // its lower-right bar runs on to y FontSize like those of the 1 and 4.
                        System.Windows.Shapes.Line seven_top_bar = new Line
                        {
                            X1 = current_x_offset + lcd_number.FontSize * 0.12,
                            X2 = current_x_offset + char_width - lcd_number.FontSize * 0.12,
                            Y1 = 0,
                            Y2 = 0,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        // At FontSize 30 this bar runs down x = offset + 18 from y 3.6 to 11.4.
                        System.Windows.Shapes.Line seven_right_top_bar = new Line
                        {
                            X1 = current_x_offset + char_width,
                            X2 = current_x_offset + char_width,
                            Y1 = lcd_number.FontSize * 0.12,
                            Y2 = lcd_number.FontSize / 2 - lcd_number.FontSize * 0.12,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        // At FontSize 30 it runs from y 18.6 to 30.
                        System.Windows.Shapes.Line seven_right_bottom_bar = new Line
                        {
                            X1 = current_x_offset + char_width,
                            X2 = current_x_offset + char_width,
                            Y1 = lcd_number.FontSize / 2 + lcd_number.FontSize * 0.12,
                            Y2 = lcd_number.FontSize,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        // Three lines, the fewest of any digit except the 1.
                        foreach (var line in new System.Windows.Shapes.Line[] {
                            seven_top_bar,
                            seven_right_top_bar,
                            seven_right_bottom_bar
                        })
                        {
                            lcd_number.DrawingGrid.Children.Add(line);
                        }

                        break;

                    case '8':
                        // An 8 adds all seven bars, so it shows every position the other digits
                        // draw from. The horizontal bars lie at y 0, 0.5 and 1 of FontSize. The
                        // verticals lie at x = offset and x = offset + char_width, each half
                        // stopping 0.12 * FontSize from its ends.
                        System.Windows.Shapes.Line eight_top_bar = new Line
                        {
                            X1 = current_x_offset + lcd_number.FontSize * 0.12,
                            X2 = current_x_offset + char_width - lcd_number.FontSize * 0.12,
                            Y1 = 0,
                            Y2 = 0,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        System.Windows.Shapes.Line eight_mid_bar = new Line
                        {
                            X1 = current_x_offset + lcd_number.FontSize * 0.12,
                            X2 = current_x_offset + char_width - lcd_number.FontSize * 0.12,
                            Y1 = lcd_number.FontSize * 0.5,
                            Y2 = lcd_number.FontSize * 0.5,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        System.Windows.Shapes.Line eight_bottom_bar = new Line
                        {
                            X1 = current_x_offset + lcd_number.FontSize * 0.12,
                            X2 = current_x_offset + char_width - lcd_number.FontSize * 0.12,
                            Y1 = lcd_number.FontSize,
                            Y2 = lcd_number.FontSize,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        System.Windows.Shapes.Line eight_left_top_bar = new Line
                        {
                            X1 = current_x_offset,
                            X2 = current_x_offset,
                            Y1 = lcd_number.FontSize * 0.12,
                            Y2 = lcd_number.FontSize / 2 - lcd_number.FontSize * 0.12,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        System.Windows.Shapes.Line eight_right_top_bar = new Line
                        {
                            X1 = current_x_offset + char_width,
                            X2 = current_x_offset + char_width,
                            Y1 = lcd_number.FontSize * 0.12,
                            Y2 = lcd_number.FontSize / 2 - lcd_number.FontSize * 0.12,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        System.Windows.Shapes.Line eight_left_bottom_bar = new Line
                        {
                            X1 = current_x_offset,
                            X2 = current_x_offset,
                            Y1 = lcd_number.FontSize / 2 + lcd_number.FontSize * 0.12,
                            Y2 = lcd_number.FontSize - lcd_number.FontSize * 0.12,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        System.Windows.Shapes.Line eight_right_bottom_bar = new Line
                        {
                            X1 = current_x_offset + char_width,
                            X2 = current_x_offset + char_width,
                            Y1 = lcd_number.FontSize / 2 + lcd_number.FontSize * 0.12,
                            Y2 = lcd_number.FontSize - lcd_number.FontSize * 0.12,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        // Seven lines, the most any character adds.
                        foreach (var line in new System.Windows.Shapes.Line[] {
                            eight_top_bar,
                            eight_mid_bar,
                            eight_bottom_bar,
                            eight_left_top_bar,
                            eight_right_top_bar,
                            eight_left_bottom_bar,
                            eight_right_bottom_bar
                        })
                        {
                            lcd_number.DrawingGrid.Children.Add(line);
                        }
                        break;

                    case '9':
                        // A 9 is the 8 without the lower-left vertical, six lines.
                        System.Windows.Shapes.Line nine_top_bar = new Line
                        {
                            X1 = current_x_offset + lcd_number.FontSize * 0.12,
                            X2 = current_x_offset + char_width - lcd_number.FontSize * 0.12,
                            Y1 = 0,
                            Y2 = 0,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        System.Windows.Shapes.Line nine_mid_bar = new Line
                        {
                            X1 = current_x_offset + lcd_number.FontSize * 0.12,
                            X2 = current_x_offset + char_width - lcd_number.FontSize * 0.12,
                            Y1 = lcd_number.FontSize * 0.5,
                            Y2 = lcd_number.FontSize * 0.5,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        System.Windows.Shapes.Line nine_bottom_bar = new Line
                        {
                            X1 = current_x_offset + lcd_number.FontSize * 0.12,
                            X2 = current_x_offset + char_width - lcd_number.FontSize * 0.12,
                            Y1 = lcd_number.FontSize,
                            Y2 = lcd_number.FontSize,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        System.Windows.Shapes.Line nine_left_top_bar = new Line
                        {
                            X1 = current_x_offset,
                            X2 = current_x_offset,
                            Y1 = lcd_number.FontSize * 0.12,
                            Y2 = lcd_number.FontSize / 2 - lcd_number.FontSize * 0.12,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        System.Windows.Shapes.Line nine_right_top_bar = new Line
                        {
                            X1 = current_x_offset + char_width,
                            X2 = current_x_offset + char_width,
                            Y1 = lcd_number.FontSize * 0.12,
                            Y2 = lcd_number.FontSize / 2 - lcd_number.FontSize * 0.12,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        System.Windows.Shapes.Line nine_right_bottom_bar = new Line
                        {
                            X1 = current_x_offset + char_width,
                            X2 = current_x_offset + char_width,
                            Y1 = lcd_number.FontSize / 2 + lcd_number.FontSize * 0.12,
                            Y2 = lcd_number.FontSize - lcd_number.FontSize * 0.12,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        // Six lines for the 9, in the same order as the 8 with its lower-left bar
                        // removed.
                        foreach (var line in new System.Windows.Shapes.Line[] {
                            nine_top_bar,
                            nine_mid_bar,
                            nine_bottom_bar,
                            nine_left_top_bar,
                            nine_right_top_bar,
                            nine_right_bottom_bar
                        })
                        {
                            lcd_number.DrawingGrid.Children.Add(line);
                        }
                        break;

                    case '0':
                        // Reached only for zeros inside longer text such as "10" or "0.5", because
                        // a Value of exactly 0 left through the early return. The six lines match
                        // that branch line for line.
                        System.Windows.Shapes.Line zero_top_bar = new Line
                        {
                            X1 = current_x_offset + lcd_number.FontSize * 0.12,
                            X2 = current_x_offset + char_width - lcd_number.FontSize * 0.12,
                            Y1 = 0,
                            Y2 = 0,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        System.Windows.Shapes.Line zero_bottom_bar = new Line
                        {
                            X1 = current_x_offset + lcd_number.FontSize * 0.12,
                            X2 = current_x_offset + char_width - lcd_number.FontSize * 0.12,
                            Y1 = lcd_number.FontSize,
                            Y2 = lcd_number.FontSize,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        System.Windows.Shapes.Line zero_left_top_bar = new Line
                        {
                            X1 = current_x_offset,
                            X2 = current_x_offset,
                            Y1 = lcd_number.FontSize * 0.12,
                            Y2 = lcd_number.FontSize / 2 - lcd_number.FontSize * 0.12,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        System.Windows.Shapes.Line zero_right_top_bar = new Line
                        {
                            X1 = current_x_offset + char_width,
                            X2 = current_x_offset + char_width,
                            Y1 = lcd_number.FontSize * 0.12,
                            Y2 = lcd_number.FontSize / 2 - lcd_number.FontSize * 0.12,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        System.Windows.Shapes.Line zero_left_bottom_bar = new Line
                        {
                            X1 = current_x_offset,
                            X2 = current_x_offset,
                            Y1 = lcd_number.FontSize / 2 + lcd_number.FontSize * 0.12,
                            Y2 = lcd_number.FontSize - lcd_number.FontSize * 0.12,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        System.Windows.Shapes.Line zero_right_bottom_bar = new Line
                        {
                            X1 = current_x_offset + char_width,
                            X2 = current_x_offset + char_width,
                            Y1 = lcd_number.FontSize / 2 + lcd_number.FontSize * 0.12,
                            Y2 = lcd_number.FontSize - lcd_number.FontSize * 0.12,
                            Stroke = lcd_number.Foreground,
                            StrokeThickness = lcd_number.FontSize * 0.14,
                            StrokeEndLineCap = PenLineCap.Triangle,
                            StrokeStartLineCap = PenLineCap.Triangle
                        };

                        // The same six lines, in the same order, as the zero branch at the top of
                        // the method.
                        foreach (var line in new System.Windows.Shapes.Line[] {
                            zero_top_bar,
                            zero_bottom_bar,
                            zero_left_top_bar,
                            zero_right_top_bar,
                            zero_left_bottom_bar,
                            zero_right_bottom_bar
                        })
                        {
                            lcd_number.DrawingGrid.Children.Add(line);
                        }
                        break;
                  
                }

                // Moves to the next slot after every character, drawn or not. The step is 0.6 +
                // 0.2 = 0.8 of FontSize, which leaves 0.2 * FontSize between the right bars of one
                // slot and the left bars of the next. At FontSize 20 slots start at 0, 16, 32, 48
                // and 64, so for "-12.5" the last right bar stands at x 64 + 12 = 76.
                current_x_offset += char_width + lcd_number.FontSize * 0.2;
            }
        }

        /// <summary>
        /// Set once in the constructor and never replaced, as it has no setter. The callback
        /// reaches it through the control it is given and owns its contents: any child added here
        /// from elsewhere in the assembly is removed by the Clear at the next change of Value.
        /// </summary>
        internal Grid DrawingGrid { get; }
        #endregion
    }
}
