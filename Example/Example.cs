/*
 * Sets the speech speed from the first command-line argument, then speaks the second.
 */
using SpeechExtension;

internal static class Example
{
    static void Main(string[] args)
    {
        Speech.Speed(args[0]);
        Speech.Speak(args[1]);
    }
}
