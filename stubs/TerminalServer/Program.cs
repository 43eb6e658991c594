// Stand-in for the terminal's fee server, which cannot be had here: a small HTTP server on 127.0.0.1:7800 that
// answers the FeePayment service's request XML (POST /pa/XMLRequestSvr) with a GetChargesResponse: one Container
// for each requested ContainerNumber, with its charges from the data file, or with an Error when it holds none.
// Usage: TerminalServer [data file, Containers.xml beside the program by default]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace garraRio.FeePayment.Stubs
{
    static class Program
    {
        static void Main(string[] args)
        {
            string sDataFile = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "Containers.xml");
            XDocument objData = XDocument.Load(sDataFile);

            HttpListener objListener = new HttpListener();
            objListener.Prefixes.Add("http://127.0.0.1:7800/pa/XMLRequestSvr/");
            objListener.Start();
            Console.WriteLine("Terminal fee server stand-in listening on http://127.0.0.1:7800/pa/XMLRequestSvr");
            while (true)
            {
                Answer(objListener.GetContext(), objData);
            }
        }

        /// <summary>
        /// Answers one request with its GetChargesResponse, or with an error status.
        /// </summary>
        private static void Answer(HttpListenerContext objContext, XDocument objData)
        {
            HttpListenerResponse objResponse = objContext.Response;
            XDocument objRequest;
            try
            {
                objRequest = XDocument.Load(objContext.Request.InputStream);
            }
            catch (XmlException)
            {
                objResponse.StatusCode = (int)HttpStatusCode.BadRequest;
                objResponse.Close();
                return;
            }

            string sTerminal = (string)objRequest.Descendants("RecipientID").FirstOrDefault();
            XElement objBody = new XElement("Body");
            foreach (string sNumber in objRequest.Descendants("Body").Elements("ContainerNumber").Select(o => o.Value))
            {
                XElement objStored = objData.Root.Elements("Container").FirstOrDefault(o => (string)o.Element("ContainerNumber") == sNumber);
                objBody.Add(objStored ?? new XElement("Container",
                    new XElement("ContainerNumber", sNumber),
                    new XElement("Error", "Y"),
                    new XElement("ErrorDescription", "Container " + sNumber + " is not known at terminal " + sTerminal + ".")));
            }
            XElement objAnswer = new XElement("GetChargesResponse",
                new XElement("Header", new XElement("SenderID", sTerminal), new XElement("SenderName", sTerminal)),
                objBody);

            byte[] arrAnswer = Encoding.UTF8.GetBytes(objAnswer.ToString(SaveOptions.DisableFormatting));
            objResponse.ContentType = "text/xml; charset=utf-8";
            objResponse.OutputStream.Write(arrAnswer);
            objResponse.Close();
        }
    }
}
