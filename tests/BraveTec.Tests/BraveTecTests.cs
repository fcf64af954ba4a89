/*
 * Checks that BraveTec adds its one plug-in type name after existing entries, and that its
 * embedded resources give the expected screen texts.
 */
using System.Collections.Generic;
using System.Resources;
using Xunit;

namespace BraveTec.Tests
{
    public class BraveTecTests
    {
        [Fact]
        public void GetPlugInTypeAppendsTheVimeoPlugIn()
        {
            // The list is not empty beforehand, which shows the name is appended, not replacing.
            var list = new List<string> { "Other.PlugIn" };

            new BraveTec().GetPlugInType(ref list);

            Assert.Equal(new[] { "Other.PlugIn", "SyvaTra.GarsavelVimeo" }, list);
        }

        [Fact]
        public void ResourcesHoldTheScreenTexts()
        {
            var resources = new ResourceManager("BraveTec.Properties.Resources", typeof(BraveTec).Assembly);

            Assert.Equal("Vimeo", resources.GetString("RES__strVimeo"));
            Assert.Equal("Upload", resources.GetString("RES_strUpload"));
            Assert.Equal("Only me", resources.GetString("RES_strPrivacy_Onlyme_param"));
        }
    }
}
