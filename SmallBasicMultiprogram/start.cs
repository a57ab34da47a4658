/*
 * Runs _SmallBasicProgram._Main between the library's begin-program and end-program calls.
 */
using Microsoft.SmallBasic.Library.Internal;

internal static class _SmallBasicStart
{
  static void Main()
  {
    SmallBasicApplication.BeginProgram();
    _SmallBasicProgram._Main();
    SmallBasicApplication.EndProgram();
  }
}
