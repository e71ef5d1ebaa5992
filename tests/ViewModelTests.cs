using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Ixribex.Wlsc.Models;
using Ixribex.Wlsc.Properties;
using Ixribex.Wlsc.ViewModels;
using Ixribex.Wlsc.ViewModels.Contents;
using Microsoft.Win32;
using Xunit;

namespace Ixribex.Wlsc.Tests
{
    public class ViewModelTests : ProgramTest
    {
        [Fact]
        public void TurningTheCustomScreenOffShowsTheWallpaperAndOnBringsThePictureBack()
        {
            var wallpaper = Picture("wallpaper.jpg");
            SetRegistryValue(Registry.CurrentUser, WallpaperKey, "Wallpaper", wallpaper);
            var applied = Picture("applied.jpg");
            Settings.Current.CurrentCustomScreenOriginalLocation = applied;
            new CustomScreen { IsCustomScreenEnabled = true };
            var viewModel = new CustomScreenViewModel();
            Assert.Equal(applied, viewModel.CurrentImageFile.Location);
            var changed = new List<string>();
            viewModel.History.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            viewModel.IsCustomScreenEnabled = false;
            Assert.False(Singleton<CustomScreen>.Instance.IsCustomScreenEnabled);
            Assert.Equal(wallpaper, viewModel.CurrentImageFile.Location);
            Assert.Contains("HasReserved", changed);
            Assert.False(((ICommand)viewModel.OpenCommand).CanExecute(null));

            viewModel.IsCustomScreenEnabled = true;
            Assert.Equal(applied, viewModel.CurrentImageFile.Location);
            Assert.False(viewModel.History.HasReserved);
            Assert.True(((ICommand)viewModel.OpenCommand).CanExecute(null));

            viewModel.Dispose();
            Assert.False(Singleton<CustomScreen>.Instance.IsCustomScreenEnabled);
        }

        [Fact]
        public void HistoryKeepsTheNewestFirstUpToItsLimit()
        {
            Settings.Current.MaxScreenHistory = 2;
            var history = new CustomScreenHistoryViewModel();
            var entries = Enumerable.Range(1, 3).Select(x => new CustomScreenHistoryInfo { ImageFile = new ImageFile(Picture(x + ".jpg")), Timestamp = new DateTime(2026, 1, x) }).ToList();

            history.AddCommand.Execute(entries[1]);
            history.AddCommand.Execute(entries[2]);
            history.AddCommand.Execute(entries[0]);
            Assert.Equal(new[] { entries[2], entries[1] }, Settings.Current.CustomScreenHistory);

            history.RemoveCommand.Execute(entries[2]);
            Assert.Equal(new[] { entries[1] }, history.Items);
        }

        [Fact]
        public void ChosenLanguageChangesTheTextsAndIsSaved()
        {
            new CustomScreen();
            var content = new MainContentViewModel();
            var tab = content.Tabs.Single();
            var changed = new List<string>();
            tab.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            content.Culture = content.SupportedCultures.Single(x => x.Name == "ja-JP");
            Assert.Equal("ja-JP", Settings.Current.Culture);
            Assert.Equal("ログオン画面", tab.Caption);
            Assert.Equal(new[] { "Caption" }, changed);

            content.Culture = content.SupportedCultures.Single(x => x.Name == "en-US");
            Assert.Equal("Logon screen", tab.Caption);
            Assert.Equal("Image files", Singleton<ResourceService>.Instance.GetString(ResourceStrings.Generic_ImageFiles));
        }

        [Fact]
        public void ResourcesStartInTheSavedCultureAndRefuseAnUnsupportedOne()
        {
            Settings.Current.Culture = "ja-JP";
            var service = new ResourceService();
            service.Initialize(new string[0]);
            Assert.Equal("画像ファイル", service.GetString(ResourceStrings.Generic_ImageFiles));

            service.ChangeCulture("fr-FR");
            Assert.Null(Resources.Culture);
            Assert.Null(Settings.Current.Culture);
        }
    }
}
