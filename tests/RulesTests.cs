/*
 * Checks how Helper.ToCheckData turns an order into check lines, persons and discounts, and how
 * GetTransaction picks a code for a point of sale. It also checks the error a request gets when it
 * is signed with wrong keys. Extensions is expected to give the same results as Helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Host;
using Resto.Front.Api.TorlaTro.Helpers;
using Xunit;

namespace Resto.Front.Api.TorlaTro.Tests
{
    public class RulesTests
    {
        /// <summary>
        /// An order item that is not an OrderProductItem, so ToCheckData must leave it out of the
        /// check lines.
        /// </summary>
        private sealed class ServiceItem : IOrderItem
        {
            public Guid Id { get; } = Guid.NewGuid();
        }

        [Fact]
        public void CheckLinesLeaveOutDeletedAndOtherItemsAndCarryTheirTax()
        {
            // NewOrder holds Soup, 500 at 10% tax, and Steak, 450 with no tax; the test adds a
            // deleted Wine line and a service item.
            var order = TestFront.NewOrder();
            order.Items.Add(new OrderProductItem { Deleted = true, Product = new Product { Number = "303", Name = "Wine" }, ResultSum = 300m, TaxPercent = 20m });
            order.Items.Add(new ServiceItem());

            var lines = Helper.ToCheckData(order).CHECKLINES;

            // Counts are strings, and only the two live product lines are counted.
            Assert.Equal("2", lines.Count);
            Assert.Equal(new[] { "Soup", "Steak" }, lines.LINE.Select(line => line.Name));
            var tax = Assert.Single(lines.LINE[0].LINETAXES.TAX);
            // 10% of Soup's 500 gives a tax sum of 50.
            Assert.Equal(("10", "50"), (tax.Rate, tax.Sum));
            var none = Assert.Single(lines.LINE[1].LINETAXES.TAX);
            // Steak has no TaxPercent but still gets one tax entry, with both rate and sum at
            // zero.
            Assert.Equal(("0", "0"), (none.Rate, none.Sum));
        }

        [Fact]
        public void CheckPersonsFollowCashierAndWaiter()
        {
            var order = TestFront.NewOrder();

            var persons = Helper.ToCheckData(order).CHECKPERSONS;
            Assert.Equal("2", persons.Count);
            // The cashier comes first with role K, then the waiter with role W; a person's code is
            // the user's Id.
            Assert.Equal(new[] { ("Anna", "K"), ("Oleg", "W") }, persons.PERSON.Select(person => (person.Name, person.Role)));
            Assert.Equal(order.Cashier.Id.ToString(), persons.PERSON[0].Code);

            // Without a cashier, only the waiter is listed and the count drops to "1".
            order.Cashier = null;
            Assert.Equal("W", Assert.Single(Helper.ToCheckData(order).CHECKPERSONS.PERSON).Role);
            Assert.Equal("1", Helper.ToCheckData(order).CHECKPERSONS.Count);
        }

        [Fact]
        public void CheckDiscountsOnlyWhenTheTotalDiffersFromTheFullSum()
        {
            var order = TestFront.NewOrder();
            var type = new DiscountType { Name = "Staff" };
            order.Discounts.Add(new DiscountItem { DiscountType = type, Sum = 50m });

            // ResultSum still equals FullSum, 950, so the discounts block is left out even though
            // the order holds a discount.
            Assert.Null(Helper.ToCheckData(order).CHECKDISCOUNTS);

            // At 900 against 950 the block appears, but its sum is taken from the DiscountItem,
            // 50, not from the difference.
            order.ResultSum = 900m;
            var discount = Assert.Single(Helper.ToCheckData(order).CHECKDISCOUNTS.DISCOUNT);
            Assert.Equal((type.Id.ToString(), "Staff", "50"), (discount.Id, discount.Name, discount.Sum));
            Assert.Equal("50", Assert.Single(Extensions.ToCheckData(order).CHECKDISCOUNTS.DISCOUNT).Sum);
        }

        [Fact]
        public void TransactionIsTheMappedCodeOnlyWithMultipleTransactions()
        {
            using (var front = new TestFront())
            {
                var bar = front.Operations.PointsOfSale[0];
                Helper.Transactions = new Dictionary<Guid, int> { [bar.Id] = 11 };

                Assert.Equal(11, Helper.GetTransaction(bar));
                // A point of sale missing from the map, and a null one, both fall back to 1.
                Assert.Equal(1, Helper.GetTransaction(new PointOfSale()));
                Assert.Equal(1, Extensions.GetTransaction(new PointOfSale()));
                Assert.Equal(1, Helper.GetTransaction(null));

                // With multiple transactions off, even the mapped bar gets 1.
                front.Set("UseMultipleTransactions", false);
                Assert.Equal(1, Helper.GetTransaction(bar));
            }
        }

        [Fact]
        public void RequestSignedWithWrongKeysFailsWithTheHotelText()
        {
            using (var front = new TestFront())
            {
                // With a wrong private key the hotel refuses the request, and its text comes back
                // as a plain Exception message.
                front.Set("PrivateKey", "wrong");

                var e = Assert.Throws<Exception>(() => JalrerenShelterApi.FindGuests(101, 950m, 11));
                Assert.Equal("Wrong public or secret key", e.Message);
            }
        }
    }
}
