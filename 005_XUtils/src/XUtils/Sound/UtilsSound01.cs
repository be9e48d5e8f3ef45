/*
 * Plays an audio file through one shared WPF MediaPlayer; blank paths, missing files and errors
 * are silently ignored.
 */
using System;
using System.IO;
using System.Windows.Media; 

namespace XUtils.Sound
{
  public class UtilsSound01
  {
    private static MediaPlayer mplayer = new MediaPlayer();

    public static void PlaySound(string filePathName)
    {
      if (string.IsNullOrWhiteSpace(filePathName))
        return;

      try
      {
        if (File.Exists(filePathName))
        {
          // A relative path makes this Uri constructor throw, which the catch swallows.
          mplayer.Open(new Uri(filePathName, UriKind.Absolute));
          mplayer.Play();

        }
      }
      catch
      {
      }
    }
  }
}
