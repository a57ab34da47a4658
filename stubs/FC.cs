// Stand-in for the FC extension's FCControls and FCDialogs, on Windows Forms.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.SmallBasic.Library;

namespace FC
{
  public static class FCControls
  {
    public static Primitive LastEventSource { get; private set; }

    static Control Get(Primitive name) => GraphicsWindow.Form.Controls[name];

    static Primitive Add(Control control, string kind, Primitive width, Primitive height)
    {
      control.Size = new Size((int)width, (int)height);
      return GraphicsWindow.Add(control, kind);
    }

    static EventHandler Subroutine(Primitive controlName, Primitive name)
    {
      var program = new StackTrace().GetFrames().Select(frame => frame.GetMethod().DeclaringType).First(type => type.Assembly != typeof(FCControls).Assembly);
      var subroutine = program.GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.IgnoreCase);
      return (sender, e) =>
      {
        LastEventSource = controlName;
        subroutine.Invoke(null, null);
      };
    }

    public static Primitive AddButton(Primitive width, Primitive height, Primitive caption) => Add(new Button { Text = caption }, "Button", width, height);
    public static Primitive AddTextBox(Primitive width, Primitive height, Primitive text) => Add(new TextBox { Text = text }, "TextBox", width, height);
    public static Primitive AddLabel(Primitive width, Primitive height, Primitive text) => Add(new Label { Text = text }, "Label", width, height);
    public static Primitive AddCheckBox(Primitive caption) => GraphicsWindow.Add(new CheckBox { Text = caption, AutoSize = true }, "CheckBox");
    public static Primitive AddProgressBar(Primitive width, Primitive height, Primitive value) => Add(new ProgressBar { Value = (int)value }, "ProgressBar", width, height);
    public static void Move(Primitive controlName, Primitive x, Primitive y) => Get(controlName).Location = new Point((int)x, (int)y);
    public static void Remove(Primitive controlName) => Get(controlName).Dispose();
    public static Primitive GetText(Primitive controlName) => Get(controlName).Text;
    public static Primitive GetChecked(Primitive controlName) => ((CheckBox)Get(controlName)).Checked;
    public static void SetChecked(Primitive controlName, Primitive value) => ((CheckBox)Get(controlName)).Checked = value;

    public static void SetText(Primitive controlName, Primitive text)
    {
      var control = Get(controlName);
      if (control is ProgressBar bar) bar.Value = (int)text; else control.Text = text;
      control.Refresh();
    }

    public static void RegisterMouseUpEvent(Primitive controlName, Primitive subroutine) => Get(controlName).MouseUp += new MouseEventHandler(Subroutine(controlName, subroutine));
    public static void RegisterKeyUpEvent(Primitive controlName, Primitive subroutine) => Get(controlName).KeyUp += new KeyEventHandler(Subroutine(controlName, subroutine));
  }

  public static class FCDialogs
  {
    public static Primitive AskForSaveLocation2(Primitive extension)
    {
      using (var dialog = new SaveFileDialog { Filter = "*" + extension + "|*" + extension })
        return dialog.ShowDialog() != DialogResult.OK ? "" : dialog.FileName.EndsWith(extension) ? dialog.FileName : dialog.FileName + extension;
    }
  }
}
