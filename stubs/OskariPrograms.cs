// Stand-in for OskariPrograms' Small Basic library, on Windows Forms.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.SmallBasic.Library;
using ImageList = Microsoft.SmallBasic.Library.ImageList;

namespace OskariPrograms.SmallBasic.Library
{
  public static class Dialogs
  {
    static string Filter(string filter) => string.Join("|", filter.Split('|').Select(part => string.Join(";", part.Split(';').Select(pattern => pattern.Trim()))));

    public static Primitive AskForFiles(Primitive filter)
    {
      using (var dialog = new OpenFileDialog { Filter = Filter(filter), Multiselect = true })
        return dialog.ShowDialog() == DialogResult.OK ? string.Concat(dialog.FileNames.Select((file, index) => index + "=" + file + ";")) : "";
    }

    public static Primitive AskForFile(Primitive filter)
    {
      using (var dialog = new OpenFileDialog { Filter = Filter(filter) })
        return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : "";
    }

    public static Primitive AskForTextLine(Primitive prompt, Primitive title)
    {
      var text = new TextBox { Dock = DockStyle.Top };
      using (var form = new Form { Text = title, ClientSize = new Size(260, 70) })
      {
        form.AcceptButton = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
        form.Controls.AddRange(new[] { text, new Label { Text = prompt, Dock = DockStyle.Top }, (Control)form.AcceptButton });
        form.ShowDialog();
        return text.Text;
      }
    }
  }

  public static class PictureTools
  {
    public static Primitive ResizeImage(Primitive image, Primitive width, Primitive height) =>
      ImageList.Try(() => ImageList.Add(new Bitmap(ImageList.Images[image], (int)width, (int)height)));

    public static Primitive ConvertStringToImage(Primitive text) =>
      ImageList.Try(() => ImageList.Add(new Bitmap(Image.FromStream(new MemoryStream(Convert.FromBase64String(text))))));

    public static Primitive ConvertImageToString(Primitive image) => ImageList.Try(() =>
    {
      using (var jpeg = new MemoryStream())
      {
        ImageList.Images[image].Save(jpeg, ImageFormat.Jpeg);
        return Convert.ToBase64String(jpeg.ToArray());
      }
    });
  }

  public static class OperatingSystem
  {
    public static Primitive UserName => Environment.UserName;
  }

  public static class Hardware
  {
    public static Primitive CPUName => Process.Start(new ProcessStartInfo("lscpu") { UseShellExecute = false, RedirectStandardOutput = true })
      .StandardOutput.ReadToEnd().Split('\n').Where(line => line.StartsWith("Model name:")).Select(line => line.Substring(11).Trim()).FirstOrDefault();
  }

  public static class TextPlus
  {
    public static Primitive EndsWith(Primitive text, Primitive subText) => text.ToString().EndsWith(subText);
  }
}
