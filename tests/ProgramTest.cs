using System;
using System.Collections.Generic;
using System.IO;
using Ixribex.Wlsc.Models;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixribex.Wlsc.Tests
{
    // Sets up Settings.Current and the ResourceService as App does, in a folder of its own, and undoes what a test changed.
    public abstract class ProgramTest : IDisposable
    {
        internal const string WallpaperKey = @"Control Panel\Desktop";
        internal const string OemBackgroundKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Authentication\LogonUI\Background";

        private readonly List<Action> _undo = new List<Action>();
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        protected ProgramTest()
        {
            Directory.CreateDirectory(Folder);
            Settings.Current = Settings.Load();
            new ResourceService().Initialize(new string[0]);
        }

        protected string Picture(string name)
        {
            var location = Path.Combine(Folder, name);
            File.WriteAllBytes(location, new byte[] { 1 });
            return location;
        }

        protected void SetRegistryValue(RegistryKey root, string keyName, string name, object value)
        {
            object old;
            using (var key = root.CreateSubKey(keyName))
            {
                old = key.GetValue(name);
                key.SetValue(name, value);
            }
            _undo.Add(() =>
            {
                using (var key = root.CreateSubKey(keyName))
                {
                    if (old == null)
                    {
                        key.DeleteValue(name, false);
                    }
                    else
                    {
                        key.SetValue(name, old);
                    }
                }
            });
        }

        public void Dispose()
        {
            _undo.ForEach(x => x());
            File.Delete(Path.Combine(Path.GetDirectoryName(typeof(Settings).Assembly.Location), "settings.xml"));
            Directory.Delete(Folder, true);
        }
    }
}
