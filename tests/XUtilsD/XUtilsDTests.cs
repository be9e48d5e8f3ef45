using System.Collections.Generic;
using System.Linq;
using XUtils.Collections;
using XUtils.Graphics;
using Xunit;

namespace Tests.XUtilsD
{
  public class XUtilsDTests
  {
    [Fact]
    public void RandomCollectionGivesEachItemOncePerRoundThenReloads()
    {
      RandomCollection<int> rc = new RandomCollection<int>(true);
      Assert.False(rc.IsReady);
      rc.AddToSourceList(1);
      rc.Source.AddRange(new[] { 2, 3, 4 });
      Assert.Equal(new[] { 1, 2, 3, 4 }, Enumerable.Range(0, 4).Select(i => rc.Next()).OrderBy(i => i));
      Assert.False(rc.HasNext);
      Assert.Contains(rc.Next(), rc.Source);

      RandomCollection<string> once = new RandomCollection<string>(false) { Source = new List<string> { "a" } };
      Assert.Equal("a", once.Next());
      Assert.Null(once.Next());
      once.Reload();
      Assert.Equal("a", once.Next());
    }

    [Fact]
    public void LanguagesTextsLooksUpByIdentAndSubTaskAndGivesNullWhenMissing()
    {
      LanguagesTexts texts = new LanguagesTexts();
      texts.Add("Fuse", "// comment\nTitle=Fuze\r\nX1Level = Level\n[Sub1]\nTitle=Fuze 1\n", null);
      Assert.Equal("Fuze", texts.GetText("Title", "Fuse"));
      Assert.Equal("Level", texts.GetText("X1Level", "Fuse"));
      Assert.Equal("Fuze 1", texts.GetText("Title", "Fuse", "Sub1"));
      Assert.Null(texts.GetText("X1Level", "Fuse", "Sub1"));
      Assert.Null(texts.GetText("Title", "FW"));
      Assert.Null(texts.GetText("Title"));
    }

    [Fact]
    public void ScreenMathConvertsCmAndAnglesByCalibration()
    {
      ScreenMath.SetResSize(1920, 1080, 48, 27);
      ScreenMath.PacDistance = 50;
      Assert.Equal(40, ScreenMath.CmsToPixelsX(1), 6);
      Assert.Equal(80, ScreenMath.CmsToPixelsY(2), 6);
      Assert.Equal(45, ScreenMath.ScreenPixelsToPacAngles(2000, 0, 0).Item1, 6);
      ScreenMath.SetScaleOnly(2, 1);
      Assert.Equal(2 * 96 / 2.54, ScreenMath.CmsToPixelsX(1), 6);
    }
  }
}
