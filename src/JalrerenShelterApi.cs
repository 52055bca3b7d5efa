/*
 * Talks to the hotel interface by exchanging XML over HTTP: FindGuests checks a room, Pay posts a
 * charge with the receipt content, Return deletes a transaction and GetFolioByCard resolves a
 * guest card. Each builds a REQUEST with a function name and PARAMETERS and hands it to Send. Send
 * signs the request with the configured keys, serializes it, POSTs it to the configured server and
 * parses the reply as RESPONSE. An ERRORCODE of "0" means success; any other code is thrown as an
 * exception carrying ERRORTEXT, and each public call logs and rethrows its errors.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using Resto.Front.Api.TorlaTro.Logger;
using Resto.Front.Api.TorlaTro.Properties;

namespace Resto.Front.Api.TorlaTro
{
    public static class JalrerenShelterApi
    {
        private static readonly PluginLogger _logger = new PluginLogger("JalrerenShelterApi");
        /// <summary>
        /// Maps between the two numbering forms by XOR with a fixed constant parsed from hex. XOR
        /// is its own inverse, so GetIdent is the same operation and GetFolio(GetFolio(x)) returns
        /// x.
        /// </summary>
        public static int GetFolio(int ident)
        {
            var pool = Convert.ToUInt32("04000000", 16);
            return (int)(ident ^ pool);
        }

        public static int GetIdent(int folio)
        {
            return GetFolio(folio);
        }

        public static GUESTS FindGuests(int number, decimal cost, int transactionId)
        {
            try
            {
                var findRequest = new REQUEST();
                findRequest.FUNCNAME = "HOTELINTERFACE_CHECKROOMINFO";
                findRequest.PARAMETERS = new PARAMETERS();
                findRequest.PARAMETERS.UNITNUM = Settings.Default.UnitNum;
                findRequest.PARAMETERS.TRANSACTIONID = transactionId.ToString();
                // Cost is formatted in the current culture and its decimal separator is swapped
                // for a dot, so 1500,50 under a comma culture becomes "1500.50".
                findRequest.PARAMETERS.COST = cost.ToString(CultureInfo.CurrentCulture).Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
                findRequest.PARAMETERS.ROOM = number.ToString();
                // Send returns null on transport or parse failure. Reading ERRORCODE then throws a
                // NullReferenceException, which is logged and rethrown like a server error.
                var response = Send(findRequest);
                if (response.ERRORCODE == "0")
                {
                    return response.RESULTS.GUESTS;
                }

                throw new Exception(response.ERRORTEXT);
            }
            catch (Exception e)
            {
                _logger.Error("Error on find guests", e, "FindGuests");
                throw;
            }
        }

        public static RESPONSE Pay(string ident, decimal cost, string cheque, int waiter, int cashier, int guests, int transactionId, CHECKDATA data)
        {
            try
            {
                // Waiter, cashier and guest count are sent as numbers, and the ident is sent as
                // IDENT unchanged.
                var payRequest = new REQUEST();
                payRequest.FUNCNAME = "HOTELINTERFACE_INVOKETRANSACTION";
                payRequest.PARAMETERS = new PARAMETERS();
                payRequest.PARAMETERS.UNITNUM = Settings.Default.UnitNum;
                payRequest.PARAMETERS.TRANSACTIONID = transactionId.ToString();
                payRequest.PARAMETERS.COST = cost.ToString(CultureInfo.CurrentCulture).Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
                payRequest.PARAMETERS.IDENT = ident;
                payRequest.PARAMETERS.CHECKNUM = cheque;
                payRequest.PARAMETERS.WAITERNUM = waiter;
                payRequest.PARAMETERS.KASSIRNUM = cashier;
                payRequest.PARAMETERS.GUESTS = guests;
                payRequest.PARAMETERS.CHECKCONTENT = new CHECKCONTENT();
                payRequest.PARAMETERS.CHECKCONTENT.CHECK = new CHECK();
                // The cash server, restaurant and station codes are fixed at "1". The generation
                // time is local time in the same pattern as the check dates.
                payRequest.PARAMETERS.CHECKCONTENT.CHECK.Cashservername = "1";
                payRequest.PARAMETERS.CHECKCONTENT.CHECK.Generateddatetime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                payRequest.PARAMETERS.CHECKCONTENT.CHECK.Restaurantcode = "1";
                payRequest.PARAMETERS.CHECKCONTENT.CHECK.Stationcode = "1";
                payRequest.PARAMETERS.CHECKCONTENT.CHECK.CHECKDATA = data;

                var response = Send(payRequest);

                if (response.ERRORCODE == "0")
                {
                    return response;
                }

                throw new Exception(response.ERRORTEXT);
            }
            catch (Exception e)
            {
                _logger.Error("Error on pay", e, "Pay");
                throw;
            }
        }

        public static RESPONSE Return(string ident, decimal cost, string cheque, int transactionId)
        {
            try
            {
                var returnRequest = new REQUEST();
                returnRequest.FUNCNAME = "HOTELINTERFACE_DELETETRANSACTION";
                returnRequest.PARAMETERS = new PARAMETERS();
                returnRequest.PARAMETERS.UNITNUM = Settings.Default.UnitNum;
                returnRequest.PARAMETERS.TRANSACTIONID = transactionId.ToString();
                returnRequest.PARAMETERS.COST = cost.ToString(CultureInfo.CurrentCulture).Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
                // For a return the identifier goes into FOLIO, not IDENT as in Pay. No waiter,
                // cashier, guest count or check content is set.
                returnRequest.PARAMETERS.FOLIO = ident;
                returnRequest.PARAMETERS.CHECKNUM = cheque;
                var response = Send(returnRequest);
                if (response.ERRORCODE == "0")
                {
                    return response;
                }

                throw new Exception(response.ERRORTEXT);
            }
            catch (Exception e)
            {
                _logger.Error("Error on return", e, "Return");
                throw;
            }
        }

        /// <summary>
        /// Never throws: every failure is logged and yields null, which callers must check before
        /// use.
        /// </summary>
        private static RESPONSE Send(REQUEST request)
        {
            var server = Settings.Default.Server;
            try
            {
                request.PUBLICKEY = Settings.Default.PublicKey;

                // SECRETKEY is the MD5 hex of the private key followed by the public key,
                // recomputed on each call.
                request.SECRETKEY = Hash(Settings.Default.PrivateKey + Settings.Default.PublicKey);

                using (var client = new WebClient())
                {
                    // UTF-8 is set so that non-ASCII names in the check survive the upload and the
                    // reply is decoded the same way.
                    client.Encoding = Encoding.UTF8;
                    var data = ToXml(request);
                    _logger.Info("POST to URL: " + server, "Send");
                    // The computed secret is masked in the logged request text.
                    _logger.Info("Request: " + data?.Replace(request.SECRETKEY, "***"), "Send");
                    // UploadString sends the XML as the POST body and returns the reply body as a
                    // string.
                    var result = client.UploadString(server, data);
                    _logger.Info("Response: " + result, "Send");
                    return FromXml<RESPONSE>(result);
                }
            }
            catch (WebException e)
            {
                // An HTTP error status arrives as a WebException. Its body is read and logged, and
                // then null is returned.
                _logger.Error("WebException on request", e, "Send");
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

                    _logger.Info("WebException response: " + responseBody, "Send");
                }
                catch (Exception ex)
                {
                    _logger.Error("Error on read WebException response", ex, "Send");
                }
            }
            catch (Exception e)
            {
                _logger.Error("Error on send request", e, "Send");
            }

            return null;
        }

        /// <summary>
        /// Serializes by the object's runtime type. If serialization fails it logs the error and
        /// returns null, and Send then fails at the upload step.
        /// </summary>
        private static string ToXml(object obj)
        {
            try
            {
                var serializer = new XmlSerializer(obj.GetType());
                var stringBuilder = new StringBuilder();

                using (var stringWriter = new StringWriter(stringBuilder))
                {
                    serializer.Serialize(stringWriter, obj);
                }

                return stringBuilder.ToString();
            }
            catch (Exception e)
            {
                _logger.Error("Error on serialize request to XML", e, "ToXml");
            }

            return null;
        }

        /// <summary>
        /// Returns null, the class default, when the text is null or is not a valid T document.
        /// </summary>
        private static T FromXml<T>(string data) where T : class
        {
            try
            {
                var serializer = new XmlSerializer(typeof(T));
                using (var reader = new StringReader(data))
                {
                    return serializer.Deserialize(reader) as T;
                }
            }
            catch (Exception e)
            {
                _logger.Error("Error on deserialize response from XML", e, "FromXml");
            }

            return default(T);
        }

        /// <summary>
        /// Produces the lowercase hex MD5 digest, two characters per byte, so the result is always
        /// 32 characters long.
        /// </summary>
        private static string Hash(string data)
        {
            var bytes = Encoding.UTF8.GetBytes(data);
            byte[] md5Bytes;
            using (var md5 = MD5.Create())
            {
                md5Bytes = md5.ComputeHash(bytes);
            }

            var result = "";
            foreach (var c in md5Bytes)
            {
                result += c.ToString("x2");
            }
            return result;
        }

        /// <summary>
        /// Looks up a guest by card track and returns the first RECORD of the result set, or null
        /// when that set is empty. Unit number and transaction id are not set for this call.
        /// </summary>
        internal static RECORD GetFolioByCard(string cardNumber)
        {
            try
            {
                var findRequest = new REQUEST();
                findRequest.FUNCNAME = "GUEST_IDENTIFIERS";
                findRequest.PARAMETERS = new PARAMETERS();
                findRequest.PARAMETERS.TRACK = cardNumber;
                findRequest.PARAMETERS.ACTION = "GET_GUEST_IDENT_INFO";
                var response = Send(findRequest);
                if (response.ERRORCODE == "0")
                {
                    // A success code whose RESULTS or RECORDSET chain is missing throws on
                    // dereference; that error is logged and rethrown.
                    return response.RESULTS.GUEST_IDENTIFIERS.RECORDSET.RECORD.FirstOrDefault();
                }

                throw new Exception(response.ERRORTEXT);
            }
            catch (Exception e)
            {
                _logger.Error("Error on get folio by card", e, "GetFolioByCard");
                throw;
            }
        }
    }
}
