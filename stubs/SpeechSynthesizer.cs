// Plain stand-in for the Windows speech engine behind System.Speech's SpeechSynthesizer: espeak-ng speaks the text.
using System.Diagnostics;

namespace System.Speech.Synthesis
{
  public class SpeechSynthesizer
  {
    public int Rate { get; set; }

    public void Speak(string textToSpeak)
    {
      using (var espeak = Process.Start(new ProcessStartInfo("espeak-ng", "--stdin -s " + (int)(175 * Math.Pow(2, Rate / 10.0))) { UseShellExecute = false, RedirectStandardInput = true }))
      {
        espeak.StandardInput.Write(textToSpeak);
        espeak.StandardInput.Close();
        espeak.WaitForExit();
      }
    }
  }
}
