/*
 * Creates a .lent file with the creator, then runs the viewer's _Main with its open dialog
 * pre-answered. A timer polls until the viewer's field a changes, which marks the file as shown.
 * The check then runs inside the viewer's message loop and ends it by throwing
 * OperationCanceledException, which reflection wraps and Show swallows. KeyDown is cleared
 * afterwards so later tests start without the viewer's handler.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.SmallBasic.Library;
using Xunit;

public class ViewerTests
{
  static readonly Type Viewer = Ui.Program("LenticularViewer");

  static void Show(Action whileShowing, int width = 40, int height = 20) => Ui.Run(() =>
  {
    string lent = CreatorTests.Create(width, height);
    Primitive before = Viewer.Field("a");
    var shown = new System.Windows.Forms.Timer { Interval = 100 };
    shown.Tick += (sender, e) =>
    {
      if (Viewer.Field("a") == before) return;
      shown.Dispose();
      whileShowing();
      throw new OperationCanceledException();
    };
    shown.Start();
    Ui.Answer(lent);
    try { Viewer.Call("_Main"); }
    catch (TargetInvocationException e) when (e.InnerException is OperationCanceledException) { }
    finally { typeof(GraphicsWindow).GetField("KeyDown", Ui.Hidden).SetValue(null, null); }
  });

  [Theory, InlineData(1, 1, 1), InlineData(4, 2, 2), InlineData(4, 8, 4)]
  public void OpensTheCreatorsFileWithAllItsImagesFittedToTheDesktop(int wide, int high, int shrink)
  {
    // The desktop here is the screen minus 12 by 70. For the case 4, 8, 4, the images are 2
    // desktops wide by 4 high, and a shrink of 4 brings them to half a desktop wide by one desktop
    // high.
    Size desktop = Screen.PrimaryScreen.Bounds.Size - new Size(12, 70), made = new Size(wide * desktop.Width / 2, high * desktop.Height / 2);
    Show(() =>
    {
      Assert.Equal("2", (string)Viewer.Field("max"));
      Assert.All(Ui.Window.Controls.OfType<PictureBox>().Prepend<Control>(Ui.Window), shown => Assert.Equal(new Size(made.Width / shrink, made.Height / shrink), shown.ClientSize));
    }, made.Width, made.Height);
  }

  [Fact]
  public void F5SetsTheFrameTime() => Show(() =>
  {
    Ui.Answer("40");
    Ui.Window.Raise("OnKeyDown", new KeyEventArgs(Keys.F5));
    Assert.Equal("40", (string)Viewer.Field("ft"));
    Assert.EndsWith("Current animation speed: 40ms (change by F5)", Ui.Window.Text);
  });
}
