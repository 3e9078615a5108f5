/*
 * A WPF control that draws text one character per fixed-width TextBlock, laid out in horizontal
 * StackPanel lines stacked inside stkMain. Setting Text, or resizing, clears everything and
 * rebuilds the lines by writing each character in turn. Typed keys add or remove one letter and
 * then raise OnKeyPress. When a line nears the control's width, a new line starts and any partial
 * word after the line's last space moves onto it. Scrolling shifts stkTranslate by whole line
 * heights.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Media.TextFormatting;

namespace EvsatorWpfUCs
{
  public partial class TextViewBox : UserControl
  {
    public string Text
    {
      get { return (string)GetValue(TextProperty); }
      set { SetValue(TextProperty, value); }
    }

    public static DependencyProperty TextProperty =
                          DependencyProperty.Register("Text", typeof(string), typeof(TextViewBox),
                              new FrameworkPropertyMetadata(TextPropertyChanged));

    /// <summary>
    /// The new value is laid out first and then kept in the text field, which later resize rebuilds
    /// and Backspace both use.
    /// </summary>
    private static void TextPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      TextViewBox self = (TextViewBox)sender;
      self.Write(e.NewValue as string);
      self.text = (string)e.NewValue;
    }

    private List<TextBlock> tbInputList = new List<TextBlock>(); //Keeps list of all textblocks.

    private List<StackPanel> lines = new List<StackPanel>();

    private string text;
    private int wordLetterCount;

    private StackPanel currentStkp;
    private StackPanel lastStkp;

    private double wid;
    private double lineWid;

    private int lineWordCount;
    public event EventHandler OnKeyPress;

    public TextViewBox()
    {
      InitializeComponent();
    }

    public char LetterAt(int index)
    {
      if (index < tbInputList.Count)
      {
        // Each block holds exactly one character, so Text[0] is that letter.
        return tbInputList[index].Text[0];
      }
      return '\0';
    }

    public TextBlock TextBlockAt(int index)
    {
      if (index < tbInputList.Count)
      {
        return tbInputList[index];
      }
      return null;
    }

    private void Caret_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
      // 0x08 is the ASCII backspace character.
      if (e.KeyChar == 0x08)
      {
        Backspace();
      }
      else
      {
        Write(e.KeyChar);
        // Kept in the text, so a rebuild on resize shows the typed letters too.
        text += e.KeyChar;
      }
      //to ensure the key event is raised at the end of both our actions
      if (OnKeyPress != null)
        OnKeyPress(sender, e);
    }

    private void Backspace()
    {
      TextBlock tb = tbInputList.LastOrDefault();
      if (tb == null)
        return;

      // An empty last line is dropped, so the letter is taken from the line before it.
      if (currentStkp.Children.Count == 0 && stkMain.Children.Count > 1)
      {
        // lastStkp becomes the line two back, so it stays one line behind the new currentStkp.
        lastStkp = stkMain.Children[stkMain.Children.Count - 2] as StackPanel;
        stkMain.Children.Remove(currentStkp);
        currentStkp = stkMain.Children[stkMain.Children.Count - 1] as StackPanel;

        lines.Remove(currentStkp);
        // The width is rebuilt from the letter count. For example, 5 letters at a wid of 11 give
        // 55.
        lineWid = currentStkp.Children.Count * wid;
      }

      tbInputList.Remove(tb);
      currentStkp.Children.Remove(tb);
      this.text = this.text.Remove(this.text.Length - 1);
      lineWid -= wid;
      if (wordLetterCount > 0)
      {
        wordLetterCount++;
      }

    }

    public void ScrollLineDown(int numberOfLines = 1)
    {
      // 1.171 × FontSize is the same line height that CreateNewLine gives each line. For example,
      // FontSize 20 scrolls 23.42 per line.
      this.stkTranslate.Y += FontSize * 1.171 * numberOfLines;
    }

    public void ScrollLineUp(int numberOfLines = 1)
    {
      this.stkTranslate.Y -= FontSize * 1.171 * numberOfLines;
    }

    public void Clear()
    {
      this.tbInputList.Clear();
      this.stkMain.Children.Clear();
      lastStkp = null;
      currentStkp = null;
      lineWordCount = 0;
      CreateNewLine();
    }

    private void Write(string text)
    {
      // Clear calls CreateNewLine, which sets currentStkp and resets lineWid to 0. Write(char)
      // needs both.
      Clear();
      try
      {
        foreach (char ch in text)
          Write(ch);
      }
      catch
      {
        Debugger.Break();
      }
    }

    public void Write(char ch)
    {
      // Every letter gets the same width. For example, FontSize 20 gives 11.
      wid = this.FontSize * 0.55;

      TextBlock tb = new TextBlock()
      {
        Text = ch.ToString(),
        Width = wid,
        FontSize = this.FontSize,
      };

      this.tbInputList.Add(tb);
      this.currentStkp.Children.Insert(currentStkp.Children.Count, tb);

      lineWid += wid;
      wordLetterCount++;

      if (ch == ' ')
      {
        wordLetterCount = 0;
        lineWordCount++;
      }

      // A new line starts once fewer than three letter widths of room remain. With ActualWidth 200
      // and wid 11, the condition is lineWid > 167, so the line wraps after the 16th letter
      // (lineWid 176).
      if (lineWid + wid * 3 > this.ActualWidth)
      {
        CreateNewLine();

        // This only happens when a space was written since the last wrap, so a word with no space
        // before it stays where it is.
        if (lineWordCount > 0)
        {
          EnterWordLastOnNewLine();
          lineWordCount = 0;
        }

        (lastStkp.Children[lastStkp.Children.Count - 1] as TextBlock).Name = "tbLast";
      }
    }

    private void EnterWordLastOnNewLine()
    {
      // This local list shadows the field. It collects blocks from the end back to the last space,
      // in reverse order.
      List<TextBlock> tbInputList = new List<TextBlock>();
      for (int i = this.tbInputList.Count - 1; i >= 0; i--)
      {
        if (this.tbInputList[i].Text[0] == ' ')
        {
          break;
        }
        tbInputList.Add(this.tbInputList[i]);
      }

      // Walking the list backwards restores the original order. For "ab cd", the list holds d, c,
      // and the loop inserts c then d.
      for (int i = tbInputList.Count - 1; i >= 0; i--)
      {
        lastStkp.Children.Remove(tbInputList[i]);
        currentStkp.Children.Insert(currentStkp.Children.Count, tbInputList[i]);

        lineWid += wid;
        wordLetterCount++;
      }


    }

    private void CreateNewLine()
    {

      StackPanel currentStkp = new StackPanel()
      {
        Orientation = System.Windows.Controls.Orientation.Horizontal,
        HorizontalAlignment = HorizontalAlignment.Center,
        Height = this.FontSize * 1.171,
        Margin = new Thickness(10, 0, 10, 0)
      };
      // The previous line becomes lastStkp. Write and EnterWordLastOnNewLine use it as the line
      // that was just filled.
      this.lastStkp = this.currentStkp;
      this.currentStkp = currentStkp;
      stkMain.Children.Add(this.currentStkp);
      lineWid = 0;
    }

    private void this_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      // Line breaks depend on ActualWidth, so a resize rebuilds the whole layout from the stored
      // text.
      Write(text);
    }

    public void ResetTranslate()
    {
      stkTranslate.Y = 0;
    }

    public void MoveLinesDownToEnd()
    {
      stkTranslate.Y = Height;
    }

    public void ScrollToItem(int itemIndex)
    {
      // Scrolling starts from the control's Height and moves up one line for each line up to and
      // including the one holding the item.
      MoveLinesDownToEnd();
      foreach (var child in stkMain.Children.OfType<StackPanel>())
      {
        ScrollLineUp();
        if (child.Children.Contains(tbInputList[itemIndex]))
          return;
      }
    }
  }
}
