/*
 * Drives the creator program through reflection inside Ui.Run. _Main builds its window, and Answer
 * pre-fills the next file dialog. Controls found through the program's name fields have their text
 * set and their mouse-up or key-up events raised by hand. Create leaves a real .lent file behind
 * for the viewer tests to open.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class CreatorTests
{
  static readonly Type Creator = Ui.Program("SmallBasicMultiprogram");

  static string Image(Color color, int width, int height)
  {
    var path = Path.GetTempFileName() + ".png";
    var image = new Bitmap(width, height);
    Graphics.FromImage(image).Clear(color);
    image.Save(path);
    return path;
  }

  static void Import()
  {
    Creator.Call("_Main");
    // Answer starts its timer before the import button's mouse-up opens the modal dialog, then
    // fills that dialog with both quoted paths at once.
    Ui.Answer($"\"{Image(Color.Red, 40, 20)}\" \"{Image(Color.Blue, 30, 30)}\"");
    Creator.Control("importb").Release();
  }

  internal static string Create(int width = 40, int height = 20)
  {
    Import();
    Creator.Control("tbwidth").Text = width + "";
    Creator.Control("tbheight").Text = height + "";
    var lent = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
    Ui.Answer(lent);
    Creator.Control("createb").Release();
    return lent + ".lent";
  }

  static void Type(string box, string text)
  {
    Creator.Control(box).Text = text;
    // Setting Text raises no KeyUp, so the handler the program registered on the box is invoked by
    // hand afterwards.
    Creator.Control(box).Raise("OnKeyUp", new KeyEventArgs(Keys.D0));
  }

  [Fact]
  public void ImportDrawsThePreviewAndFillsTheBoxes() => Ui.Run(() =>
  {
    Import();
    Assert.Equal(new[] { "250", "40", "20" }, new[] { "tbdelay", "tbwidth", "tbheight" }.Select(box => Creator.Control(box).Text));
    var shot = new Bitmap(640, 360);
    Ui.Window.Raise("OnPaint", new PaintEventArgs(Graphics.FromImage(shot), Rectangle.Empty));
    Assert.Equal(new[] { Color.Red.ToArgb(), Color.Blue.ToArgb() }, new[] { shot.GetPixel(110, 50).ToArgb(), shot.GetPixel(130, 80).ToArgb() });
  });

  [Fact]
  public void TypedSizeKeepsTheFirstImagesRatioOnlyWhileTicked() => Ui.Run(() =>
  {
    // While cbkar is ticked, width 80 on the 40 by 20 first image gives height 40, and height 10
    // gives width 20. Once cbkar is cleared, width 100 leaves the height at 10.
    Import();
    Type("tbwidth", "80");
    Assert.Equal("40", Creator.Control("tbheight").Text);
    Type("tbheight", "10");
    Assert.Equal("20", Creator.Control("tbwidth").Text);
    ((CheckBox)Creator.Control("cbkar")).Checked = false;
    Type("tbwidth", "100");
    Assert.Equal("10", Creator.Control("tbheight").Text);
  });

  [Fact]
  public void CreateWritesTheLentFile() => Ui.Run(() =>
  {
    var lines = File.ReadAllText(Create()).Split(new[] { "\r\n" }, StringSplitOptions.None);
    Assert.StartsWith("Lenticular 3D Image - Created by Lenticular 3D Image Creator (by PrilaDex) v1.0.1 on ", lines[0]);
    Assert.Equal("lentversion=1;defaultframetime=250;width=40;height=20;format=jpg;", lines[1]);
    // The third line holds base64 images, each ended by the separator, so two images split into
    // three parts with an empty last one.
    var images = lines[2].Split(new[] { "xxxxxxxxxxBelvoNor" }, StringSplitOptions.None);
    Assert.Equal(new[] { "" }, images.Skip(2));
    Assert.All(images.Take(2), image => Assert.Equal(new Size(40, 20), System.Drawing.Image.FromStream(new MemoryStream(Convert.FromBase64String(image))).Size));
    Assert.Empty(Ui.Window.Controls.OfType<ProgressBar>());
  });
}
