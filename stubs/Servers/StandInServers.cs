// Stand-in for the two servers that the plug-in talks to and that can't be had here: the hotel
// interface (POST of a signed REQUEST, Settings.Server) and the restaurant back-office
// (GET /resto/service/maintance/sql.jsp, Settings.IikoServer). Written from the plug-in's calls;
// it answers from data.xml and keeps in memory the charges that it posts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

namespace Servers
{
    /// <summary>A charge posted to a guest's room under a check number.</summary>
    public sealed class Charge
    {
        public string Ident { get; set; }
        public string CheckNumber { get; set; }
        public string Cost { get; set; }
        public XElement CheckContent { get; set; }
    }

    public sealed class StandInServers : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly XElement data;

        public StandInServers(string address, string dataFile)
        {
            data = XElement.Load(dataFile);
            listener.Prefixes.Add(address);
        }

        public List<Charge> Charges { get; } = new List<Charge>();

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose() => listener.Close();

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }

                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    context.Response.StatusCode = 500;
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            string answer;
            if (request.HttpMethod == "GET" && request.Url.AbsolutePath.EndsWith("/resto/service/maintance/sql.jsp"))
            {
                var backOffice = data.Element("backOffice");
                var login = (string)backOffice.Attribute("login") + ":" + (string)backOffice.Attribute("password");
                if (request.Headers["Authorization"] != "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(login)))
                {
                    context.Response.StatusCode = 401;
                    return;
                }
                answer = BackOffice(request.QueryString["sql"]);
            }
            else if (request.HttpMethod == "POST")
            {
                // The REQUEST declares utf-16, but the plug-in sends it as UTF-8 text.
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    answer = Hotel(XElement.Parse(reader.ReadToEnd())).ToString();
                }
            }
            else
            {
                context.Response.StatusCode = 404;
                return;
            }

            var bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>The entity's name, for "select * FROM entity where id ='…'"; none: an empty resultSet.</summary>
        private string BackOffice(string sql)
        {
            var match = Regex.Match(sql ?? "", @"^select \* FROM entity where id ='([^']*)'$", RegexOptions.IgnoreCase);
            var resultSet = new XElement("resultSet");
            var entity = data.Element("pointsOfSale").Elements()
                .FirstOrDefault(pos => match.Success && string.Equals((string)pos.Attribute("id"), match.Groups[1].Value, StringComparison.OrdinalIgnoreCase));
            if (entity != null)
            {
                var xml = new XElement("r", new XElement("name", new XElement("customValue", (string)entity.Attribute("name"))));
                resultSet.Add(new XElement("row", new XElement("id", (string)entity.Attribute("id")), new XElement("xml", xml.ToString(SaveOptions.DisableFormatting))));
            }
            return new XElement("root", new XElement("query", sql), resultSet).ToString();
        }

        private XElement Hotel(XElement request)
        {
            var parameters = request.Element("PARAMETERS");
            string Parameter(string name) => (string)parameters?.Element(name);

            var hotel = data.Element("hotel");
            var publicKey = (string)hotel.Attribute("publicKey");
            if ((string)request.Attribute("PUBLICKEY") != publicKey || (string)request.Attribute("SECRETKEY") != Md5((string)hotel.Attribute("privateKey") + publicKey))
                return Response("1", "Wrong public or secret key");

            var guests = data.Element("guests").Elements().ToList();
            switch ((string)request.Element("FUNCNAME"))
            {
                case "HOTELINTERFACE_CHECKROOMINFO":
                    var records = guests.Where(guest => (string)guest.Attribute("room") == Parameter("ROOM"))
                        .Select(guest => new XElement("RECORD", new XElement("NAME", (string)guest.Attribute("name")), new XElement("IDENT", Ident(guest)), new XElement("FOLIO", (string)guest.Attribute("folio"))));
                    return Response("0", null, new XElement("GUESTS", new XElement("RECORDSET", records)));

                case "GUEST_IDENTIFIERS" when Parameter("ACTION") == "GET_GUEST_IDENT_INFO":
                    var cardHolder = guests.FirstOrDefault(guest => (string)guest.Attribute("card") == Parameter("TRACK"));
                    if (cardHolder == null)
                        return Response("2", "Unknown card");
                    return Response("0", null, new XElement("GUEST_IDENTIFIERS", new XElement("RECORDSET", new XElement("RECORD", new XElement("FOLIO", (string)cardHolder.Attribute("folio"))))));

                case "HOTELINTERFACE_INVOKETRANSACTION":
                    var payer = guests.FirstOrDefault(guest => Ident(guest) == Parameter("IDENT"));
                    if (payer == null)
                        return Response("3", "Unknown guest");
                    var charge = new Charge { Ident = Parameter("IDENT"), CheckNumber = Parameter("CHECKNUM"), Cost = Parameter("COST"), CheckContent = parameters.Element("CHECKCONTENT") };
                    Charges.Add(charge);
                    Console.WriteLine($"Posted {charge.Cost} to {(string)payer.Attribute("name")}, room {(string)payer.Attribute("room")}, under check {charge.CheckNumber}");
                    return Response("0", null);

                case "HOTELINTERFACE_DELETETRANSACTION":
                    // A reversal names the guest in FOLIO by the value that was posted as IDENT.
                    var posted = Charges.FirstOrDefault(c => c.Ident == Parameter("FOLIO") && c.CheckNumber == Parameter("CHECKNUM"));
                    if (posted == null)
                        return Response("4", "No such charge");
                    Charges.Remove(posted);
                    Console.WriteLine($"Removed {posted.Cost} under check {posted.CheckNumber}");
                    return Response("0", null);

                default:
                    return Response("5", "Unknown function");
            }
        }

        /// <summary>The guest's ident: the folio with the bit 0x04000000 flipped.</summary>
        private static string Ident(XElement guest) => ((int)guest.Attribute("folio") ^ 0x04000000).ToString();

        private static string Md5(string text)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }

        private static XElement Response(string errorCode, string errorText, XElement results = null)
        {
            return new XElement("RESPONSE",
                new XElement("DATETIME", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")),
                new XElement("ERRORCODE", errorCode),
                errorText == null ? null : new XElement("ERRORTEXT", errorText),
                results == null ? null : new XElement("RESULTS", results));
        }
    }
}
