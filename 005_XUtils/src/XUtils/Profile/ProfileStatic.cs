/*
 * Keeps one lazily created ProfileUtils01 instance that is shared by all callers of Profiles.
 */
namespace XUtils.Profile
{
  public class ProfileStatic
  {
    private static ProfileUtils01 profile;

    public static ProfileUtils01 Profiles
    {
      get
      {
        if (profile == null)
        {
          profile = new ProfileUtils01();
        }

        return profile;
      }
    }
  }
}
