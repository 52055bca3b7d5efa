/*
 * Converts a front-office order into the CHECKDATA structure sent with a hotel payment, and maps
 * each till of this terminal to a transaction number. FillTransactions looks up each point of
 * sale's name through GetData, which runs an SQL query over HTTP against the configured server and
 * reads one value out of the XML reply. Names that match a "name|number" settings entry are stored
 * in the shared Transactions dictionary. GetTransaction later reads that dictionary, so
 * FillTransactions has to run first for per-till numbers to take effect; until then, or when
 * nothing matches, the configured default is returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.TorlaTro.Logger;
using Resto.Front.Api.TorlaTro.Properties;

namespace Resto.Front.Api.TorlaTro.Helpers
{
    public static class Helper
    {
        private static readonly PluginLogger _logger = new PluginLogger("Helper");
        /// <summary>
        /// Filled only by FillTransactions; null until then, and GetTransaction then returns the
        /// default transaction for every till.
        /// </summary>
        public static Dictionary<Guid, int> Transactions = null;
        /// <summary>
        /// Формирует объект данных для 1.2. Фискализация продаж
        /// </summary>
        public static CHECKDATA ToCheckData(this IOrder order)
        {
            // Any exception while reading the order is logged together with the order and becomes
            // a null result, so callers must handle a missing CHECKDATA.
            try
            {
                // The order number fills both Ordernum and Checknum. An order that is not yet
                // closed takes the current local time as its close time, and all dates use a fixed
                // pattern with no time zone.
                var data = new CHECKDATA
                {
                    Guests = order.EstimatedGuestsCount,
                    Ordernum = order.Number.ToString(),
                    Checknum = order.Number.ToString(),
                    Startservice = order.OpenTime.ToString("yyyy-MM-ddTHH:mm:ss"),
                    Closedatetime = (order.CloseTime?.ToString("yyyy-MM-ddTHH:mm:ss")) ?? DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")
                };
                // Counts only the lines actually added, so CHECKLINES.Count matches the number of
                // LINE entries even when deleted or non-product items are skipped.
                var n = 0;

                data.CHECKLINES = new CHECKLINES
                {
                    LINE = new List<LINE>()
                };

                data.CHECKPERSONS = new CHECKPERSONS
                {
                    PERSON = new List<PERSON>()
                };
                // The cashier is tagged with role K and the waiter with W. Either is left out when
                // absent, so the person count can be 0, 1 or 2.
                if (order.Cashier != null)
                    data.CHECKPERSONS.PERSON.Add(new PERSON { Code = order.Cashier.Id.ToString(), Name = order.Cashier.Name, Role = "K" });

                if (order.Waiter != null)
                    data.CHECKPERSONS.PERSON.Add(new PERSON { Code = order.Waiter.Id.ToString(), Name = order.Waiter.Name, Role = "W" });

                data.CHECKPERSONS.Count = data.CHECKPERSONS.PERSON.Count.ToString();

                foreach (var item in order.Items)
                {
                    // Only product items that are not deleted become lines; other item kinds and
                    // deleted products are skipped entirely.
                    if (item is IOrderProductItem)
                    {
                        var orderItem = item as IOrderProductItem;
                        if (orderItem?.Deleted == false)
                        {
                            n++;
                            // Numbers are printed in the current culture and any comma is replaced
                            // by a dot, so an amount of 2,5 under a comma culture becomes "2.5".
                            var line = new LINE
                            {
                                Id = orderItem.Id.ToString(),
                                Type = "dish",
                                Code = orderItem.Product.Number,
                                Quantity = orderItem.Amount.ToString().Replace(",", "."),
                                Price = orderItem.Price.ToString().Replace(",", "."),
                                Sum = orderItem.ResultSum.ToString().Replace(",", "."),
                                Name = orderItem.Product.Name
                            };
                            // Each line carries exactly one TAX entry, hence the fixed count of 1.
                            line.LINETAXES = new LINETAXES()
                            {
                                TAX = new List<TAX>(),
                                Count = "1"
                            };
                            // Tax is computed as a share added on top of the line's result sum,
                            // not extracted from it: ResultSum 118 with TaxPercent 18 gives 118 *
                            // 18 / 100 = 21.24. Lines without a tax percent still get a zero-rate
                            // entry.
                            if (orderItem.TaxPercent != null)
                                line.LINETAXES.TAX.Add(new TAX { Rate = orderItem.TaxPercent.Value.ToString().Replace(",", "."), Sum = (orderItem.ResultSum * orderItem.TaxPercent.Value / 100).ToString().Replace(",", ".") });
                            else 
                                line.LINETAXES.TAX.Add(new TAX { Rate = "0", Sum = "0"});

                            data.CHECKLINES.LINE.Add(line);
                        }
                    }
                }

                data.CHECKLINES.Count = n.ToString();

                data.CHECKPAYMENTS = new CHECKPAYMENTS
                {
                    PAYMENT = new List<PAYMENT>()
                };

                // The count comes from the order's payment collection, with one PAYMENT per
                // payment; the payment type name fills both Paytype and Name.
                data.CHECKPAYMENTS.Count = order.Payments.Count.ToString();

                foreach (var paymentItem in order.Payments)
                    data.CHECKPAYMENTS.PAYMENT.Add(new PAYMENT { Paytype = paymentItem.Type.Name, Sum = paymentItem.Sum.ToString().Replace(",", "."), Name = paymentItem.Type.Name});

                // Discounts are written only when the order total was actually changed and the
                // order has discounts; otherwise CHECKDISCOUNTS stays null.
                if (order.ResultSum != order.FullSum && order.Discounts != null && order.Discounts.Count > 0)
                {
                    data.CHECKDISCOUNTS = new CHECKDISCOUNTS
                    {
                        DISCOUNT = new List<DISCOUNT>()
                    };

                    foreach (var discountItem in order.Discounts)
                        data.CHECKDISCOUNTS.DISCOUNT.Add(new DISCOUNT { Id = discountItem.DiscountType.Id.ToString(), Name = discountItem.DiscountType.Name, Sum = discountItem.Sum.ToString().Replace(",", ".") });
                }

                return data;
            }
            catch (Exception e)
            {
                _logger.ErrorOrder("Error on build check data", order, e, "ToCheckData");
            }
            return null;
        }
        /// <summary>
        /// Rebuilds the till-to-transaction map. The dictionary is replaced before the loop, so an
        /// error midway leaves only the tills handled so far. Such an error can be a settings entry
        /// that is not "name|number" with an integer, or two entries matching the same till, since
        /// Add rejects a duplicate key. Either one ends the whole fill through the catch.
        /// </summary>
        public static void FillTransactions()
        {
            try
            {
                Transactions = new Dictionary<Guid, int>();
                foreach (var pos in PluginContext.Operations.GetHostTerminalPointsOfSale())
                {
                    // Asks the server for the entity row with this point of sale's id. GetData
                    // returns its name, or null on any failure, and then no entry can match.
                    var res = GetData(Settings.Default.IikoServer, Settings.Default.IikoLogin, Settings.Default.IikoPassword, "select * FROM entity where id ='" + pos.Id.ToString() + "'");
                    _logger.Info($"We have name of pos with id {pos.Id} = {res}", "FillTransactions");
                    foreach (var t in Settings.Default.Transactions)
                    {
                        var posname = t.Split('|')[0]; var tr = int.Parse(t.Split('|')[1]);
                        // Names are compared after trimming both sides, and the comparison is
                        // case-sensitive.
                        if (res?.Trim() == posname.Trim())
                        {
                            _logger.Info($"pos {posname} transaction {tr}", "FillTransactions");
                            Transactions.Add(pos.Id, tr);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Error("Error on fill transactions", e, "FillTransactions");
            }
        }

        /// <summary>
        /// Runs the SQL text against the server's maintenance page by GET and returns the
        /// Name.CustomValue of the first result row, or null on any error. The SQL is appended to
        /// the URL exactly as given.
        /// </summary>
        public static string GetData(string server, string login, string password, string sql)
        {
            var before = Thread.CurrentThread.CurrentCulture;
            try
            {
                var url = "http://" + server + "/resto/service/maintance/sql.jsp?sql=" + sql;
                _logger.Info("GET to URL: " + url, "GetData");
                _logger.Info("Request: " + sql, "GetData");
                // The thread culture is switched to ru-RU only for the duration of the request and
                // is restored in finally, whatever the outcome.
                var culture = new System.Globalization.CultureInfo("ru-RU");
                Thread.CurrentThread.CurrentCulture = culture;
                var request = WebRequest.Create(url);
                request.Headers.Add("Accept-Language", culture.Name);
                // The timeout is in milliseconds: 1000000 ms is about 16.7 minutes.
                request.Timeout = 1000000;
                var credentials = login + ":" + password;
                // Basic credentials are supplied twice: through the credential cache for a server
                // challenge, and as a ready Authorization header so the first request already
                // carries them.
                var cache = new CredentialCache { { new Uri(url), "Basic", new NetworkCredential(login, password) } };
                request.Credentials = cache;
                request.Headers.Add("Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials)));
                using (var response = request.GetResponse())
                {
                    if (response != null)
                    {
                        var receiveStream = response.GetResponseStream();
                        if (receiveStream != null)
                        {
                            string res;
                            using (var readStream = new StreamReader(receiveStream))
                            {
                                res = readStream.ReadToEnd();
                            }
                            _logger.Info("Response: " + res, "GetData");

                            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(Root));
                            Root result;
                            using (var reader = new StringReader(res))
                            {
                                result = serializer.Deserialize(reader) as Root;
                            }

                            // The reply is read in two passes: first the outer Root document, then
                            // the Xml string of its first row as an R record. An empty or missing
                            // result set makes the following steps throw, and the general catch
                            // then returns null.
                            if (result != null)
                            {
                                var rowXmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(R));
                                var row = result?.ResultSet?.Row.FirstOrDefault();
                                R entity;
                                using (var reader = new StringReader(row.Xml))
                                {
                                    entity = rowXmlSerializer.Deserialize(reader) as R;
                                }
                                return entity.Name.CustomValue;
                            }
                        }
                    }
                }
                return null;
            }
            catch (WebException e)
            {
                // For HTTP errors the server's error body, if there is one, is logged before
                // returning null. A failure while reading that body is logged separately so it
                // does not escape.
                _logger.Error("WebException on request", e, "GetData");
                try
                {
                    string responseBody = null;

                    if (e.Response != null)
                    {
                        using (var response = e.Response)
                        {
                            using (var stream = response.GetResponseStream())
                            {
                                if (stream != null)
                                {
                                    using (var reader = new StreamReader(stream))
                                    {
                                        responseBody = reader.ReadToEnd();
                                    }
                                }
                            }
                        }
                    }

                    _logger.Info("WebException response: " + responseBody, "GetData");
                }
                catch (Exception ex)
                {
                    _logger.Error("Error on read WebException response", ex, "GetData");
                }
                return null;
            }
            catch (Exception ex)
            {
                _logger.Error("Error on send request", ex, "GetData");
                return null;
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = before;
            }
        }

        /// <summary>
        /// Picks the transaction number for a till. It returns the configured default unless
        /// multiple transactions are enabled, the till is given and FillTransactions stored an
        /// entry for its id.
        /// </summary>
        public static int GetTransaction(this Data.Organization.IPointOfSale pos)
        {
            if (!Settings.Default.UseMultipleTransactions)
                return Settings.Default.DefaultTransaction;

            if (pos == null)
                return Settings.Default.DefaultTransaction;

            _logger.Info($"Conception {pos.Conception?.Name} code {pos.Conception?.Code} pos {pos.Id}", "GetTransaction");

            var transaction = Settings.Default.DefaultTransaction;

            if (Transactions != null && Transactions.ContainsKey(pos.Id))
                transaction = Transactions[pos.Id];

            _logger.Info($"Selected merchant is {transaction}", "GetTransaction");

            return transaction;
        }
    }
}
