/*
 * Describes an image file by its directory, name and size, with change notifications, and decodes
 * image files into frozen bitmaps. The file-based constructors take the three values from a
 * FileInfo. Location joins directory and name back into a full path, which Update and Load use to
 * reach the file.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using Livet;

namespace Ixribex.Wlsc.Models
{
    [Serializable]
    public sealed class ImageFile : NotificationObject
    {
        private string _path = string.Empty;
        public string Location
        {
            // Path.Combine of directory and name; with an empty directory, as in a
            // default-constructed instance, this is just the name.
            get { return System.IO.Path.Combine(_path, _name); }
        }

        public string Path
        {
            get
            {
                return _path;
            }
            set
            {
                if (_path != null)
                {
                    _path = value;
                    RaisePropertyChanged("Path");
                }
            }
        }

        private string _name = string.Empty;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name != null)
                {
                    _name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }

        private long _size;
        public long Size
        {
            get
            {
                return _size;
            }
            set
            {
                if (_size != value)
                {
                    _size = value;
                    RaisePropertyChanged("Size");
                }
            }
        }

        /// <summary>
        /// Leaves Path and Name empty and Size at 0.
        /// </summary>
        public ImageFile()
        {
        }

        /// <summary>
        /// Initialize reads info.Length, which throws if the file does not exist, so this
        /// constructor and the string one need an existing file.
        /// </summary>
        public ImageFile(FileInfo info)
        {
            Initialize(info);
        }

        public ImageFile(string location) : this(new FileInfo(location))
        {
        }

        /// <summary>
        /// ファイルの情報を最新に更新します。
        /// </summary>
        /// <returns>更新できた場合は true;それ以外の場合は false。</returns>
        public bool Update()
        {
            bool isUpdated = false;

            // When the file is gone, Size keeps its old value and false is returned.
            if (File.Exists(Location))
            {
                Size = new FileInfo(Location).Length;
                isUpdated = true;
            }

            return isUpdated;
        }

        private void Initialize(FileInfo info)
        {
            this.Path = info.DirectoryName;
            this.Name = info.Name;
            this.Size = info.Length;
        }


        public static BitmapSource Load(ImageFile imageFile)
        {
            return Load(imageFile.Location);
        }

        /// <summary>
        /// Decodes only the first frame of the file.
        /// </summary>
        public static BitmapSource Load(string location)
        {
            BitmapSource bitmapSource = null;

            using (var fs = File.Open(location, FileMode.Open, FileAccess.Read))
            {
                var decoder = BitmapDecoder.Create(fs, BitmapCreateOptions.None, BitmapCacheOption.Default);
                // The frame's pixels are copied into a WriteableBitmap while the stream is still
                // open. Freeze makes the result read-only and usable from other threads after the
                // stream closes.
                bitmapSource = new WriteableBitmap(decoder.Frames[0]);
                bitmapSource.Freeze();
            }
            return bitmapSource;
        }

    }
}
