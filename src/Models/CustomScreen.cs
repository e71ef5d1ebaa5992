/*
 * Manages the logon-screen background. It writes a chosen image as a JPEG under the system
 * folder's oobe\info\backgrounds, lowering quality until the file fits a size cap, and it reads
 * and writes the registry flag that turns the custom background on. The flag is read into
 * IsCustomScreenEnabled when the bootstrap Initialize runs and written back on disposal, so
 * changes made in between reach the registry only then. Static helpers report which image is
 * currently in use: first the source path stored in Settings, then the written file, then the
 * user's desktop wallpaper.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

namespace Ixribex.Wlsc.Models
{
    internal sealed class CustomScreen : Singleton<CustomScreen>, IBootstrap, IDisposable
    {
        private static readonly string CustomScreenFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), @"oobe\info\backgrounds");
        private static readonly string CustomScreenFileName = "backgroundDefault.jpg";
        private static readonly string CustomScreenFileLocation = Path.Combine(CustomScreenFilePath, CustomScreenFileName);
        /// <summary>
        /// 245 × 1024 = 250,880 bytes; Apply lowers the JPEG quality until the encoded image is no
        /// larger than this.
        /// </summary>
        private static readonly long CustomScreenMaxSize = 245 * 1024;
        private static readonly string CustomScreenRegistryKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Authentication\LogonUI\Background";
        private static readonly string CustomScreenRegistryName = "OEMBackground";
        private static readonly string WallpaperRegistryKey = @"Control Panel\Desktop";
        private static readonly string WallpaperRegistryName =  "Wallpaper";

        private bool _isCustomScreenEnabled;
        public bool IsCustomScreenEnabled
        {
            get
            {
                return _isCustomScreenEnabled;
            }
            set
            {
                if (_isCustomScreenEnabled != value)
                {
                    _isCustomScreenEnabled = value;
                    RaisePropertyChanged("IsCustomScreenEnabled");
                }
            }
        }

        /// <summary>
        /// Re-encodes the image at quality 100, 99 and so on down to 1, and writes the first
        /// encoding that fits CustomScreenMaxSize, replacing any existing file. Settings records
        /// the source path only after a successful write. Errors from loading, encoding or writing
        /// propagate to the caller.
        /// </summary>
        public void Apply(ImageFile imageFile)
        {
            // The folder may not exist yet; it is created outside the try, so a failure here also
            // reaches the caller.
            if (!Directory.Exists(CustomScreenFilePath))
            {
                Directory.CreateDirectory(CustomScreenFilePath);
            }

            try
            {
                var bitmapSource = ImageFile.Load(imageFile);

                int quality = 100;
                for (; quality > 0; quality--)
                {
                    var encoder = new JpegBitmapEncoder();
                    var memoryStream = new MemoryStream();

                    encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                    encoder.QualityLevel = quality;
                    encoder.Save(memoryStream);
                    // Example: if quality 100 gives 400 KB and quality 85 gives 240 KB, the
                    // quality-85 encoding is written and the loop stops.
                    if (memoryStream.Length <= CustomScreenMaxSize)
                    {
                        using (var fileStream = new FileStream(CustomScreenFileLocation, FileMode.Create))
                        {
                            memoryStream.Seek(0, SeekOrigin.Begin);
                            memoryStream.CopyTo(fileStream);
                            // Leaving the using block by break still disposes the file stream, and
                            // quality keeps the level that was written.
                            break;
                        }
                    }
                }
                // Quality reaches 0 only if no level from 100 to 1 fit the cap; in that case
                // nothing was written and the stored source path stays unchanged.
                if (quality <= 0)
                {
                    throw new NotSupportedException();
                }

                Settings.Current.CurrentCustomScreenOriginalLocation = imageFile.Location;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static bool ExistsCustomScreenFile()
        {
            return File.Exists(CustomScreenFileLocation);
        }

        /// <summary>
        /// Order of preference: the source path recorded by the last Apply, then the written
        /// background file, then the wallpaper. Returns null when none is available. Constructing
        /// an ImageFile reads the file length, so a path to a missing file throws here.
        /// </summary>
        public static ImageFile GetCurrentCustomScreen()
        {
            ImageFile imageFile = null;

            var originalLocation = Settings.Current.CurrentCustomScreenOriginalLocation;

            if (string.IsNullOrWhiteSpace(originalLocation))
            {
                if (ExistsCustomScreenFile())
                {
                    imageFile = new ImageFile(CustomScreenFileLocation);
                }
                else
                {
                    imageFile = GetCurrentWallpaper();
                }
                
            }
            else
            {
                imageFile = new ImageFile(originalLocation);
            }
            return imageFile;
        }

        /// <summary>
        /// Reads the current user's desktop wallpaper path; returns null when the key or the value
        /// is missing or blank.
        /// </summary>
        public static ImageFile GetCurrentWallpaper()
        {
            ImageFile imageFile = null;

            using (var registryKey = Registry.CurrentUser.OpenSubKey(WallpaperRegistryKey))
            {
                if (registryKey != null)
                {
                    var value = registryKey.GetValue(WallpaperRegistryName, null) as string;
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        imageFile = new ImageFile(value);
                    }
                    registryKey.Close();
                }
            }

            return imageFile;
        }

        /// <summary>
        /// Opens the machine-wide key for writing, and when the value is absent stores it as 0 so
        /// later reads find it. Any nonzero value counts as enabled. A missing key yields false and
        /// is not created.
        /// </summary>
        private static bool QueryCustomScreenEnabled()
        {
            bool isEnabled = false;

            using (var registryKey = Registry.LocalMachine.OpenSubKey(CustomScreenRegistryKey, true))
            {
                if (registryKey != null)
                {
                    var value = registryKey.GetValue(CustomScreenRegistryName, null);
                    if (value == null)
                    {
                        value = 0;
                        registryKey.SetValue(CustomScreenRegistryName, value, RegistryValueKind.DWord);
                        registryKey.Flush();
                    }
                    isEnabled = (int)value == 0 ? false : true;
                }
            }

            return isEnabled;
        }

        /// <summary>
        /// Unlike the query, this creates the key when it does not exist, then stores 1 or 0 as a
        /// DWORD.
        /// </summary>
        private static void CommitCustomScreenEnabled(bool isEnabled)
        {
            var registryKey = Registry.LocalMachine.OpenSubKey(CustomScreenRegistryKey, true);
            if (registryKey == null)
            {
                registryKey = Registry.LocalMachine.CreateSubKey(CustomScreenRegistryKey);
            }
            registryKey.SetValue(CustomScreenRegistryName, isEnabled ? 1 : 0, RegistryValueKind.DWord);
            registryKey.Flush();
        }

        /// <summary>
        /// Called from App startup; the arguments are not used here.
        /// </summary>
        void IBootstrap.Initialize(string[] args)
        {
            IsCustomScreenEnabled = QueryCustomScreenEnabled();
        }

        /// <summary>
        /// Reached through App.OnExit, which disposes the bootstrap list; this is the only caller
        /// of CommitCustomScreenEnabled.
        /// </summary>
        void IDisposable.Dispose()
        {
            CommitCustomScreenEnabled(IsCustomScreenEnabled);
        }

    }
}
