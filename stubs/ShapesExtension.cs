// Stand-in for the ShapesExtension extension.
using System.Linq;
using System.Windows.Forms;
using Microsoft.SmallBasic.Library;

namespace ShapesExtension
{
  public static class ShapesExtension
  {
    public static void ZIndex(Primitive shapeName, Primitive z)
    {
      var shapes = GraphicsWindow.Form.Controls;
      shapes[shapeName].Tag = z.Number;
      shapes.SetChildIndex(shapes[shapeName], shapes.Cast<Control>().Count(shape => shape.Tag is double higher && higher > z.Number));
    }
  }
}
