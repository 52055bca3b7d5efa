using System.IO;
using System.Linq;
using Resto.Front.Api.Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Resto.Front.Api.TorlaTro.Tests
{
    public class TorlaTroTests
    {
        [Fact]
        public void StartRegistersThePaymentSystem()
        {
            var operations = new Operations();
            PluginContext.Operations = operations;
            PluginContext.Integration = new ConfigsFolder(Path.GetTempPath());
            PluginContext.Log = new ConsoleLog();

            new TorlaTro();

            var processor = operations.PaymentSystems.Single();
            Assert.Equal("JalrerenShelter", processor.PaymentSystemKey);
            Assert.Equal("Jalreren Shelter Payment", processor.PaymentSystemName);
        }
    }
}
