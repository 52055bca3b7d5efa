/*
 * Tests the payment processor that the plug-in registers on a test front, whose hotel and
 * back-office servers are started from data.xml. GuestKept builds the payment data context that
 * the processor's methods read the chosen guest from. The tests check each step of a payment:
 * adding the payment item, posting the charge, and removing it by refund or emergency cancel. They
 * also check that the processor fails when no guest is chosen or the hotel refuses the guest, and
 * that silent payment is turned down.
 */
using System;
using System.Linq;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.Host;
using Xunit;

namespace Resto.Front.Api.TorlaTro.Tests
{
    public class PaymentTests
    {
        /// <summary>What CollectData keeps for the guest of folio 5.</summary>
        private static PaymentDataContext GuestKept(string ident = "67108869")
        {
            var context = new PaymentDataContext();
            // The guest is carried in the context's rollback data as a RECORD, and Pay,
            // ReturnPayment and EmergencyCancelPayment read its IDENT; passing "1" gives an ident
            // the hotel does not know.
            context.SetRollbackData(new RECORD { IDENT = ident });
            return context;
        }

        [Fact]
        public void HotelFindsGuestsByRoomAndFolioByCard()
        {
            using (new TestFront())
            {
                // Room 101 answers two guests in a fixed order, and the first guest's IDENT is the
                // default ident that GuestKept uses.
                var guests = JalrerenShelterApi.FindGuests(101, 950m, 11).RECORDSET.RECORD;

                Assert.Equal(new[] { "Ivan Petrov", "Anna Petrova" }, guests.Select(guest => guest.NAME));
                Assert.Equal("67108869", guests[0].IDENT);
                // The card resolves to folio "5", the same guest that GuestKept's default ident
                // belongs to.
                Assert.Equal("5", JalrerenShelterApi.GetFolioByCard("4000123412341234").FOLIO);
            }
        }

        [Fact]
        public void IdentAndFolioTurnIntoEachOther()
        {
            // The ident and the folio convert into each other in both directions, so either one
            // can be used to find the other.
            Assert.Equal(67108869, JalrerenShelterApi.GetIdent(5));
            Assert.Equal(5, JalrerenShelterApi.GetFolio(67108869));
        }

        [Fact]
        public void PaymentAddedSetsTheItemToTheOrderTotal()
        {
            using (var front = new TestFront())
            {
                var order = front.StartWithOrder();

                // The payment item added by StartWithOrder carries no sum; adding it must set the
                // sum to the order total of 950.
                front.Processor.OnPaymentAdded(order, order.Payments[0], order.Cashier, front.Operations, null, null, GuestKept());

                Assert.Equal(950m, order.Payments.Single().Sum);
            }
        }

        [Fact]
        public void PaymentAddedWithoutGuestFails()
        {
            using (var front = new TestFront())
            {
                var order = front.StartWithOrder();

                // A context with no rollback data means no guest was chosen, and the message is
                // checked exactly as the processor gives it.
                var e = Assert.Throws<PaymentActionFailedException>(() =>
                    front.Processor.OnPaymentAdded(order, order.Payments[0], order.Cashier, front.Operations, null, null, new PaymentDataContext()));
                Assert.Equal("Не выбран гость", e.Message);
            }
        }

        [Fact]
        public void PayPostsTheChargeUnderDayAndOrderNumber()
        {
            using (var front = new TestFront())
            {
                var order = front.StartWithOrder();

                // Pay sends exactly one charge to the hotel, which the test servers record in
                // Charges.
                front.Processor.Pay(950m, order, order.Payments[0], Guid.NewGuid(), front.Operations.PointsOfSale[0], order.Cashier, front.Operations, null, null, GuestKept());

                var charge = Assert.Single(front.Servers.Charges);
                Assert.Equal("67108869", charge.Ident);
                // The check number joins the day the order opened, 05, with the order Number 123,
                // giving "05123".
                Assert.Equal("05123", charge.CheckNumber);
                Assert.Equal("950", charge.Cost);
                Assert.Equal(new[] { "Soup", "Steak" }, charge.CheckContent.Descendants("LINE").Select(line => (string)line.Attribute("name")));
            }
        }

        [Fact]
        public void PayForAnUnknownGuestFailsWithTheHotelText()
        {
            using (var front = new TestFront())
            {
                var order = front.StartWithOrder();

                var e = Assert.Throws<PaymentActionFailedException>(() =>
                    front.Processor.Pay(950m, order, order.Payments[0], Guid.NewGuid(), null, order.Cashier, front.Operations, null, null, GuestKept("1")));
                Assert.Equal("Unknown guest", e.Message);
                // The refused guest must leave no charge behind.
                Assert.Empty(front.Servers.Charges);
            }
        }

        [Fact]
        public void RefundAndEmergencyCancelRemoveTheCharge()
        {
            using (var front = new TestFront())
            {
                var order = front.StartWithOrder();
                // One context is shared by every call, so the refund and the cancel find the same
                // guest as the charges.
                var context = GuestKept();
                var pos = front.Operations.PointsOfSale[0];
                var processor = front.Processor;

                processor.Pay(950m, order, order.Payments[0], Guid.NewGuid(), pos, order.Cashier, front.Operations, null, null, context);
                // ReturnPayment gets the order id rather than the order, and it must remove the
                // charge, so the second Pay starts again from an empty list.
                processor.ReturnPayment(950m, order.Id, Guid.Empty, Guid.NewGuid(), pos, order.Cashier, null, null, context);
                Assert.Empty(front.Servers.Charges);

                processor.Pay(950m, order, order.Payments[0], Guid.NewGuid(), pos, order.Cashier, front.Operations, null, null, context);
                processor.EmergencyCancelPayment(950m, order.Id, Guid.Empty, Guid.NewGuid(), pos, order.Cashier, null, null, context);
                Assert.Empty(front.Servers.Charges);
            }
        }

        [Fact]
        public void RefundWithoutOrderIdFails()
        {
            using (var front = new TestFront())
            {
                // The plug-in must be started so that Processor finds its one registered payment
                // system.
                new TorlaTro();

                Assert.Throws<PaymentActionFailedException>(() =>
                    front.Processor.ReturnPayment(950m, null, Guid.Empty, Guid.NewGuid(), null, null, null, null, GuestKept()));
            }
        }

        [Fact]
        public void SilentPaymentIsRefused()
        {
            using (var front = new TestFront())
            {
                new TorlaTro();

                // CanPaySilently answers false, and calling PaySilently anyway throws.
                Assert.False(front.Processor.CanPaySilently(950m, null, Guid.Empty, GuestKept()));
                Assert.Throws<NotImplementedException>(() =>
                    front.Processor.PaySilently(950m, TestFront.NewOrder(), null, Guid.NewGuid(), null, null, null, GuestKept()));
            }
        }
    }
}
