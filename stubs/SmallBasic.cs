// Stand-in for Microsoft Small Basic's library, on Windows Forms.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Microsoft.SmallBasic.Library
{
  public sealed class SmallBasicTypeAttribute : Attribute
  {
  }

  public delegate void SmallBasicCallback();

  public static class Array
  {
    public static Primitive GetItemCount(Primitive array) => Primitive.Pairs(array).Count;
  }

  public static class Text
  {
    public static Primitive GetLength(Primitive text) => text.ToString().Length;
    public static Primitive GetSubTextToEnd(Primitive text, Primitive start) => GetSubText(text, start, GetLength(text));
    public static Primitive Append(Primitive text1, Primitive text2) => text1.ToString() + text2.ToString();
    public static Primitive GetIndexOf(Primitive text, Primitive subText) => text.ToString().IndexOf(subText, StringComparison.Ordinal) + 1;

    public static Primitive GetSubText(Primitive text, Primitive start, Primitive length)
    {
      string value = text;
      int from = (int)start - 1, count = System.Math.Min((int)length, value.Length - from);
      return from < 0 || count <= 0 ? "" : value.Substring(from, count);
    }
  }

  public static class Math
  {
    public static Primitive Max(Primitive number1, Primitive number2) => System.Math.Max(number1.Number, number2.Number);
    public static Primitive Min(Primitive number1, Primitive number2) => System.Math.Min(number1.Number, number2.Number);
    public static Primitive Round(Primitive number) => System.Math.Round(number.Number);
  }

  public static class Clock
  {
    public static Primitive Date => DateTime.Now.ToShortDateString();
  }

  public static class Program
  {
    static readonly string[] Arguments = Environment.GetCommandLineArgs();

    public static Primitive Directory => AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
    public static Primitive ArgumentCount => Arguments.Length - 1;
    public static Primitive GetArgument(Primitive index) => Arguments.Skip(1).ElementAtOrDefault((int)index - 1) ?? "";
    public static void End() => Environment.Exit(0);

    public static void Delay(Primitive milliseconds)
    {
      var clock = Stopwatch.StartNew();
      do
      {
        Application.DoEvents();
        Thread.Sleep(5);
      } while (clock.ElapsedMilliseconds < milliseconds.Number);
    }
  }

  public static class File
  {
    static List<string> Lines(string filePath) => System.IO.File.Exists(filePath) ? System.IO.File.ReadAllLines(filePath).ToList() : new List<string>();

    /// <summary>
    /// Throws when the file can't be read, whereas Small Basic's File.ReadContents gives empty text
    /// and sets File.LastError.
    /// </summary>
    public static Primitive ReadContents(Primitive filePath) => System.IO.File.ReadAllText(filePath);
    /// <summary>
    /// CopyFile, DeleteFile and WriteLine return nothing here and let IO errors throw; Small
    /// Basic's versions return SUCCESS or FAILED.
    /// </summary>
    public static void CopyFile(Primitive sourceFilePath, Primitive destinationFilePath) => System.IO.File.Copy(sourceFilePath, destinationFilePath, true);
    public static void DeleteFile(Primitive filePath) => System.IO.File.Delete(filePath);
    public static Primitive ReadLine(Primitive filePath, Primitive lineNumber) => Lines(filePath).ElementAtOrDefault((int)lineNumber - 1) ?? "";

    public static void WriteLine(Primitive filePath, Primitive lineNumber, Primitive contents)
    {
      var lines = Lines(filePath);
      while (lines.Count < (int)lineNumber) lines.Add("");
      lines[(int)lineNumber - 1] = contents;
      System.IO.File.WriteAllText(filePath, string.Concat(lines.Select(line => line + "\r\n")));
    }
  }

  public static class ImageList
  {
    internal static readonly Dictionary<string, Image> Images = new Dictionary<string, Image>();

    internal static Primitive Add(Image image)
    {
      string name = "ImageList" + (Images.Count + 1);
      Images[name] = image;
      return name;
    }

    internal static Primitive Try(Func<Primitive> answer)
    {
      try { return answer(); }
      catch (Exception) { return "FAILED"; }
    }

    public static Primitive LoadImage(Primitive fileOrUrl) => Try(() => Add(Image.FromFile(fileOrUrl)));
    public static Primitive GetWidthOfImage(Primitive imageName) => Try(() => Images[imageName].Width);
    public static Primitive GetHeightOfImage(Primitive imageName) => Try(() => Images[imageName].Height);
  }

  public static class GraphicsWindow
  {
    static Form _form;
    static int _controls;
    static double _fontSize = 12;
    static readonly List<Action<Graphics>> Drawings = new List<Action<Graphics>>();

    public static event SmallBasicCallback KeyDown;
    public static Primitive LastKey { get; private set; }
    /// <summary>
    /// Title, Width, Height, Top, Left, BackgroundColor and FontSize can only be set here, though
    /// Small Basic also lets them be read.
    /// </summary>
    public static Primitive Title { set => Form.Text = value; }
    public static Primitive Width { set => Form.ClientSize = new Size((int)value, Form.ClientSize.Height); }
    public static Primitive Height { set => Form.ClientSize = new Size(Form.ClientSize.Width, (int)value); }
    public static Primitive Top { set => Form.Top = (int)value; }
    public static Primitive Left { set => Form.Left = (int)value; }
    /// <summary>
    /// Color.FromName takes color names only, so a hex value such as #FF0000, which Small Basic
    /// accepts, is not parsed here.
    /// </summary>
    public static Primitive BackgroundColor { set => Form.BackColor = Color.FromName(value); }
    public static Primitive FontSize { set => _fontSize = value.Number; }
    public static void Hide() => Form.Hide();

    internal static Form Form
    {
      get
      {
        if (_form != null) return _form;
        _form = new Form { StartPosition = FormStartPosition.Manual };
        _form.Paint += (sender, e) => Drawings.ForEach(draw => draw(e.Graphics));
        _form.KeyDown += (sender, e) =>
        {
          LastKey = e.KeyCode.ToString();
          KeyDown?.Invoke();
        };
        _form.FormClosed += (sender, e) => Program.End();
        return _form;
      }
    }

    internal static Primitive Add(Control control, string kind)
    {
      control.Name = kind + ++_controls;
      Form.Controls.Add(control);
      Application.DoEvents();
      control.Refresh();
      return control.Name;
    }

    public static void Show()
    {
      Form.Show();
      Application.DoEvents();
    }

    static void Draw(Action<Graphics> drawing)
    {
      Drawings.Add(drawing);
      Form.Invalidate();
    }

    public static void DrawText(Primitive x, Primitive y, Primitive text)
    {
      var font = new Font(FontFamily.GenericSansSerif, (float)_fontSize, GraphicsUnit.Pixel);
      Draw(graphics => graphics.DrawString(text, font, Brushes.Black, (float)x.Number, (float)y.Number));
    }

    public static void DrawResizedImage(Primitive imageName, Primitive x, Primitive y, Primitive width, Primitive height)
    {
      var image = ImageList.Images[imageName];
      Draw(graphics => graphics.DrawImage(image, (float)x.Number, (float)y.Number, (float)width.Number, (float)height.Number));
    }

    public static void Clear()
    {
      Drawings.Clear();
      Form.Controls.Clear();
      Form.Invalidate();
    }
  }

  public static class Desktop
  {
    public static Primitive Width => Screen.PrimaryScreen.Bounds.Width;
    public static Primitive Height => Screen.PrimaryScreen.Bounds.Height;
  }

  public static class Shapes
  {
    public static Primitive AddImage(Primitive imageName)
    {
      var image = ImageList.Images[imageName];
      return GraphicsWindow.Add(new PictureBox { Image = image, Size = image.Size }, "Image");
    }
  }

  public static class TextWindow
  {
    /// <summary>
    /// The body is empty here, so it never pauses; Small Basic waits for a key press while the text
    /// window is visible.
    /// </summary>
    public static void PauseIfVisible()
    {
    }
  }
}

namespace Microsoft.SmallBasic.Library.Internal
{
  public static class SmallBasicApplication
  {
    public static void BeginProgram() => Application.EnableVisualStyles();

    public static void EndProgram()
    {
      if (GraphicsWindow.Form.Visible) Application.Run(GraphicsWindow.Form);
    }
  }
}
