/*
 * Shows a lenticular image stored in a ".lent" file by cycling through its frames in one graphics
 * window. The file comes from the command-line arguments or a file dialog. Its second line holds
 * the display settings, and the rest of the file holds the frame images, each followed by a
 * separator key. _Main sizes the window and calls loadimages to fill img. It then adds one scaled
 * shape per frame to imgs and loops, raising each frame to the top in turn. The keyd handler
 * shares ft with that loop, so a new frame time applies from the next frame on.
 */
using Microsoft.SmallBasic.Library;
using System;
using OskariPrograms.SmallBasic.Library;

internal sealed class _SmallBasicProgram {
    private static Microsoft.SmallBasic.Library.Primitive version;
    private static Microsoft.SmallBasic.Library.Primitive i;
    private static Microsoft.SmallBasic.Library.Primitive lent;
    private static Microsoft.SmallBasic.Library.Primitive @params;
    private static Microsoft.SmallBasic.Library.Primitive dw;
    private static Microsoft.SmallBasic.Library.Primitive dh;
    private static Microsoft.SmallBasic.Library.Primitive gw;
    private static Microsoft.SmallBasic.Library.Primitive gh;
    private static Microsoft.SmallBasic.Library.Primitive magperc;
    /// <summary>
    /// Frame delay in milliseconds, written by keyd and read by the animation loop on every pass.
    /// </summary>
    private static Microsoft.SmallBasic.Library.Primitive ft;
    private static Microsoft.SmallBasic.Library.Primitive format;
    private static Microsoft.SmallBasic.Library.Primitive path;
    private static Microsoft.SmallBasic.Library.Primitive imagebloat;
    private static Microsoft.SmallBasic.Library.Primitive loader;
    private static Microsoft.SmallBasic.Library.Primitive max;
    /// <summary>
    /// Decoded frame images keyed 1, 2, 3…, filled by loadimages; imgs holds the matching window
    /// shapes.
    /// </summary>
    private static Microsoft.SmallBasic.Library.Primitive img;
    private static Microsoft.SmallBasic.Library.Primitive j;
    private static Microsoft.SmallBasic.Library.Primitive imgs;
    private static Microsoft.SmallBasic.Library.Primitive a;
    /// <summary>
    /// Separator text that ends each frame inside the file body.
    /// </summary>
    private static Microsoft.SmallBasic.Library.Primitive key;
    private static Microsoft.SmallBasic.Library.Primitive x;
        internal static void _Main() {
            Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.BeginProgram();
            version = "1.0.0";
            Microsoft.SmallBasic.Library.GraphicsWindow.Hide();
            Microsoft.SmallBasic.Library.GraphicsWindow.Title = "Lenticular 3D Image Viewer by PrilaDex";
            // Files opened through this association arrive as program arguments, which the loop
            // below scans first.
            ProgramPlus.RegisterFileExtension(".lent", "Lenticular 3D Image", "");
            bool found = false;
            // Takes the first argument ending in ".lent"; if none matches, found stays false and
            // the user is asked instead.
            for (i = 0; Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(i <= Microsoft.SmallBasic.Library.Program.ArgumentCount); i = i + 1) {
                if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(TextPlus.EndsWith(Microsoft.SmallBasic.Library.Program.GetArgument(i), ".lent"))) {
                    lent = Microsoft.SmallBasic.Library.Program.GetArgument(i);
                    found = true;
                    break;
                }
            }
            if (!found) {
                lent = Dialogs.AskForFile("Lenticular 3D Image (.lent) | *.lent");
                // An empty result means the dialog gave no file, so the program ends here.
                if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(lent == "")) {
                    Microsoft.SmallBasic.Library.Program.End();
                }
            }
            // The second line is read as a Small Basic array, whose width, height,
            // defaultframetime and format keys are read below.
            @params = Microsoft.SmallBasic.Library.File.ReadLine(lent, 2);
            dw = Microsoft.SmallBasic.Library.Desktop.Width - 12;
            dh = Microsoft.SmallBasic.Library.Desktop.Height - 70;
            gw = Microsoft.SmallBasic.Library.Primitive.GetArrayValue(@params, "width");
            gh = Microsoft.SmallBasic.Library.Primitive.GetArrayValue(@params, "height");
            magperc = 1;
            // Only shrinks, never enlarges: magperc stays 1 unless the image is wider or taller
            // than the desktop allows. For example, a 1932×1150 desktop gives 1920×1080, so a
            // 3840×2160 image gets 0.5 from the width test, and 2160×0.5 = 1080 passes the height
            // test.
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(gw > dw)) {
                magperc = dw / gw;
            }
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(gh * magperc > dh)) {
                magperc = dh / gh;
            }
            gw = gw * magperc;
            gh = gh * magperc;
            ft = Microsoft.SmallBasic.Library.Primitive.GetArrayValue(@params, "defaultframetime");
            format = Microsoft.SmallBasic.Library.Primitive.GetArrayValue(@params, "format");
            Microsoft.SmallBasic.Library.GraphicsWindow.Top = 0;
            Microsoft.SmallBasic.Library.GraphicsWindow.Left = 0;
            Microsoft.SmallBasic.Library.GraphicsWindow.Width = gw;
            Microsoft.SmallBasic.Library.GraphicsWindow.Height = gh;
            Microsoft.SmallBasic.Library.GraphicsWindow.BackgroundColor = "CornSilk";
            Microsoft.SmallBasic.Library.GraphicsWindow.Title = "Lenticular 3D Image Viewer by PrilaDex       Current animation speed: " + ft + "ms (change by F5)";
            Microsoft.SmallBasic.Library.GraphicsWindow.Show();
            path = Microsoft.SmallBasic.Library.Program.Directory + "/";
            // The handler is attached before loading so that F5 works as soon as the window is
            // shown.
            Microsoft.SmallBasic.Library.GraphicsWindow.KeyDown += keyd;
            loader = FC.FCControls.AddLabel(200, 40, "Loading...");
            loadimages();
            FC.FCControls.Remove(loader);
            max = Microsoft.SmallBasic.Library.Array.GetItemCount(img);
            j = 1;
            for (i = 1; Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(i <= max); i = i + 1) {
                // Each frame is resized to the final window size once, here, so the loop below
                // only reorders shapes.
                imgs = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.Shapes.AddImage(PictureTools.ResizeImage(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(img, i), gw, gh)), imgs, i);
            }
            // Ping-pong order: i walks 1…max and back, and j flips direction at each end, so with
            // max = 3 the frames run 1,2,3,2,1,2…
            for (i = 1; Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean("true"); ) {
                a = a + 1;
                // a only grows, so every call puts the current frame above all frames shown before
                // it.
                ShapesExtension.ShapesExtension.ZIndex(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(imgs, i), a);
                Microsoft.SmallBasic.Library.Program.Delay(ft);
                i = i + j;
                if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(i == max)) {
                    j = -1;
                } else if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(i == 1)) {
                    j = 1;
                }
            }
            Microsoft.SmallBasic.Library.TextWindow.PauseIfVisible();
            Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.EndProgram();
        }

        internal static void keyd() {
            // Only F5 changes ft; any other key just rewrites the title with the current value.
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.GraphicsWindow.LastKey == "F5")) {
                ft = Dialogs.AskForTextLine("Set the frame time in ms", "Animation speed");
            }
            Microsoft.SmallBasic.Library.GraphicsWindow.Title = "Lenticular 3D Image Viewer by PrilaDex       Current animation speed: " + ft + "ms (change by F5)";
        }

        internal static void loadimages() {
            imagebloat = "";
            key = "xxxxxxxxxxBelvoNor";
            // Works on a copy in the program directory so that the user's file is not changed.
            Microsoft.SmallBasic.Library.File.CopyFile(lent, path + "temp.lent");
            Microsoft.SmallBasic.Library.File.WriteLine(path + "temp.lent", 1, "");
            Microsoft.SmallBasic.Library.File.WriteLine(path + "temp.lent", 2, "");
            imagebloat = Microsoft.SmallBasic.Library.Text.GetSubTextToEnd(Microsoft.SmallBasic.Library.File.ReadContents(path + "temp.lent"), 5);
            // Each pass decodes the text before the next key as frame x and keeps only what
            // follows that key. Text after the last key is never decoded, so each frame must end
            // with the key.
            for (x = 1; Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Text.GetIndexOf(imagebloat, key) > 0); x = x + 1) {
                img = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(PictureTools.ConvertStringToImage(Microsoft.SmallBasic.Library.Text.GetSubText(imagebloat, 1, Microsoft.SmallBasic.Library.Text.GetIndexOf(imagebloat, key) - 1)), img, x);
                imagebloat = Microsoft.SmallBasic.Library.Text.GetSubTextToEnd(imagebloat, Microsoft.SmallBasic.Library.Text.GetIndexOf(imagebloat, key) + Microsoft.SmallBasic.Library.Text.GetLength(key));
            }
        }
    }
