/*
 * Reads each image property of SolvoMex.Audio's resources and fails if any is null. Assert.All
 * checks all eleven and reports every failing one rather than stopping at the first.
 */
using SolvoMex.Audio.Properties;
using Xunit;

namespace SolvoMex.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void EveryImageTheAppletDrawsLoads()
        {
            var images = new[]
            {
                Resources.BWAudio_emptybar, Resources.BWAudio_muted, Resources.BWAudio_notmuted,
                Resources.LCDMedia_Background, Resources.LCDMedia_headericon, Resources.LCDMedia_barempty_PNG,
                Resources.LCDMedia_bar_left, Resources.LCDMedia_bar_right, Resources.LCDMedia_gradient_volume,
                Resources.LCDMedia_mute, Resources.LCDMedia_nomute
            };

            Assert.All(images, Assert.NotNull);
        }
    }
}
