/*
 * Runs each test body on one background thread fed by a blocking queue. This keeps the windows,
 * timers and static state of the Small Basic library on a single thread across tests, which also
 * run one at a time. Reflection reaches the library's internal form, the programs' private fields
 * and methods, and Control's protected event raisers. Answer arms a timer that fills in and
 * confirms the next modal dialog while the program waits in ShowDialog.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.SmallBasic.Library;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Ui
{
  internal const BindingFlags Hidden = BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic;
  static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();

  static Ui() => new Thread(() => { foreach (var work in Work.GetConsumingEnumerable()) work(); }) { IsBackground = true }.Start();

  public static void Run(Action test)
  {
    var task = new Task(test);
    Work.Add(task.RunSynchronously);
    // If the test throws, the task faults and Wait rethrows it wrapped in an AggregateException; a
    // hang fails the test after 60 seconds.
    Assert.True(task.Wait(60000), "no answer within a minute");
  }

  public static Form Window => (Form)typeof(GraphicsWindow).GetProperty("Form", Hidden).GetValue(null);
  public static Type Program(string assembly) => Assembly.Load(assembly).GetType("_SmallBasicProgram");
  public static Primitive Field(this Type program, string name) => (Primitive)program.GetField(name, Hidden).GetValue(null);
  public static void Call(this Type program, string name) => program.GetMethod(name, Hidden).Invoke(null, null);
  public static Control Control(this Type program, string field) => Window.Controls[program.Field(field)];
  public static void Raise(this Control control, string on, EventArgs e) => typeof(Control).GetMethod(on, Hidden).Invoke(control, new object[] { e });
  public static void Release(this Control control) => control.Raise("OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));

  public static void Answer(string text)
  {
    var timer = new System.Windows.Forms.Timer { Interval = 100 };
    timer.Tick += (sender, e) =>
    {
      var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Modal);
      if (dialog == null) return;
      timer.Dispose();
      var controls = All(dialog);
      (controls.OfType<ComboBox>().Skip(1).FirstOrDefault() ?? (Control)controls.OfType<TextBox>().First()).Text = text;
      // Ampersands are stripped before comparing, so a caption carrying a mnemonic marker still
      // matches.
      controls.OfType<Button>().First(button => new[] { "Open", "Save", "OK" }.Contains(button.Text.Replace("&", ""))).PerformClick();
    };
    timer.Start();
  }

  /// <summary>
  /// Lists every descendant depth-first, each parent ahead of its own children.
  /// </summary>
  static Control[] All(Control parent) => parent.Controls.Cast<Control>().SelectMany(child => All(child).Prepend(child)).ToArray();
}
