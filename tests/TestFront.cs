using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Xml.Linq;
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
        private const string Host = "localhost:7797";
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
        public StandInServers Servers { get; }
        public string ConfigsFolder { get; } = Path.Combine(Path.GetTempPath(), "torlatro-" + Guid.NewGuid());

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
