/*
 * Console harness that builds a container-fee item for one container number at terminal 1 and
 * attaches HTTP protocol settings read from the config file. It runs ProcessorHTTP and prints both
 * the JSON result and the item's XML.
 */
using garraRio.FeePayment;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.IO;
using System.Xml.Serialization;

namespace garraRio.FeePayment
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            IItem oItem = new ItemContainerFee();
            oItem.ProtocolDataSecond = GetItemProtocolData();
            oItem.ProtocolCd = "HTTP";
            oItem.ProtocolData = GetItemProtocolData();
            // The container number goes into RequestString and is also copied into ResponseData as
            // the container list. PrePBuildXML later replaces RequestString with the generated
            // XML.
            oItem.RequestString = "EMCU1373222";
            oItem.ResponseData.AddData(new DataContainer(oItem.RequestString));
            oItem.ConnectionString = ConfigurationManager.ConnectionStrings["CA"].ConnectionString;
            oItem.TerminalID = 1;
            ProcessorHTTP oProcessorHTTP = new ProcessorHTTP();
            Console.WriteLine(oProcessorHTTP.Process(oItem));
            Console.WriteLine(oItem.ToXML());
        }

        /// <summary>
        /// Builds a new DataHTTPs on each call, so ProtocolData and ProtocolDataSecond do not share
        /// an entry.
        /// </summary>
        private static DataHTTPs GetItemProtocolData()
        {
            DataHTTP d = new DataHTTP();
            DataHTTPs ds = new DataHTTPs();

            d.ProtocolCd = "HTTP";
            string sURL = ConfigurationManager.AppSettings["FeeServerURL"];
            d.ProtocolIdentifier = sURL;
            d.FileFolder = @"C:\FeePaymentXML\File\GetFee";
            // The request template path is resolved relative to the application's base directory.
            d.RequestXMLLoc = Path.Combine(AppContext.BaseDirectory, ConfigurationManager.AppSettings["RequestXMLLoc"]);
            d.TerminalCode = "PA";
            ds.AddData(d);
            return ds;
        }
    }
}
