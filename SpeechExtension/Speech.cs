using System;
using Microsoft.SmallBasic.Library;
using System.Speech.Synthesis;

namespace SpeechExtension
{
    /// <summary>
    /// The Speech class provides options for converting a string to speech.
    /// </summary>
    [SmallBasicType]
    public static class Speech
    {
        /// <summary>
        /// Until Speed is called, Speak casts this unset value to the rate.
        /// </summary>
        private static Primitive _speed = new Primitive();

        /// <summary>
        /// Sets the speed of the speech.
        /// </summary>
        /// <param name="speed">This can be between -10 and 10.</param>
        /// <returns>Returns the new speed of the speech, which can range from -10 to 10.</returns>
        public static Primitive Speed(Primitive speed)
        {
            _speed = speed;

            // SpeechSynthesizer.Rate accepts only -10 to 10, so the value is clamped after
            // truncation to int, e.g. 2.7 gives 2 and 15 gives 10.
            _speed = System.Math.Min(10, System.Math.Max(-10, (int)_speed));
            return _speed;
        }

        /// <summary>
        /// Speaks the supplied text.
        /// </summary>
        /// <param name="text">The text to speak.</param>
        public static void Speak(Primitive text)
        {
            // A new synthesizer is made for each call, and its Speak blocks until the whole text
            // has been spoken.
            SpeechSynthesizer synthesizer = new SpeechSynthesizer();

            synthesizer.Rate = (int)_speed;
            synthesizer.Speak(text);
        }
    }
}
