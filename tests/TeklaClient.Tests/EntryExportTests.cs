/*
 * Tests Exporter_DB.Export, which fills entryParameter.aEntryItem from the selected sample
 * objects. Also tests the GetProperties methods of the rebar attribute classes.
 */
using System.Linq;
using Tekla.Structures.Model;
using TeklaClient.Attribute;
using Xunit;

namespace TeklaClient.Tests
{
    public class EntryExportTests
    {
        [Fact]
        public void Export_AddsPartsFirstThenBoltsAndBarsWithTheSetsSharedGuid()
        {
            var entryParameter = Sample.NewParameter();

            new Exporter_DB().Export(Sample.Selected(), entryParameter);

            var entries = entryParameter.aEntryItem;
            // The types are 1 for the three parts, 31 for bolt group 200, and 11 for rebar group
            // 300 and for both bars of set 400. The bolt keeps its GUID in code, the bars in
            // guid_name, and both bars of the set carry bar 401's GUID.
            Assert.Equal(new short[] { 1, 1, 1, 31, 11, 11, 11 }, entries.Select(e => e.type).ToArray());
            Assert.Equal(Sample.Object(200).Identifier.GUID.ToString(), entries[3].code);
            Assert.Equal("B1", entries[3].attribute["PartPos"]);
            Assert.Equal(Sample.Object(300).Identifier.GUID.ToString(), entries[4].guid_name);
            string firstBar = Sample.Object(401).Identifier.GUID.ToString();
            Assert.Equal(firstBar, entries[5].guid_name);
            Assert.Equal(firstBar, entries[6].guid_name);
            // Top-level bolts and bars are not counted, parts are.
            Assert.Equal(3, entryParameter.exportState.exportNum);
            Assert.Equal(7, entryParameter.tractionPart.IdList.Count);
        }

        [Fact]
        public void GetProperties_KeepsCountsOfTheListFields()
        {
            var group = new RebarGroupAttr();
            group.GetProperties((RebarGroup)Sample.Object(300));
            // List fields are stored as their item count in text, so two radius values give "2".
            // Grade is a plain value.
            Assert.Equal("2", group.RadiusValues);
            Assert.Equal("1", group.OnPlaneOffsets);
            Assert.Equal("HRB400", group.Grade);

            var set = new RebarSetAttr();
            set.GetProperties((RebarSet)Sample.Object(400));
            Assert.Equal("1", set.RadiusValues);
            Assert.Equal("1", set.StartNo);
        }
    }
}
