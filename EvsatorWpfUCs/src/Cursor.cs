/*
 * Draws a blinking text cursor: a grid 4 wide and as tall as the font size holds a one-unit black
 * vertical line, and a Windows Forms timer toggles the line's visibility on each tick once
 * StartBlinking is called. The timer interval is read from BlinkRate once, in the constructor, so
 * the default is 500 milliseconds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using Timer = System.Windows.Forms.Timer;

namespace EvsatorWpfUCs
{
    class Cursor:Grid
    {
        Timer timer;
        Line line;
        double fontSize;
        public int BlinkRate { get; set; }

        /// <summary>
        /// Tracks whether the last tick showed the line; it starts false, so the first tick sets it
        /// visible and the second hides it.
        /// </summary>
        bool on;

        public Cursor(double fontSize)
        {
            this.fontSize = fontSize;
            Width = 4;
            Height = fontSize;
            BlinkRate = 500;
            timer = new Timer() { Interval = BlinkRate };
            timer.Tick += Timer_Tick;
            // X of 2 centers the line in the 4-wide grid, and it spans from the top to the font
            // size.
            line = new Line() { X1 = 2, X2 = 2,Y1=0, Y2 = fontSize, Stroke = Brushes.Black, StrokeThickness = 1 };
            Children.Add(line);

        }
        public void Add(UIElement element)
        {
            Children.Add(element);
        }

        /// <summary>
        /// Each tick flips the flag and the line together, so they never disagree after a tick.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            if(on)
            {
                on = false;
                line.Visibility = Visibility.Hidden;
                return;
            }
            on = true;
            line.Visibility = Visibility.Visible;
            return;
        }
        public void StartBlinking()
        {
            timer.Start();
        }
        public void StopBlinking()
        {
            timer.Stop();
        }
    }
}
