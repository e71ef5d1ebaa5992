/*
 * Starts and stops the WPF application. On startup it admits only OS version 6.1 and a single
 * running instance, and hooks an unhandled-exception logger. It then loads settings, initializes a
 * fixed list of bootstrap services with the command-line arguments, and shows the main window
 * bound to a root view model. On exit it disposes those services, saves the settings and closes
 * the instance mutex. Settings.Current and ProductInfo are set before the services and the root
 * view model are created, because both read them.
 */
#define TRACE

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using Ixribex.Wlsc.DragDrop;
using Ixribex.Wlsc.Models;
using Ixribex.Wlsc.ViewModels;
using Ixribex.Wlsc.Views;
using Livet;

namespace Ixribex.Wlsc
{
    public partial class App : Application
    {
        /// <summary>
        /// Set in OnStartup before Root is built, because MainWindowViewModel.Title reads it.
        /// </summary>
        internal static ProductInfo ProductInfo { get; private set; }
        internal static MainWindowViewModel Root { get; private set; }

        /// <summary>
        /// Named mutex shared by every process of the app; the first instance to acquire it holds
        /// it until exit, which is how a second launch is detected.
        /// </summary>
        private static Mutex _Mutex = new Mutex(false, "Ixribex.Wlsc.Application");

        /// <summary>
        /// Services initialized in list order in OnStartup and disposed in the same order in
        /// OnExit.
        /// </summary>
        private List<IBootstrap> _boots;
        /// <summary>
        /// True only once both startup checks passed. OnExit needs it because Shutdown after a
        /// failed check still raises OnExit while _boots is null.
        /// </summary>
        private bool _isChecked;

        /// <summary>
        /// Appends a block with the time, the sender and the exception text to error.log, a
        /// relative path resolved against the current directory. If the thrown object is not an
        /// Exception, the argument is null and that field prints empty. Any write failure is
        /// swallowed, so logging never throws from inside the handler.
        /// </summary>
        private static void ReportException(object sender, Exception exception)
        {
            try
            {
                string content = string.Format("\r\n#####-ERRRR-#####\r\n[date time offset] {0}\r\n[sender]           {1}\r\n[exception]        {2}\r\n\r\n", DateTimeOffset.Now, sender, exception);
                File.AppendAllText("error.log", content);
            }
            catch (Exception)
            {
                // do nothing
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            var osVersion = Environment.OSVersion;

            // Only version 6.1 passes; for example 6.2 or 10.0 shows the message and shuts down
            // before any state is set.
            if (osVersion.Version.Major != 6 || osVersion.Version.Minor != 1)
            {
                MessageBox.Show("Sorry, this application version supports only Windows 7.", Assembly.GetExecutingAssembly().FullName, MessageBoxButton.OK, MessageBoxImage.Hand);
                Shutdown();
                return;
            }
            // A zero timeout makes this a non-blocking test: false means another process already
            // owns the mutex.
            if (!_Mutex.WaitOne(0, false))
            {
                MessageBox.Show("Application has been already running.", Assembly.GetExecutingAssembly().FullName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                Shutdown();
                return;
            }

            _isChecked = true;
            AppDomain.CurrentDomain.UnhandledException += ((sender, args) =>
            {
                ReportException(sender, args.ExceptionObject as Exception);
            });

            base.OnStartup(e);
            DispatcherHelper.UIDispatcher = this.Dispatcher;

            // Must be loaded before the bootstrap services run, since ResourceService.Initialize
            // reads the saved culture from it.
            Settings.Current = Settings.Load();

            ProductInfo = new ProductInfo(new List<Product3rdPartyInfo>
            {
                new Product3rdPartyInfo("Livet", "1.1.0.45", "zlib/libpng", "Copyright (c) 2010-2013 Livet Project", new Uri("http://ugaya40.hateblo.jp/entry/Livet")),
                new Product3rdPartyInfo("MahApps.Metro", "1.0.0.0", "Microsoft Public License (Ms-PL)", "Copyright (c) MahApps.Metro 2014", new Uri("http://mahapps.com/"))
            });

            _boots = new List<IBootstrap>
            {
                new ResourceService(),
                new DragDropManager(),
                new CustomScreen()
            };
            // Each service gets the raw command-line arguments; an exception here ends startup
            // before the window is shown.
            _boots.ForEach(x => x.Initialize(e.Args));

            Root = new MainWindowViewModel();
            MainWindow = new MainWindow { DataContext = Root };
            MainWindow.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // Skipped when startup returned early, where _boots was never created and no handler
            // was added.
            if (_isChecked)
            {
                base.OnExit(e);

                // CustomScreen writes its enabled flag to the registry during this disposal.
                _boots.ForEach(x => x.Dispose());
                Settings.Current.Save();

                AppDomain.CurrentDomain.UnhandledException -= ((sender, args) =>
                {
                    ReportException(sender, args.ExceptionObject as Exception);
                });
            }

            // Runs even after a failed check so every instance closes its handle; nulling it keeps
            // a repeated call from closing it twice.
            if (_Mutex != null)
            {
                _Mutex.Close();
                _Mutex = null;
            }
        }
    }
}
