using garraRio.FeePayment;
using Newtonsoft.Json;
using System;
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
            oItem.RequestString = "EMCU1373222";
            ProcessorHTTP oProcessorHTTP = new ProcessorHTTP();
            oProcessorHTTP.Process(oItem);
        }

        private static DataHTTPs GetItemProtocolData()
        {
            DataHTTP d = new DataHTTP();
            DataHTTPs ds = new DataHTTPs();

            d.ProtocolCd = "HTTP";
            string sURL = "http://203.0.113.19:7800/pa/XMLRequestSvr";
            d.ProtocolIdentifier = sURL;
            d.FileFolder = @"C:\FeePaymentXML\File\GetFee";
            d.RequestXMLLoc = @"C:\FeePaymentXML\GetFeeRequest.xml";
            d.TerminalCode = "PA";
            ds.AddData(d);
            return ds;
        }
    }
}
