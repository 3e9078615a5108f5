/*
 * Draws a running line graph on the parent TypingGraph's Container canvas. Each Update adds one
 * segment that starts at the previous value and ends at the new value 10 units further right, and
 * its end is animated outward over one second. The Color and Thickness setters restyle every
 * segment already drawn. When the next step would reach the canvas width, Reset removes all
 * segments and restarts at x 32 with a previous value of 0.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System;

namespace EvsatorWpfUCs
{
    public class GraphLine
    {
        /// <summary>
        /// X is where the next segment starts, X2 is where it ends, and Y2 is the last value drawn.
        /// </summary>
        double X, X2, Y, Y2;
        List<Line> lines = new List<Line>();
        DoubleAnimation ruleAnimation;
        TypingGraph parent;
        Brush color;
        public Brush Color
        {
            get => color;
            set
            {
                color = value;
                foreach (Line l in lines)
                {
                    l.Stroke = value;
                }
            }
        }
        double thickness;
        public double Thickness
        {
            get => thickness;
            set
            {
                thickness = value;
                foreach (Line l in lines)
                {
                    l.StrokeThickness = value;
                }
            }
        }
        Canvas canvas;
        public GraphLine(TypingGraph parent)
        {
            // Runs before canvas is assigned; the list is still empty, so the loop does not touch
            // the canvas.
            Reset();
            this.parent = parent;
            canvas = parent.Container;
            thickness = 1.5;
            ruleAnimation = new DoubleAnimation { Duration = TimeSpan.FromSeconds(1) };
        }

        public void Update(double value)
        {
            // For example, on a canvas 300 wide with X2 at 290, the step would reach 300, so the
            // graph restarts first.
            if (X2 + 10 >= canvas.ActualWidth)
            {
                Reset();
            }
            X2 += 10;
            // The segment starts with zero length at X and runs from the previous value to the new
            // one.
            Line l = new Line { Stroke = color, StrokeThickness = thickness, X1 = X, X2 = X, Y1 = Y2, Y2 = value };
            ruleAnimation.From = X;
            ruleAnimation.To = X2;
            canvas.Children.Add(l);
            lines.Add(l);
            // X2 grows from the old X to the new X2 over a second, so the segment draws itself
            // rightward.
            l.BeginAnimation(Line.X2Property, ruleAnimation);
            X = X2;
            Y2 = value;
        }
        internal void Reset()
        {
            X = X2 = 32;
            Y = Y2 = 0;
            foreach (Line l in lines)
            {
                // Removes only the segments this graph added, leaving other children of the shared
                // canvas in place.
                canvas.Children.Remove(l);
            }
            lines.Clear();

        }
    }
}
