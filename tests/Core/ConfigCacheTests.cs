/*
 * Loads a config document with two application nodes into the static ConfigCache and reads
 * settings back by application id. The first node belongs to the test app; the second, OTHER_APP,
 * has imperial units and a 05:00 production day start. Every test begins by calling Load, so no
 * test depends on values an earlier test left in the cache. One test also loads a separate
 * vmConfig document and walks the links from a screen config back to the screen, tree node and
 * toolbar item that open it.
 */
using System;
using System.Xml.Linq;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Config;
using Xunit;

namespace AvocetMobile.Tests.Core
{
    /// <summary>
    /// The config document as the client applies it after download: ConfigCache.SetConfig.
    /// </summary>
    public class ConfigCacheTests
    {
        private const string App = CoreTestTypes.AppId;

        /// <summary>
        /// The OTHER_APP node is always included, so tests can check that one application's
        /// settings do not leak into another's.
        /// </summary>
        private static void Load(string appSettings)
        {
            ConfigCache.SetConfig(XElement.Parse(
                "<config><application id='" + App + "'>" + appSettings + "</application>" +
                "<application id='OTHER_APP'><unitSystem>Imperial</unitSystem><prodDayStart>05:00</prodDayStart></application></config>"));
        }

        [Fact]
        public void SettingsAreReadFromTheNodeOfTheGivenApplication()
        {
            // The lowercase "metric" still reads as UnitSystem.Metric.
            Load("<unitSystem>metric</unitSystem><prodDayStart>06:00</prodDayStart>");

            Assert.Equal(UnitSystem.Metric, ConfigCache.GetUnitSystem(App));
            Assert.Equal(TimeSpan.FromHours(6), ConfigCache.GetProdDayStart(App));
            Assert.Equal(UnitSystem.Imperial, ConfigCache.GetUnitSystem("OTHER_APP"));
        }

        [Fact]
        public void ANewConfigReplacesTheValuesReadFromThePreviousOne()
        {
            Load("<prodDayStart>06:00</prodDayStart>");
            Assert.Equal(TimeSpan.FromHours(6), ConfigCache.GetProdDayStart(App));

            // The second load must replace the 06:00 value rather than be ignored.
            Load("<prodDayStart>07:30</prodDayStart>");
            Assert.Equal(new TimeSpan(7, 30, 0), ConfigCache.GetProdDayStart(App));
        }

        [Fact]
        public void AMissingOrUnreadableProductionDayStartIsMidnight()
        {
            Load("<unitSystem>Metric</unitSystem>");
            Assert.Equal(TimeSpan.Zero, ConfigCache.GetProdDayStart(App));

            // "soon" is not a time, yet reading it yields zero instead of throwing.
            Load("<prodDayStart>soon</prodDayStart>");
            Assert.Equal(TimeSpan.Zero, ConfigCache.GetProdDayStart(App));
        }

        [Fact]
        public void AMobileFeatureIsOffOnlyWhenListedAsFalse()
        {
            // Only enableReports is listed. enableSourceTypeColorDisplay is missing from the
            // config and still reads as enabled.
            Load("<mobileFeatures><enableReports>false</enableReports></mobileFeatures>");

            Assert.False(ConfigCache.IsMobileFeatureEnable(App, "enableReports"));
            Assert.True(ConfigCache.IsMobileFeatureEnable(App, "enableSourceTypeColorDisplay"));
        }

        [Fact]
        public void TheCleanedConfigOfOneApplicationHasNoConnectionSettings()
        {
            Load("<unitSystem>metric</unitSystem><connectString>Data Source=db1</connectString><database>AVOCET</database>");

            // Assert.Single shows the cleaned config holds only the requested application, leaving
            // out OTHER_APP. unitSystem keeps its original lowercase text.
            var app = Assert.Single(ConfigCache.GetCleanXmlConfig(App).Elements("application"));
            Assert.Null(app.Element("connectString"));
            Assert.Null(app.Element("database"));
            Assert.Equal("metric", app.Element("unitSystem").Value);
        }

        [Fact]
        public void AScreenConfigOpenedFromAScreenLinkToolbarListsTheToolbarItemThatOpensIt()
        {
            Load("<unitSystem>metric</unitSystem>");
            // The link chain runs as follows. Tree node wells names screen config WELL_SC, which
            // opens WellScreen. WellScreen's screenLinkToolbar type WELL_LINKS matches the
            // menuConfig toolbar, whose menu item openTests has a SCREEN_LINK action to TEST_SC.
            ConfigCache.SetVmConfigForScreenConfigLookups(XElement.Parse(
                "<vmConfig><treeRoot><node id='wells'><config><screenConfigs><screenConfig>WELL_SC</screenConfig></screenConfigs></config></node></treeRoot>" +
                "<screens><screen id='WellScreen'><screenConfig><screenLinkToolbar>WELL_LINKS</screenLinkToolbar></screenConfig></screen><screen id='TestScreen'/></screens>" +
                "<screenConfigs><screenConfig id='WELL_SC'><screen>WellScreen</screen></screenConfig><screenConfig id='TEST_SC'><screen>TestScreen</screen></screenConfig></screenConfigs>" +
                "<menuConfig><screenLinkToolbar type='WELL_LINKS'><toolbar id='links'><menuItem id='openTests'><tag><action><type>SCREEN_LINK</type>" +
                "<config><screenConfig>TEST_SC</screenConfig></config></action></tag></menuItem></toolbar></screenLinkToolbar></menuConfig></vmConfig>"));

            var link = Assert.Single(ConfigCache.GetScreenLinksByScreenConfig("TEST_SC"));
            // Looking up TEST_SC walks that chain back to the screen, the screen config and the
            // toolbar item.
            Assert.Equal(("WellScreen", "WELL_SC", "openTests"), (link.ScreenId, link.ScreenConfigId, link.ToolbarItemId));
            Assert.Equal(new[] { "wells" }, ConfigCache.GetTreeNodesByScreenConfig("WELL_SC"));
        }
    }
}
