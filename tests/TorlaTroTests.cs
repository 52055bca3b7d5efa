/*
 * Checks that starting the plug-in registers its payment system.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Resto.Front.Api.TorlaTro.Tests
{
    public class TorlaTroTests
    {
        [Fact]
        public void StartRegistersThePaymentSystem()
        {
            using (var front = new TestFront())
            {
                new TorlaTro();

                Assert.Equal("JalrerenShelter", front.Processor.PaymentSystemKey);
                Assert.Equal("Jalreren Shelter Payment", front.Processor.PaymentSystemName);
            }
        }
    }
}
