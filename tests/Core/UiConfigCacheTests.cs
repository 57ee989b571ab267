/*
 * Tests UiConfigCache against an inline UI config that has two TST_METER screens and one TST_TANK
 * screen. The two meter screens differ in change interval and transaction type. The constructor
 * caches the document under the core test app id before each test. Tests then read screens by item
 * type, filter by interval or transaction type, read Args values, and check the parsed table
 * layout and control map of METER_READ.
 */
using System.Linq;
using System.Xml.Linq;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.Config.VmConfig;
using Velroren.AvocetVM.Data;
using Xunit;

namespace AvocetMobile.Tests.Core
{
    /// <summary>
    /// The UI config as the client caches it after download. The equipment list lists,
    /// per stop item, the screens configured for its item type.
    /// </summary>
    public class UiConfigCacheTests
    {
        /// <summary>
        /// Only METER_READ carries a screenType and a screenConfig. METER_TEST differs from it by
        /// the FIXED interval and by TST_TEST, and TANK_GAUGE belongs to another item type.
        /// </summary>
        private const string UiConfig =
            "<UiConfig LayerName='Test' FormatVersion='2.1.0.0'><screens>" +
            "<screen id='METER_READ' itemType='TST_METER' changeInterval='EVENT' transactionType='TST_READ'>" +
            "<screenType>AvocetMobile.Screens.MeterReadScreen</screenType>" +
            "<controllerType>Ns.MeterReadScreenController, Velroren</controllerType>" +
            "<screenConfig>" +
            "<Args Key='BLMethod'><Value><BLMethod Name='SaveRead' /></Value></Args>" +
            "<Args Key='TitleColumn'><Value>OIL_VOL</Value></Args>" +
            "<LayoutMaps><TableLayoutMap Id='default'><TableLayoutControl Id='START_DATETIME' Column='0' />" +
            "<TableLayoutControl Id='OIL_VOL' Column='1' IsReadOnly='true' /></TableLayoutMap></LayoutMaps>" +
            "<ControlMapOverrides><ControlMap Id='OIL_VOL' AllowUnitSelection='false' /></ControlMapOverrides>" +
            "</screenConfig></screen>" +
            "<screen id='METER_TEST' itemType='TST_METER' changeInterval='FIXED' transactionType='TST_TEST'>" +
            "<controllerType>Ns.MeterTestScreenController, Velroren</controllerType></screen>" +
            "<screen id='TANK_GAUGE' itemType='TST_TANK' changeInterval='EVENT' transactionType='TST_GAUGE'>" +
            "<controllerType>Ns.TankGaugeScreenController, Velroren</controllerType></screen>" +
            "</screens></UiConfig>";

        public UiConfigCacheTests()
        {
            DataConfig.AppId = CoreTestTypes.AppId;
            // The app id is set first because the cache is held per DataConfig.AppId.
            UiConfigCache.CacheCombinedUiConfigDoc(XElement.Parse(UiConfig));
        }

        [Fact]
        public void TheScreensOfAnItemTypeComeFromTheCachedUiConfig()
        {
            // TANK_GAUGE has a different item type and must not appear.
            var screens = UiConfigCache.GetScreenDefsForItemType("TST_METER");

            // The ids come back in document order.
            Assert.Equal(new[] { "METER_READ", "METER_TEST" }, screens.Select(s => s.Id));
            var read = screens.First();
            Assert.Equal("TST_READ", read.TransactionType);
            Assert.Equal("EVENT", read.ChangeInterval);
            Assert.Equal("Ns.MeterReadScreenController, Velroren", read.ControllerTypeName);
            Assert.Equal("AvocetMobile.Screens.MeterReadScreen", read.ScreenTypeName);
        }

        [Fact]
        public void ATransactionTypeFilterWinsOverTheChangeInterval()
        {
            // METER_TEST has the FIXED interval, yet it is the single match when EVENT is asked
            // for with TST_TEST. The transaction type decides which screen matches.
            var screen = Assert.Single(UiConfigCache.GetFilteredScreenDefs("TST_METER", "EVENT", "TST_TEST"));
            Assert.Equal("METER_TEST", screen.Id);

            // Without a transaction type, only the EVENT screen counts, so TST_TEST from the FIXED
            // screen is left out.
            Assert.Equal(new[] { "TST_READ" }, UiConfigCache.GetSupportedItemTransactionTypes("TST_METER", "EVENT"));
        }

        [Fact]
        public void ArgsValueGivesTheXmlOfAnElementAndTheTextOfText()
        {
            // An element value comes back as its XML text, with attributes in double quotes as
            // XElement writes them. A text value comes back as plain text. A key that is not
            // present gives null.
            Assert.Equal("<BLMethod Name=\"SaveRead\" />", UiConfigCache.GetArgsValue("METER_READ", "BLMethod"));
            Assert.Equal("OIL_VOL", UiConfigCache.GetArgsValue("METER_READ", "TitleColumn"));
            Assert.Null(UiConfigCache.GetArgsValue("METER_READ", "DuplicatePrevious"));
        }

        [Fact]
        public void ATableLayoutOfAScreenConfigIsReadWithItsControls()
        {
            var screen = UiConfigCache.GetScreenDefs().Single(s => s.Id == "METER_READ");

            // METER_READ has one layout container holding one map, and that map must be a
            // TableLayoutMapDef.
            var layoutMap = Assert.IsType<TableLayoutMapDef>(Assert.Single(Assert.Single(screen.ScreenConfig.LayoutMapContainers).LayoutMaps));
            Assert.Equal("default", layoutMap.Id);
            Assert.Equal(new[] { "START_DATETIME", "OIL_VOL" }, layoutMap.TableLayoutControls.Select(c => c.Id));
            // The IsReadOnly attribute is read into ReadOnly. It is set on OIL_VOL only.
            Assert.True(layoutMap.TableLayoutControls[1].ReadOnly);
        }

        [Fact]
        public void AControlMapOfAScreenConfigKeepsItsUnitSelectionSetting()
        {
            var screen = UiConfigCache.GetScreenDefs().Single(s => s.Id == "METER_READ");

            var controlMap = Assert.Single(Assert.Single(screen.ScreenConfig.ControlMapOverrideContainers).ControlMaps);
            Assert.Equal("OIL_VOL", controlMap.Id);
            // AllowUnitSelection='false' from the override is kept, not replaced by a default.
            Assert.False(controlMap.AllowUnitSelection);
        }
    }
}
