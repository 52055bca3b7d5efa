/*
 * Builds a CHECKDATA receipt structure from an order and picks a transaction code for a point of
 * sale. FillTransactions uses GetData to ask the configured server for the name of each point of
 * sale on the host terminal. It matches each name against the name|code pairs in settings and
 * fills the shared static Transactions map. GetTransaction then reads that map, so
 * FillTransactions has to run first for any mapped code to be returned. Errors are logged, not
 * thrown, so callers get null, the default code or a partly filled map.
 */
namespace Resto.Front.Api.TorlaTro
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Security;
    using System.Threading;
    using System.Xml;
    using System.Xml.Serialization;
    using Resto.Front.Api.Data.Common;
    using Resto.Front.Api.Data.Orders;
    using Resto.Front.Api.Data.Organization;
    using Resto.Front.Api.Exceptions;
    using Resto.Front.Api.TorlaTro.Properties;

    public static class Extensions
    {
        /// <summary>
        /// Keyed by point-of-sale id. It is null until FillTransactions first runs, and each run
        /// replaces it with a new dictionary.
        /// </summary>
        public static Dictionary<Guid, int> Transactions;

        /// <summary>
        /// Any exception is logged and null is returned, so a caller must handle a null result.
        /// </summary>
        public static CHECKDATA ToCheckData(this IOrder order)
        {

            try
            {
                // An order that is still open has no CloseTime, so the current local time is used
                // instead. The order number fills both Ordernum and Checknum.
                CHECKDATA checkdata = new CHECKDATA()
                {
                    Guests = order.EstimatedGuestsCount,
                    Ordernum = order.Number.ToString(),
                    Checknum = order.Number.ToString(),
                    Startservice = order.OpenTime.ToString("yyyy-MM-ddTHH:mm:ss"),
                    Closedatetime = order.CloseTime?.ToString("yyyy-MM-ddTHH:mm:ss") ?? DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"),
                };

                // Counts only the product lines that are kept, so deleted items and non-product
                // items do not raise the count.
                int lineCount = 0;
                checkdata.CHECKLINES = new CHECKLINES();
                checkdata.CHECKLINES.LINE = new List<LINE>();

                checkdata.CHECKPERSONS = new CHECKPERSONS();
                checkdata.CHECKPERSONS.PERSON = new List<PERSON>();

                // The cashier gets role K and the waiter role W. Either may be absent, so the list
                // holds zero, one or two people, and Count is set only after both checks.
                if (order.Cashier != null)
                {
                    checkdata.CHECKPERSONS.PERSON.Add(new PERSON()
                    {
                        Code = order.Cashier.Id.ToString(),
                        Name = order.Cashier.Name,
                        Role = "K",
                    });
                }

                if (order.Waiter != null)
                {
                    checkdata.CHECKPERSONS.PERSON.Add(new PERSON()
                    {
                        Code = order.Waiter.Id.ToString(),
                        Name = order.Waiter.Name,
                        Role = "W",
                    });
                }

                checkdata.CHECKPERSONS.Count = checkdata.CHECKPERSONS.PERSON.Count.ToString();

                foreach (var orderItem in order.Items)
                {

                    // Only product items become lines; other kinds of item in order.Items are
                    // skipped.
                    if (orderItem is IOrderProductItem)
                    {

                        IOrderProductItem product = orderItem as IOrderProductItem;

                        if (!product.Deleted)
                        {
                            lineCount++;

                            // Numbers are formatted with the thread's culture and any comma is
                            // then replaced with a dot. For example, an amount printed as 2,5
                            // under a comma culture is written as 2.5.
                            LINE line = new LINE()
                            {
                                Id = product.Id.ToString(),
                                Type = "dish",
                                Code = product.Product.Number,
                                Quantity = product.Amount.ToString().Replace(",", "."),
                                Price = product.Price.ToString().Replace(",", "."),
                                Sum = product.ResultSum.ToString().Replace(",", "."),
                                Name = product.Product.Name,

                            };

                            // Each written line carries exactly one tax entry, hence the fixed
                            // Count of 1.
                            line.LINETAXES = new LINETAXES();
                            line.LINETAXES.TAX = new List<TAX>();
                            line.LINETAXES.Count = "1";

                            if (product.TaxPercent.HasValue)
                            {
                                // The tax sum is a share of the line result. A ResultSum of 200 at
                                // TaxPercent 10 gives 200 * 10 / 100 = 20.
                                line.LINETAXES.TAX.Add(new TAX()
                                {
                                    Rate = product.TaxPercent.Value.ToString().Replace(",", "."),
                                    Sum = (product.ResultSum * product.TaxPercent.Value / 100).ToString().Replace(",", "."),
                                });
                            }
                            else
                            {
                                // With no tax percent, a zero rate and a zero sum are written.
                                line.LINETAXES.TAX.Add(new TAX()
                                {
                                    Rate = "0",
                                    Sum = "0",
                                });
                            }

                            checkdata.CHECKLINES.LINE.Add(line);
                        }
                    }
                }
                checkdata.CHECKLINES.Count = lineCount.ToString();

                checkdata.CHECKPAYMENTS = new CHECKPAYMENTS();
                checkdata.CHECKPAYMENTS.PAYMENT = new List<PAYMENT>();
                // Count is taken from order.Payments before the loop, and every payment is added,
                // so it matches the list size.
                checkdata.CHECKPAYMENTS.Count = order.Payments.Count.ToString();

                foreach (var itemPayment in order.Payments)
                {
                    var payment = new PAYMENT();
                    payment.Paytype = itemPayment.Type.Name;
                    payment.Sum = itemPayment.Sum.ToString().Replace(",", ".");
                    payment.Name = itemPayment.Type.Name;
                    checkdata.CHECKPAYMENTS.PAYMENT.Add(payment);
                }

                // Discounts are written only when the result sum differs from the full sum and the
                // order has at least one discount. Otherwise CHECKDISCOUNTS stays unset.
                if (order.ResultSum != order.FullSum)
                {
                    if (order.Discounts != null && order.Discounts.Count > 0)
                    {
                        checkdata.CHECKDISCOUNTS = new CHECKDISCOUNTS();
                        checkdata.CHECKDISCOUNTS.DISCOUNT = new List<DISCOUNT>();
                        foreach (var itemDiscount in order.Discounts)
                        {
                            checkdata.CHECKDISCOUNTS.DISCOUNT.Add(new DISCOUNT()
                            {
                                Id = itemDiscount.DiscountType.Id.ToString(),
                                Name = itemDiscount.DiscountType.Name,
                                Sum = itemDiscount.Sum.ToString().Replace(",", "."),
                            });
                        }
                    }
                }

                return checkdata;
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.ToString());
            }
            return null;
        }

        public static void FillTransactions()
        {
            try
            {
                // The map is replaced before any query is made. If an exception occurs midway, the
                // map keeps only the points of sale handled up to that point.
                Transactions = new Dictionary<Guid, int>();
                foreach (var pos in PluginContext.Operations.GetHostTerminalPointsOfSale())
                {
                    string res = GetData(Settings.Default.IikoServer, Settings.Default.IikoLogin, Settings.Default.IikoPassword, "select * FROM entity where id ='" + pos.Id.ToString() + "'");
                    PluginContext.Log.InfoFormat("We have name of pos with id {0} = {1}", pos.Id, res);
                    // Each settings entry is split on '|' into a name and an integer code, so
                    // Bar|3 gives the name Bar and the code 3. A malformed entry throws, and the
                    // catch below then ends the whole fill. A second match for the same point of
                    // sale also throws, because Add rejects a duplicate key.
                    foreach (string stringPair in Settings.Default.Transactions)
                    {
                        string name = stringPair.Split('|')[0];
                        int transactionCode = Int32.Parse(stringPair.Split('|')[1]);
                        // If GetData returned null, the point of sale matches no name and gets no
                        // entry; the remaining points of sale are still mapped.
                        if (res?.Trim() == name.Trim())
                        {
                            PluginContext.Log.InfoFormat("pos {0} transaction {1}", name, transactionCode);
                            Transactions.Add(pos.Id, transactionCode);
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Sends the SQL text to the server's query page over HTTP with Basic credentials and
        /// parses the XML reply as Root. It then parses the Xml field of the first row as R and
        /// returns its Name.CustomValue. Any failure is logged and gives null.
        /// </summary>
        public static string GetData(string server, string login, string password, string sql)
        {
            // Kept so that the finally block can restore the caller's culture on every path out of
            // the method.
            var before = Thread.CurrentThread.CurrentCulture;
            try
            {
                string url = "http://" + server + "/resto/service/maintance/sql.jsp?sql=" + sql;
                PluginContext.Log.InfoFormat(url);
                var culture = new System.Globalization.CultureInfo("ru-RU");
                // This changes the culture of the calling thread for the request only; the finally
                // block puts it back.
                Thread.CurrentThread.CurrentCulture = culture;
                WebRequest webRequest = WebRequest.Create(url);
                webRequest.Headers.Add("Accept-Language", culture.Name);
                webRequest.Timeout = 1000000;
                string authlogin = login + ":" + password;

                CredentialCache myCredentialCache = new CredentialCache();

                NetworkCredential myNetworkCredential = new NetworkCredential(login, password);
                // Credentials are supplied both through the cache and as an explicit Authorization
                // header holding Base64 of login:password.
                myCredentialCache.Add(new Uri(url), "Basic", myNetworkCredential);

                webRequest.Credentials = myCredentialCache;

                webRequest.Headers.Add("Authorization", "Basic " + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(authlogin)));

                using (WebResponse webResponse = webRequest.GetResponse())
                if (webResponse != null)
                {
                    Stream answer = webResponse.GetResponseStream();
                    if (answer != null)
                    {

                        XmlSerializer rootSerializer = new XmlSerializer(typeof(Root));
                        Root root = rootSerializer.Deserialize(answer) as Root;
                        if (root != null)
                        {
                            XmlSerializer entitySerializer = new XmlSerializer(typeof(R));
                            // If the result set has no rows, xml is null and the StringReader
                            // constructor throws. The catch then turns that into a null result.
                            string xml = root?.ResultSet?.Row?.FirstOrDefault()?.Xml;
                            var entity = entitySerializer.Deserialize(new StringReader(xml)) as R;
                            return entity.Name.CustomValue;
                        }

                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                PluginContext.Log.InfoFormat(ex.ToString());
                return null;
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = before;
            }

        }

        public static int GetTransaction(this IPointOfSale pos)
        {
            // When the multiple-transactions setting is off, every point of sale gets
            // DefaultTransaction and the map is never read.
            if (!Settings.Default.UseMultipleTransactions)
            {
                return Settings.Default.DefaultTransaction;
            }
            if (pos == null)
            {
                return Settings.Default.DefaultTransaction;

            }

            PluginContext.Log.InfoFormat("Conception {0} code {1} pos {2}", pos?.Conception?.Name, pos?.Conception?.Code, pos?.Id);
            // A point of sale that is missing from the map yields DefaultTransaction. This also
            // happens when FillTransactions has not run.
            int transaction = Settings.Default.DefaultTransaction;

            // A map entry replaces the default only when FillTransactions has built the map and it
            // holds this point of sale's id.
            if (Transactions != null && Transactions.ContainsKey(pos.Id))
            {
                transaction = Transactions[pos.Id];
            }
            PluginContext.Log.Info("Selected merchant is " + transaction);
            return transaction;
        }
    }
}
