using System;
using System.IO;
using Ixribex.Wlsc.Models;
using Xunit;

namespace Ixribex.Wlsc.Tests
{
    public class SettingsTests : ProgramTest
    {
        [Fact]
        public void SavedSettingsLoadAgainWithTheirHistory()
        {
            var picture = Picture("a.jpg");
            var settings = Settings.Current;
            settings.MaxScreenHistory = 5;
            settings.FolderBrowseLocation = Folder;
            settings.Culture = "ja-JP";
            settings.CurrentCustomScreenOriginalLocation = picture;
            settings.CustomScreenHistory.Add(new CustomScreenHistoryInfo { ImageFile = new ImageFile(picture), Timestamp = new DateTime(2026, 1, 2) });
            settings.Save();

            var loaded = Settings.Load();

            Assert.Equal(5, loaded.MaxScreenHistory);
            Assert.Equal(Folder, loaded.FolderBrowseLocation);
            Assert.Equal("ja-JP", loaded.Culture);
            Assert.Equal(picture, loaded.CurrentCustomScreenOriginalLocation);
            var entry = Assert.Single(loaded.CustomScreenHistory);
            Assert.Equal(picture, entry.ImageFile.Location);
            Assert.Equal(new DateTime(2026, 1, 2), entry.Timestamp);
        }

        [Fact]
        public void LoadMendsWhatNoLongerHolds()
        {
            var kept = Picture("kept.jpg");
            var gone = Picture("gone.jpg");
            var settings = Settings.Current;
            settings.MaxScreenHistory = 21;
            settings.FolderBrowseLocation = Path.Combine(Folder, "missing", "deeper");
            settings.CurrentCustomScreenOriginalLocation = gone;
            settings.CustomScreenHistory.Add(new CustomScreenHistoryInfo { ImageFile = new ImageFile(gone), Timestamp = DateTime.Now });
            settings.CustomScreenHistory.Add(new CustomScreenHistoryInfo { ImageFile = new ImageFile(kept), Timestamp = DateTime.Now });
            settings.Save();
            File.Delete(gone);

            var loaded = Settings.Load();

            Assert.Equal(10, loaded.MaxScreenHistory);
            Assert.Equal(Folder, loaded.FolderBrowseLocation);
            Assert.Equal(string.Empty, loaded.CurrentCustomScreenOriginalLocation);
            Assert.Equal(kept, Assert.Single(loaded.CustomScreenHistory).ImageFile.Location);
        }
    }
}
