using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.Host;
using Resto.Front.Api.TorlaTro.Properties;
using Servers;

namespace Resto.Front.Api.TorlaTro.Tests
{
    /// <summary>
    /// What the front holds in a test: PluginContext over the front's stand-in with the points of
    /// sale of data.xml, and the stand-in servers started on a port of their own with the plug-in's
    /// settings pointed at them. Dispose stops the servers and puts the settings back.
    /// </summary>
    internal sealed class TestFront : IDisposable
    {
        public const string Host = "localhost:7797";
        private readonly Dictionary<string, object> saved = new Dictionary<string, object>();

        public TestFront()
        {
            var data = XElement.Load("data.xml");
            foreach (var pos in data.Element("pointsOfSale").Elements())
                Operations.PointsOfSale.Add(new PointOfSale { Id = (Guid)pos.Attribute("id") });
            Directory.CreateDirectory(ConfigsFolder);
            PluginContext.Operations = Operations;
            PluginContext.Integration = new ConfigsFolder(ConfigsFolder);
            PluginContext.Log = new ConsoleLog();

            Servers = new StandInServers("http://" + Host + "/", "data.xml");
            Servers.Start();
            Set("Server", "http://" + Host + "/");
            Set("PublicKey", (string)data.Element("hotel").Attribute("publicKey"));
            Set("PrivateKey", (string)data.Element("hotel").Attribute("privateKey"));
            Set("IikoServer", Host);
            Set("IikoLogin", (string)data.Element("backOffice").Attribute("login"));
            Set("IikoPassword", (string)data.Element("backOffice").Attribute("password"));
            Set("UseMultipleTransactions", true);
            SetTransactions("Bar|11", "Restaurant|12");
        }

        public Operations Operations { get; } = new Operations();
        public IPaymentProcessor Processor => Operations.PaymentSystems.Single();
        public StandInServers Servers { get; }
        public string ConfigsFolder { get; } = Path.Combine(Path.GetTempPath(), "torlatro-" + Guid.NewGuid());

        /// <summary>An order of two product lines, opened on the 5th, number 123, total 950.</summary>
        public static Order NewOrder()
        {
            var order = new Order { Number = 123, EstimatedGuestsCount = 2, OpenTime = new DateTime(2026, 12, 5, 12, 0, 0), Cashier = new User { Name = "Anna" }, Waiter = new User { Name = "Oleg" }, ResultSum = 950m, FullSum = 950m };
            order.Items.Add(new OrderProductItem { Product = new Product { Number = "101", Name = "Soup" }, Amount = 2, Price = 250m, ResultSum = 500m, TaxPercent = 10m });
            order.Items.Add(new OrderProductItem { Product = new Product { Number = "202", Name = "Steak" }, Amount = 1, Price = 450m, ResultSum = 450m });
            return order;
        }

        /// <summary>Starts the plug-in and puts a new order on the terminal with the plug-in's payment item on it.</summary>
        public Order StartWithOrder()
        {
            new TorlaTro();
            var order = NewOrder();
            order.Payments.Add(new PaymentItem { Type = new PaymentType { Name = Processor.PaymentSystemName } });
            Operations.Orders.Add(order);
            return order;
        }

        public void Set(string name, object value)
        {
            if (!saved.ContainsKey(name))
                saved[name] = Settings.Default[name];
            Settings.Default[name] = value;
        }

        public void SetTransactions(params string[] transactions)
        {
            var collection = new StringCollection();
            collection.AddRange(transactions);
            Set("Transactions", collection);
        }

        public void Dispose()
        {
            Servers.Dispose();
            foreach (var setting in saved)
                Settings.Default[setting.Key] = setting.Value;
            Helpers.Helper.Transactions = null;
            Directory.Delete(ConfigsFolder, true);
        }
    }
}
