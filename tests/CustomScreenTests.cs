using System;
using Ixribex.Wlsc.Models;
using Microsoft.Win32;
using Xunit;

namespace Ixribex.Wlsc.Tests
{
    public class CustomScreenTests : ProgramTest
    {
        [Fact]
        public void OemBackgroundIsReadAtStartAndWrittenAtExit()
        {
            SetRegistryValue(Registry.LocalMachine, OemBackgroundKey, "OEMBackground", 1);
            IBootstrap screen = new CustomScreen();
            screen.Initialize(new string[0]);
            Assert.True(Singleton<CustomScreen>.Instance.IsCustomScreenEnabled);

            Singleton<CustomScreen>.Instance.IsCustomScreenEnabled = false;
            screen.Dispose();
            Assert.Equal(0, Registry.LocalMachine.OpenSubKey(OemBackgroundKey).GetValue("OEMBackground"));

            Registry.LocalMachine.OpenSubKey(OemBackgroundKey, true).DeleteValue("OEMBackground");
            screen = new CustomScreen();
            screen.Initialize(new string[0]);
            Assert.False(Singleton<CustomScreen>.Instance.IsCustomScreenEnabled);
            Assert.Equal(0, Registry.LocalMachine.OpenSubKey(OemBackgroundKey).GetValue("OEMBackground"));
        }

        [Fact]
        public void CurrentScreenIsTheAppliedOriginalElseTheWallpaper()
        {
            var wallpaper = Picture("wallpaper.jpg");
            SetRegistryValue(Registry.CurrentUser, WallpaperKey, "Wallpaper", wallpaper);
            Assert.False(CustomScreen.ExistsCustomScreenFile());
            Assert.Equal(wallpaper, CustomScreen.GetCurrentCustomScreen().Location);

            var original = Picture("original.jpg");
            Settings.Current.CurrentCustomScreenOriginalLocation = original;
            Assert.Equal(original, CustomScreen.GetCurrentCustomScreen().Location);
        }
    }
}
