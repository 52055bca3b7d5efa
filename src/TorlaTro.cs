/*
 * Acts as the plug-in entry point. The constructor logs the configuration with credential values
 * reduced to set or empty, registers the payment processor, and makes sure a WPF Application with
 * a running dispatcher exists. If the host has none, it starts one on its own STA thread, and the
 * processor later uses that dispatcher to show CardWindow. When UseMultipleTransactions is on, the
 * transaction map is filled and then either restored from transactions.json or written to it.
 * Dispose shuts down only a dispatcher that the plug-in itself started.
 */
#region Using

using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using Newtonsoft.Json;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.TorlaTro.Logger;
using Resto.Front.Api.UI;
using Resto.Front.Api.UI.Templates;

#endregion

namespace Resto.Front.Api.TorlaTro
{
    [PluginLicenseModuleId(21025308)]
    public class TorlaTro : IFrontPlugin, IDisposable
    {
        private static readonly PluginLogger _logger = new PluginLogger("TorlaTro");
        /// <summary>
        /// Holds the thread only when the plug-in created the Application, and stays null when the
        /// host already had one. ShutdownUiDispatcher uses it to decide whether to act.
        /// </summary>
        private static Thread _uiThread;

        public TorlaTro()
        {
            // LogSettings catches its own errors, so an unreadable setting cannot prevent the
            // registration that follows.
            LogSettings();

            try
            {
                // Registration and dispatcher startup share one try block. If registration throws,
                // no dispatcher is started, the error is only logged, and construction continues.
                PluginContext.Operations.RegisterPaymentSystem(new JalrerenShelterPaymentProcessor());
                InitializeUiDispatcher();
            }
            catch (Exception ex)
            {
                _logger.Error("Error on register payment system", ex);
            }

            if (Properties.Settings.Default.UseMultipleTransactions)
            {
                try
                {
                    Helpers.Helper.FillTransactions();
                    var filePath = Path.Combine(PluginContext.Integration.GetConfigsDirectoryPath(), "transactions.json");
                    _logger.Info("Path to transactions.json is " + filePath);
                    // A map left empty after FillTransactions is restored from the file if the
                    // file exists. A filled map is written out instead, replacing the file's
                    // contents because append is false.
                    if (Helpers.Helper.Transactions?.Count == 0)
                    {
                        if (File.Exists(filePath))
                        {
                            Helpers.Helper.Transactions =
                                JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<Guid, int>>(
                                    File.ReadAllText(filePath));
                        }
                    }

                    else
                    {
                        using (StreamWriter file = new StreamWriter(filePath, false))
                        {
                            file.Write(JsonConvert.SerializeObject(Helpers.Helper.Transactions));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // File errors are only logged, and the plug-in keeps whatever map
                    // FillTransactions produced.
                    _logger.Error("Error on load or save transactions.json", ex);
                }
            }
        }

        private static void LogSettings()
        {
            try
            {
                _logger.Info($"Current settings: UnitNum: {Properties.Settings.Default.UnitNum}, "
                             + $"PublicKey: {MaskSecret(Properties.Settings.Default.PublicKey)}, "
                             + $"PrivateKey: {MaskSecret(Properties.Settings.Default.PrivateKey)}, "
                             + $"Server: {Properties.Settings.Default.Server}, "
                             + $"{nameof(Properties.Settings.Default.DefaultTransaction)}: {Properties.Settings.Default.DefaultTransaction}, "
                             + $"{nameof(Properties.Settings.Default.UseMultipleTransactions)}: {Properties.Settings.Default.UseMultipleTransactions}, "
                             + $"IikoServer: {Properties.Settings.Default.IikoServer}, "
                             + $"IikoLogin: {MaskSecret(Properties.Settings.Default.IikoLogin)}, "
                             + $"IikoPassword: {MaskSecret(Properties.Settings.Default.IikoPassword)}, "
                             + $"Transactions: {string.Join(",", Properties.Settings.Default.Transactions.Cast<string>())}");
            }
            catch (Exception ex)
            {
                _logger.Error("Error on log current settings", ex);
            }
        }

        internal static string MaskSecret(string value)
        {
            // Reports only whether a value is present: null or "" gives "<empty>", and anything
            // else gives "<set>".
            return string.IsNullOrEmpty(value) ? "<empty>" : "<set>";
        }

        public void Dispose()
        {
            ShutdownUiDispatcher();
        }

        private static void InitializeUiDispatcher()
        {
            // An existing Application belongs to the host and is reused, which leaves _uiThread
            // null.
            if (System.Windows.Application.Current != null)
            {
                return;
            }

            using (var uiThreadStartedSignal = new ManualResetEvent(false))
            {
                var thread = new Thread(() =>
                {
                    var app = new System.Windows.Application
                    {
                        ShutdownMode = ShutdownMode.OnExplicitShutdown
                    };
                    StartupEventHandler startupHandler = null;
                    // Startup is raised once Run begins, which releases the waiting constructor.
                    // The handler then removes itself.
                    startupHandler = delegate
                    {
                        uiThreadStartedSignal.Set();
                        app.Startup -= startupHandler;
                    };
                    app.Startup += startupHandler;

                    app.Run();
                });

                // WPF requires an STA thread for its Application and windows.
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                _uiThread = thread;
                // Blocks until the dispatcher is running, so Application.Current is ready before
                // the payment processor can use it.
                uiThreadStartedSignal.WaitOne();
            }
        }

        private static void ShutdownUiDispatcher()
        {
            // Only the dispatcher the plug-in started is shut down; an Application that already
            // existed at load belongs to the host. Join waits for its thread, unless called on it.
            if (_uiThread == null)
                return;
            // InvokeShutdown ends the dispatcher loop, which makes app.Run return and lets the
            // thread finish.
            System.Windows.Application.Current.Dispatcher.InvokeShutdown();
            if (_uiThread != Thread.CurrentThread)
                _uiThread.Join();
            _uiThread = null;
        }
    }
}
