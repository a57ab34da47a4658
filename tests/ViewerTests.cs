using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.SmallBasic.Library;
using Xunit;

public class ViewerTests
{
  static readonly Type Viewer = Ui.Program("LenticularViewer");

  static void Show(Action whileShowing) => Ui.Run(() =>
  {
    string lent = CreatorTests.Create();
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

  [Fact]
  public void OpensTheCreatorsFileWithAllItsImages() => Show(() =>
  {
    Assert.Equal("2", (string)Viewer.Field("max"));
    Assert.All(new[] { 1, 2 }, i => Assert.Equal(new Size(40, 20), Ui.Window.Controls[Viewer.Field("imgs")[i]].Size));
  });

  [Fact]
  public void F5SetsTheFrameTime() => Show(() =>
  {
    Ui.Answer("40");
    Ui.Window.Raise("OnKeyDown", new KeyEventArgs(Keys.F5));
    Assert.Equal("40", (string)Viewer.Field("ft"));
    Assert.EndsWith("Current animation speed: 40ms (change by F5)", Ui.Window.Text);
  });
}
