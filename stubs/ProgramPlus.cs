// Plain stand-in for OskariPrograms' ProgramPlus: the desktop shell's file associations are not rebuilt, so it changes nothing.
using Microsoft.SmallBasic.Library;

namespace OskariPrograms.SmallBasic.Library
{
  public static class ProgramPlus
  {
    public static void RegisterFileExtension(Primitive extension, Primitive description, Primitive icon)
    {
    }
  }
}
