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
      foreach (var shape in shapes.Cast<Control>().Where(shape => shape.Tag is double).OrderBy(shape => (double)shape.Tag).ToList()) shape.BringToFront();
    }
  }
}
