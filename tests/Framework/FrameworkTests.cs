/*
 * Tests the framework's main configuration and its user rules. A ConfigMain is parsed from inline
 * XML, its fields are checked, and then IsInEnabledItem is checked against the shared static user
 * for each user type, extra group and activation state. The other tests check text lookup by
 * section, how a hidden block limits a group's enabling, and the fallbacks for area and location
 * texts. Each test changes InfoUserStatic.Info in place, which is why they share the licence
 * collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using FrameworkClasses.Common;
using FrameworkClasses.ModuleBase;
using XUtils.Collections;
using XUtils.Enums;
using XUtils.Infos;
using XUtils.Security;
using Xunit;
using static XUtils.Security.UserIdentAndPsw;

namespace Tests.Framework
{
    /// <summary>
    /// xUnit runs the classes of one collection one after another, so no other test changes the
    /// static user while these run.
    /// </summary>
    [Collection("Licence")]     // shares InfoUserStatic and AppActivationUtils with the licence tests
    public class FrameworkTests
    {
        /// <summary>
        /// Flag enums are written as space-separated names. T1 asks for RegUser and Group1 or
        /// Group2, and T2 asks for nothing; the ActivationReq flag is what the activation part of
        /// the second test relies on.
        /// </summary>
        const string ConfigXml = @"<ConfigMain>
  <SettingsServer>ServerCommunEnable TaskData</SettingsServer>
  <FrameworkTexts>CommonText:Framework</FrameworkTexts>
  <OthersTexts><OtherText Key=""GL"" Value=""CommonText:Glasses"" /></OthersTexts>
  <ExItems><ExItem PosSct=""First"" PosGrp=""Last"" Section=""SctInfo"" Group=""GrpAbout"" Text=""ProgText:About.xaml"" /></ExItems>
  <EnItems>
    <EnItem LocalIdent=""T1"" UserType=""RegUser"" ExtraGroup=""Group1 Group2"" ExpermGroup=""None"" />
    <EnItem LocalIdent=""T2"" UserType=""None"" ExtraGroup=""None"" ExpermGroup=""None"" />
  </EnItems>
  <App><Base><AppNameShort>Vis</AppNameShort><AppIdent>A</AppIdent></Base><AppActivation><Flags>ActivationReq</Flags></AppActivation></App>
</ConfigMain>";

        /// <summary>
        /// Each call parses a fresh ConfigMain, so no test sees another test's changes.
        /// </summary>
        static ConfigMain ReadConfig() => (ConfigMain)new XmlSerializer(typeof(ConfigMain)).Deserialize(new StringReader(ConfigXml));

        [Fact]
        public void MainConfigIsReadFromXml()
        {
            ConfigMain config = ReadConfig();
            // "ServerCommunEnable TaskData" is read as the two flags combined with OR.
            Assert.Equal(FrameworkConstants.EnumCommunWithServer.ServerCommunEnable | FrameworkConstants.EnumCommunWithServer.TaskData, config.settingsServer);
            Assert.Equal("CommonText:Framework", config.frameworkTextsFile);
            Assert.Equal("GL", config.othersTexts[0].key);
            Assert.Equal("CommonText:Glasses", config.othersTexts[0].value);
            Assert.Equal(ConfigMainExItem.EnumPos.First, config.exItems[0].posSection);
            Assert.Equal("ProgText:About.xaml", config.exItems[0].text);
            Assert.Equal(EnumUserType.RegUser, config.enItems[0].UserType);
            Assert.Equal(EnumAddGroups.Group1 | EnumAddGroups.Group2, config.enItems[0].ExtraGroup);
            Assert.Equal("Vis", config.App.Base.AppNameShort);
            Assert.Equal(AppActConstants.EnumAppActFlags.ActivationReq, config.App.AppActivation.Flags);
        }

        [Fact]
        public void UserTypeAndGroupsDecideWhetherAnItemIsEnabled()
        {
            ConfigMain config = ReadConfig();
            // This is the shared static user object, so every assignment below changes what
            // IsInEnabledItem sees.
            InfoUser user = InfoUserStatic.Info;
            user.UserType = EnumUserType.RegUser;
            user.ExtraGroups = EnumAddGroups.Group2;
            Assert.True(ModuleMainBase.IsInEnabledItem(config, "T1"));
            // An empty ident is accepted even though no item lists it.
            Assert.True(ModuleMainBase.IsInEnabledItem(config, ""));
            Assert.False(ModuleMainBase.IsInEnabledItem(config, "T9"));     // ident not listed
            // Group3 has no bit in common with Group1 | Group2, so T1 is refused.
            user.ExtraGroups = EnumAddGroups.Group3;
            Assert.False(ModuleMainBase.IsInEnabledItem(config, "T1"));     // no shared group
            user.ExtraGroups = EnumAddGroups.Group1;
            user.UserType = EnumUserType.GstUser;
            Assert.False(ModuleMainBase.IsInEnabledItem(config, "T1"));     // user type too low

            // An install without activation file: the check fails and leaves the reset user.
            user.UserType = EnumUserType.RegAdmin;
            // A new folder that does not exist, so Check finds no activation file.
            AppActivationUtils.SetupDirectory = Path.Combine(Path.GetTempPath(), "NoActivation" + Guid.NewGuid().ToString("N"));
            AppActivationUtils.Check();
            Assert.NotEqual(AppActivationUtils.EnumActivationState.DoneActive, AppActivationUtils.ActivationState);
            // With activation required and not active, T1 is refused even for RegAdmin, while T2,
            // which asks for no user type, stays enabled.
            Assert.False(ModuleMainBase.IsInEnabledItem(config, "T1"));
            Assert.True(ModuleMainBase.IsInEnabledItem(config, "T2"));
        }

        // Validity's user-type row asks for its text without an ident; the FW text holds it
        [Fact]
        public void UserTypeTextIsFoundWithoutIdent()
        {
            LanguagesTexts texts = new LanguagesTexts();
            texts.Add("FW", "FWUserTypeRegUser=Uživatel-Reg");
            // EnumToString passes the enum to the delegate, which builds the key "FWUserType" +
            // "RegUser" and looks it up without a section.
            Assert.Equal("Uživatel-Reg", Enum01.EnumToString(EnumUserType.RegUser, textkey => texts.GetText("FWUserType" + textkey.ToString())));
            // The same key asked for under the "AP" section gives null, because the text was added
            // only under "FW".
            Assert.Null(texts.GetText("FWUserTypeRegUser", "AP"));
        }

        // A hidden block ends at its End: an item enabled after it still shows the group
        [Fact]
        public void ItemAfterHiddenBlockEnablesItsGroup()
        {
            // GstUser is below the RegSpecial that the block asks for, so the block's items are
            // hidden.
            InfoUserStatic.Info.UserType = EnumUserType.GstUser;
            ModuleGroup group = new ModuleGroup();
            group.items.Add(new ModuleItemBlock() { block = ModuleItemBlock.EnumBlock.BeginVer, requestUserType = EnumUserType.RegSpecial });
            group.items.Add(new ModuleItem());
            group.items.Add(new ModuleItemBlock() { block = ModuleItemBlock.EnumBlock.End });
            group.items.Add(new ModuleItem());
            // SetTaskEnabled sets the enabled state of each item and then of the group; the last
            // item is outside the block and is enabled.
            UserAndPerms.SetTaskEnabled(new List<ModuleGroup> { group });
            Assert.Equal(FrameworkConstsBase.EnumTaskEnabled.Hide, group.items[0].enabled);
            Assert.Equal(FrameworkConstsBase.EnumTaskEnabled.Yes, group.enabled);
        }

        // An unknown key falls back to the first entry, or to "---" where there is none
        [Fact]
        public void AreaAndLocationTextsFallBack()
        {
            // With the dictionary still null, GetTextArea returns "---" rather than throwing.
            TargetAreasAndLocations areas = new TargetAreasAndLocations();
            Assert.Equal("---", areas.GetTextArea("CZ"));
            areas.targetAreasAndLocations = new Dictionary<string, TargetAreaAndLocations>();
            Assert.Equal("---", areas.GetTextArea("CZ"));
            areas.targetAreasAndLocations.Add("CZ", new TargetAreaAndLocations() { area = "Czechia", locations = new Dictionary<string, string> { { "PR", "Prague" } } });
            // "SK" is not a key, so the first entry, CZ, supplies the area text.
            Assert.Equal("Czechia", areas.GetTextArea("SK"));
            // The area is known but "BR" is not a location, so the area's first location, Prague,
            // is returned.
            Assert.Equal("Prague", areas.GetTextLocation("CZ", "BR"));
            // For an unknown area the location text is "---", even though the area text falls back
            // to the first entry.
            Assert.Equal("---", areas.GetTextLocation("SK", "BR"));
        }
    }
}
