/*
 * Checks how starting the plug-in builds the map from point of sale to transaction code. It
 * matches the back-office names against the Transactions setting and saves the map to
 * transactions.json. When no name matches, it loads the saved file instead. It also checks that
 * GetData answers null for wrong back-office credentials.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Resto.Front.Api.Host;
using Resto.Front.Api.TorlaTro.Helpers;
using Xunit;

namespace Resto.Front.Api.TorlaTro.Tests
{
    public class TransactionsTests
    {
        /// <summary>
        /// These are the ids the map is expected to give the points of sale named Bar and
        /// Restaurant.
        /// </summary>
        private static readonly Guid Bar = new Guid("3f2504e0-4f89-11d3-9a0c-0305e82c3301");
        private static readonly Guid Restaurant = new Guid("9b1deb4d-3b7d-4bad-9bdd-2b0d7b3dcb6d");

        [Fact]
        public void StartMapsPointsOfSaleByBackOfficeNamesAndSavesTheMap()
        {
            using (var front = new TestFront())
            {
                // A till the back-office does not know comes first: it gets no code, the others still do.
                front.Operations.PointsOfSale.Insert(0, new PointOfSale());
                new TorlaTro();

                var expected = new Dictionary<Guid, int> { [Bar] = 11, [Restaurant] = 12 };
                // "Bar|11" and "Restaurant|12" give codes 11 and 12, and the unknown till added
                // first has no entry.
                Assert.Equal(expected, Helper.Transactions);
                var saved = File.ReadAllText(Path.Combine(front.ConfigsFolder, "transactions.json"));
                Assert.Equal(expected, JsonConvert.DeserializeObject<Dictionary<Guid, int>>(saved));
                // Extensions must build the same map from the same settings.
                Extensions.FillTransactions();
                Assert.Equal(expected, Extensions.Transactions);
            }
        }

        [Fact]
        public void StartLoadsTheSavedMapWhenNoNameMatches()
        {
            using (var front = new TestFront())
            {
                // "Kitchen" matches no point of sale, so the map can only come from the saved file
                // written next.
                front.SetTransactions("Kitchen|7");
                File.WriteAllText(Path.Combine(front.ConfigsFolder, "transactions.json"), "{\"" + Bar + "\":11}");

                new TorlaTro();

                Assert.Equal(new Dictionary<Guid, int> { [Bar] = 11 }, Helper.Transactions);
            }
        }

        [Fact]
        public void GetDataAnswersNullForWrongCredentials()
        {
            using (new TestFront())
            {
                var sql = "select * FROM entity where id ='" + Bar + "'";
                // A wrong password gives null rather than an exception.
                Assert.Null(Helper.GetData(TestFront.Host, "admin", "wrong", sql));
            }
        }
    }
}
