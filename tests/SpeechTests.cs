/*
 * Checks that Speech.Speed clamps its value to the range -10 to 10.
 */
using SpeechExtension;
using Xunit;

public class SpeechTests
{
  [Fact]
  public void SpeedIsKeptWithinMinusTenToTen()
  {
    Assert.Equal(10, (int)Speech.Speed(25));
    Assert.Equal(-10, (int)Speech.Speed(-25));
    Assert.Equal(3, (int)Speech.Speed(3));
  }
}
