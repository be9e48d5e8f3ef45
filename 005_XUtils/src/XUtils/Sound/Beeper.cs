using System;

namespace XUtils.Sound
{
  /// <summary>
  /// Speaker utilities
  /// </summary>
  public class Beeper 
  {
    /// <summary>
    /// Sped beep sound
    /// </summary>
    /// <param name="frequency">Frequency of Beep Sound (default 1000)</param>
    /// <param name="duration">Duration of the Beep Sound (default 200)</param>
    public static void Beep(int frequency = 1000, int duration = 200)
    {
      // Frequency must lie in 37..32767 Hz and duration must be positive, otherwise
      // ArgumentOutOfRangeException is thrown.
      Console.Beep(frequency, duration);
    }
   
  }
}
