// Plain stand-in for System.Speech's Windows speech engine: espeak-ng speaks.
using System.Diagnostics;

namespace System.Speech.Synthesis
{
  public class SpeechSynthesizer
  {
    /// <summary>
    /// No range check here; System.Speech throws outside -10 to 10.
    /// </summary>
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
