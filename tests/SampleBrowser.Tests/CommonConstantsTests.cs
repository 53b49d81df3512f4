/*
 * Checks the featured-search tables in CommonConstants, which map display texts from the resource
 * strings to search format strings. The version 11 dictionary has exactly one entry fewer than the
 * full one, the lightSwitchFormateString entry. Each dictionary's key order matches its text list.
 */
using System.Linq;
using SampleBrowser.Common;
using Xunit;

namespace SampleBrowser.Tests
{
    public class CommonConstantsTests
    {
        [Fact]
        public void FeaturedSearchesAreNamedFromTheStringsAndVersion11DropsLightSwitch()
        {
            var all = CommonConstants.GetAllFeaturedSamplesDictionary();
            var dev11 = CommonConstants.GetAllFeaturedSamplesDictionaryForDev11();

            // The language change relabels the Internet Explorer entry from Condition_Feature14.
            string ie = CommonConstants.CurrentResourceManager.GetString("Condition_Feature14", CommonConstants.CurrentCultrue);
            Assert.Contains("Internet Explorer", ie);
            Assert.Equal(CommonConstants.ieSamplesFormateString, all[ie]);
            Assert.Contains(CommonConstants.lightSwitchFormateString, all.Values);
            Assert.DoesNotContain(CommonConstants.lightSwitchFormateString, dev11.Values);
            Assert.Equal(all.Count - 1, dev11.Count);
            // The relabelling pairs these texts with the items by position.
            Assert.Equal(dev11.Keys.ToList(), CommonConstants.GetAllFeaturedSamplesStringForDev11());
            Assert.Equal(all.Keys.ToList(), CommonConstants.GetAllFeaturedSamplesString());
        }
    }
}
