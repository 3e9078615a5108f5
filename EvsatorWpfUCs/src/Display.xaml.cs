/*
 * Runs a typing exercise: OutputText is laid out as one fixed-width TextBlock per character in
 * stkOutput. A zero-size Windows Forms text box hosted in the cursor canvas catches keys, and each
 * key is printed into stkInput, in red when it differs from the expected character. Both stacks
 * share one horizontal offset, which starts at half the control width and moves left by one cell
 * (0.55 × FontSize) per typed cell, so the next expected character stays at the cursor. outputList
 * and inputList mirror the cells and give the index used for comparisons. When the typed cells
 * reach the lesson length, IsAtEnd turns true and the bubbling OnEnd event is raised.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Size = System.Windows.Size;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using TextBox = System.Windows.Forms.TextBox;
using Control = System.Windows.Forms.Control;
using Timer = System.Windows.Threading.DispatcherTimer;
using Color = System.Windows.Media.Color;
using FontFamily = System.Windows.Media.FontFamily;
using System.Windows.Forms.Integration;
using System;

namespace EvsatorWpfUCs
{
    public partial class Display
    {
        public WindowsFormsHost CaretHost { get => cHost; }
        public TextBox Caret { get => caret; }
        public event RoutedPropertyChangedEventHandler<bool> OnEnd
        {
            add
            {
                AddHandler(OnEndEvent, value);
            }
            remove
            {
                RemoveHandler(OnEndEvent, value);
            }
        }
        /// <summary>
        /// Raised with old value false and new value true when the last expected cell has been
        /// typed.
        /// </summary>
        public static readonly RoutedEvent OnEndEvent = EventManager.RegisterRoutedEvent("OnEnd", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<bool>), typeof(Display));
        /// <summary>
        /// Always kept as the last child of stkInput, because Print inserts typed cells just before
        /// it.
        /// </summary>
        private Canvas cursorContainer = new Canvas();

        /// <summary>
        /// Its color is animated and read, but it never draws; each correct character gets a new
        /// brush that copies its current color.
        /// </summary>
        private System.Windows.Media.SolidColorBrush brush = new System.Windows.Media.SolidColorBrush(Colors.Black);
        private Timer blinkTimer = new Timer();
        public static DependencyProperty OutputTextProperty = DependencyProperty.Register("OutputText", typeof(string), typeof(Display), new FrameworkPropertyMetadata("",FrameworkPropertyMetadataOptions.AffectsRender, OutputTextPropertyChanged));
        public static DependencyProperty InputTextProperty = DependencyProperty.Register("InputText", typeof(string), typeof(Display), new FrameworkPropertyMetadata(InputTextPropertyChanged));

        /// <summary>
        /// IsAtEnd is judged from the list counts, not from the string itself. A typed key runs this
        /// before Print adds the character, so Caret_KeyPress judges it again after Print.
        /// </summary>
        private static void InputTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Display display = d as Display;
            display.IsAtEnd = display.inputList.Count >= display.outputList.Count;
        }

        public static DependencyProperty IsAtEndProperty = DependencyProperty.Register("IsAtEnd", typeof(bool), typeof(Display), new FrameworkPropertyMetadata(false));
        public bool IsAtEnd
        {
            get { return (bool)GetValue(IsAtEndProperty); }
            set { SetValue(IsAtEndProperty, value); }
        }

        public string OutputText
        {
            get { return (string)GetValue(OutputTextProperty); }
            set { SetValue(OutputTextProperty, value); }
        }
        public string InputText
        {
            get { return (string)GetValue(InputTextProperty); }
            set { SetValue(InputTextProperty, value); }
        }
        private static void OutputTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Display display = (Display)d;
            // A null, empty or blank value returns here, so the previous lesson stays on screen.
            if (string.IsNullOrWhiteSpace(display.OutputText))
            {
                return;
            }
            if (display.OutputText.Length>0)
            {
                // Clearing both lists first makes the comparison index restart at the first
                // character of the new text.
                display.RemoveLesson();
            }
            string newText = (string)e.NewValue;
            // For example, FontSize 20 gives cells 11 units wide.
            double fontWidth = display.FontSize * 0.55;
            display.rec.Height= display.cursorContainer.Height = display.FontSize;
            // Starts both stacks at half the width, so the first expected character sits at the
            // center where the cursor is.
            display.stkInputTransform.X = display.stkOutputTransform.X = display.ActualWidth/2;

            foreach (char c in newText)
            {
                TextBlock tb = new TextBlock() { Text = c.ToString(), FontSize = display.FontSize, Width = fontWidth };
                display.stkOutput.Children.Add(tb);
                display.outputList.Add(tb);  
            }
            display.stkInput.Children.Clear();
            // The input stack now holds only the cursor canvas, which Print's insert position
            // depends on.
            display.stkInput.Children.Add(display.cursorContainer);
        }

        double width;
        Rectangle rec;
        WindowsFormsHost cHost;
        List<TextBlock> outputList;
        public List<TextBlock> inputList;
        TextBox caret;
        ColorAnimation colorAn;
        public Display()
        {
            InitializeComponent();
            SizeChanged += Display_SizeChanged;
            rec = new Rectangle { Stroke = Brushes.Black, StrokeThickness = 2};
            outputList = new List<TextBlock>();
            inputList = new List<TextBlock>();
            cHost = new WindowsFormsHost();
            // The box is zero-size and drawn in its background color, so it can take focus and
            // KeyPress events without being seen.
            caret = new TextBox() { BackColor=System.Drawing.Color.GhostWhite,Width=0,ForeColor=System.Drawing.Color.GhostWhite,Height=0,BorderStyle=System.Windows.Forms.BorderStyle.None};
            // Each key restarts this fade from light green to black over half a second.
            colorAn = new ColorAnimation { To = Colors.Black, From = Colors.LightGreen, Duration = TimeSpan.FromSeconds(0.5) };
            cursorContainer.Children.Add(rec);
            cursorContainer.Children.Add(cHost);
            cursorContainer.Width = 2;

            caret.KeyPress += Caret_KeyPress;
            Loaded += Display_Loaded;
            blinkTimer.Interval = TimeSpan.FromMilliseconds(600);
            blinkTimer.Tick += BlinkTimer_Tick;
            // Runs while the control is loaded; the rectangle blinks only while the hidden text
            // box has focus.
            blinkTimer.Start();
            Unloaded += (sender, e) => blinkTimer.Stop();
        }

        /// <summary>
        /// Every 600 ms the rectangle switches between Visible and Collapsed while the text box has
        /// focus, and it is forced to Collapsed when focus is lost.
        /// </summary>
        private void BlinkTimer_Tick(object sender, EventArgs e)
        {
            if (caret.Focused)
            {
                if (rec.Visibility == Visibility.Collapsed)
                {
                    rec.Visibility = Visibility.Visible;
                }
                else
                {
                    rec.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                rec.Visibility = Visibility.Collapsed;
            }
        }

        private void Display_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            width = FontSize * 0.55;
            double s = 0;
            if (InputText != null && InputText.Length > 0)
            {
                 // Matches the left shift that Print builds up. For example, width 11 and 3 typed
                 // cells give ActualWidth / 2 − 33.
                 s = width * inputList.Count;
            }
            stkInputTransform.X = stkOutputTransform.X = ActualWidth / 2 - s;
        }

        private void Caret_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Emptying the box on each key keeps it from building up text; the control keeps its
            // own record in InputText and inputList.
            caret.Clear();
            // InputText is appended for every key, backspace and return included, so its length
            // can drift from inputList.Count, which counts the typed cells.
            InputText += e.KeyChar.ToString();
            // Once every cell is typed, later keys, backspace included, still reach InputText but
            // print nothing.
            if(inputList.Count == outputList.Count)
            {
                return;
            }
            // Compares with the character at the next untyped index. Backspace and return usually
            // land in this branch, and Print turns them into a removal or nothing.
            if(outputList[inputList.Count].Text!=e.KeyChar.ToString())
            {
                 if (e.KeyChar == ' ')
                 {
                     // A wrong space is shown as an underscore so the mistake is visible; the key
                     // character itself is changed too.
                     e.KeyChar = '_';
                 }
                 Print(e.KeyChar, new SolidColorBrush(Colors.Red));
            }
            else
            {
                // The copy takes the fade's current color. A key typed within half a second of the
                // previous one gets a color between light green and black, while a slower key gets
                // black.
                Print(e.KeyChar, new SolidColorBrush(Color.FromRgb(brush.Color.R, brush.Color.G, brush.Color.B)));
            }
            brush.BeginAnimation(SolidColorBrush.ColorProperty, colorAn);
            IsAtEnd = inputList.Count >= outputList.Count;
            if (inputList.Count >= outputList.Count)
            {
                RoutedPropertyChangedEventArgs<bool> args = new RoutedPropertyChangedEventArgs<bool>(false, true);
                args.RoutedEvent = OnEndEvent;
                RaiseEvent(args);
            }
        }
        private void Display_Loaded(object sender, RoutedEventArgs e)
        {
            stkInputTransform.X = stkOutputTransform.X = ActualWidth / 2;
            // The text box is only put into the host once the control has loaded, and is focused
            // once it is hosted.
            cHost.Child = caret;
            caret.Focus();
            blinkTimer.Start();
        }

        public void Print(char c,System.Windows.Media.Brush brush)
        {
            // Recomputed on every call so a changed FontSize applies to new cells and to
            // BackSpace's shift.
            width = FontSize*0.55;
            if (c == '\b')
            {
                BackSpace();
                return;
            }
            if (c == '\r')
            {
                return;
            }
            TextBlock tb = new TextBlock() { Text = c.ToString(), FontSize = FontSize, Foreground = brush, Width = width };
            // Inserting at Count − 1 places the cell just before the cursor canvas.
            stkInput.Children.Insert(stkInput.Children.Count - 1, tb);
            inputList.Add(tb);
            // Both stacks move left together. For example, width 11 moves X from 400 to 389.
            stkInputTransform.X = stkOutputTransform.X = stkOutputTransform.X - width;
        }
        private void BackSpace()
        {
            // A backspace with nothing typed changes nothing.
            if (inputList.Count > 0)
            {
                stkInput.Children.Remove(inputList[inputList.Count - 1]);
                inputList.RemoveAt(inputList.Count - 1);
                // Undoes Print's shift, using the width that Print set just before calling here.
                stkInputTransform.X = stkOutputTransform.X = stkOutputTransform.X + width;
            }
        }
        public void RemoveLesson()
        {
            caret.Clear();
            stkInput.Children.Clear();
            stkOutput.Children.Clear();
            // OutputTextPropertyChanged sets the offset back to half the width after calling this.
            stkInputTransform.X = stkOutputTransform.X = 0;
            inputList.Clear();
            outputList.Clear();
        }
        private void stkOutput_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the lesson text gives focus back to the hidden text box, so typing and
            // blinking resume.
            caret.Focus();
        }
    }
}
