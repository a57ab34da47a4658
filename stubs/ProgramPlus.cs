// Plain stand-in for OskariPrograms' ProgramPlus: it registers no file association.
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
