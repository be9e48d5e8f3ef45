/*
 * Reads the motherboard serial number through a WMI query and exposes a fixed placeholder string
 * as the device model.
 */
using System.Management;

namespace XUtils.Device
{
  /// <summary>
  /// Vraci seriove cislo pocitace
  /// </summary>
  public class DeviceInfoStatic
  {
    /// <summary>
    /// Serialove cislo zarizeni
    /// </summary>
    public static string DeviceIdent
    {
      get
      {
        string ret = "";

        try
        {
          ManagementObjectSearcher query = new ManagementObjectSearcher("SELECT SerialNumber FROM Win32_BaseBoard");
          foreach (ManagementObject wmi in query.Get())
          {
            // With several boards the last serial wins; no results leave the empty string.
            ret = wmi["SerialNumber"].ToString();
          }
          return ret;
        }
        catch
        {
          // Any failure, such as a null SerialNumber, returns what was read so far.
          return ret;
        }
      }
    }

    /// <summary>
    /// Model zarizeni
    /// </summary>
    public static string DeviceModel
    {
      get
      {
        return "---";
      }
    }


  }
}
