using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Host;
using Xunit;

namespace Tests
{
    /// <summary>The menu's cross-promotion banner, fetched from the banner server's stand-in (stubs/banners).</summary>
    public class BannerTests
    {
        [Fact]
        public async Task TheServedBannerShowsAndOpensItsUrl()
        {
            var stubs = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(stubs, "stubs", "banners"))) stubs = Path.GetDirectoryName(stubs.TrimEnd('/'));
            var server = Process.Start(new ProcessStartInfo("python3", $"-m http.server --bind 127.0.0.1 {Scenes.BannerPort}")
                { WorkingDirectory = Path.Combine(stubs, "stubs"), RedirectStandardError = true, RedirectStandardOutput = true });
            try
            {
                using var client = new HttpClient();
                for (int i = 0; i < 50; i++)
                {
                    try { await client.GetStringAsync($"http://127.0.0.1:{Scenes.BannerPort}/banners/override_Default.txt"); break; }
                    catch (HttpRequestException) { await Task.Delay(100); }
                }
                var play = new Play(0);
                var banner = play.Run("wait 1", "show Banner");
                Assert.Contains("Image banner.png 64x32", banner);
                Assert.Contains("Canvas enabled", banner);
                Assert.Contains("OpenURL market://details?id=com.rentatro.islandraft", play.Run("tap Banner"));
                Assert.Contains("Canvas (disabled)", play.Run("show Banner"));
            }
            finally { server.Kill(); }
        }

        [Fact]
        public void WithNoServerTheMenuWorksOnWithoutABanner()
        {
            var output = new Play(0).Run("wait 1", "show Banner", "tap Banner", "tap MoreApps");
            Assert.Contains("Canvas (disabled)", output);
            Assert.Contains("Banner: nothing to touch", output);
            Assert.Contains("OpenURL market://search?q=pub:Rentatro", output);
            Assert.DoesNotContain("Exception", output);
        }
    }
}
