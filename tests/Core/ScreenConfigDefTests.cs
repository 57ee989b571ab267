using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Velroren.AvocetVM.Config.VmConfig;
using Velroren.AvocetVM.Utilities;
using Xunit;

namespace AvocetMobile.Tests.Core
{
    /// <summary>
    /// Screens without their own layout get a generated screen config: an embedded container with
    /// one table layout whose controls the layout factory later reads back from the XML.
    /// </summary>
    public class ScreenConfigDefTests
    {
        [Fact]
        public void AGeneratedTableLayoutIsWrittenAsTableLayoutControls()
        {
            var layoutMap = new TableLayoutMapDef { Id = "default" };
            layoutMap.TableLayoutControls.Add(new TableLayoutControlDef { Id = "START_DATETIME" });
            layoutMap.TableLayoutControls.Add(new TableLayoutControlDef { Id = "OIL_VOL", ReadOnly = true });
            var container = new EmbeddedContainerDef();
            container.AddLayoutMap(layoutMap);

            var xao = new XmlAttributeOverrides();
            EmbeddedContainerDef.AppendXmlAttributeOverrides(xao, new VmConfigParser().CurrentFormatVersion, true);
            XElement xml = XUtils.SerializeToElement(container, xao);

            var map = Assert.Single(xml.Elements("TableLayoutMap"));
            Assert.Equal("default", (string)map.Attribute("Id"));
            Assert.Equal(new[] { "START_DATETIME", "OIL_VOL" }, map.Elements("TableLayoutControl").Select(c => (string)c.Attribute("Id")));
            Assert.True(bool.Parse((string)map.Elements("TableLayoutControl").Last().Attribute("IsReadOnly")));
        }

        [Fact]
        public void ANavigatorOverrideContainerCloneKeepsItsLayer()
        {
            var container = new DefaultNavigatorOverrideContainerDef { ConfigId = "NAV", LayerTag = "SITE" };

            Assert.Equal("SITE", container.XmlClone(true).LayerTag);
        }
    }
}
