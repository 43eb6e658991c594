/*
 * Checks what ProcessorHTTPConnect records when nothing listens at the item's URL: the error
 * number, a message naming the terminal code, and a log file in ServiceLogPath that starts with
 * the request.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace garraRio.FeePayment.Tests
{
    public class ProcessorHTTPConnectTests
    {
        [Fact]
        public void HTTPConnect_WhenNothingAnswers_ReportsTheTerminal_AndLogsInServiceLogPath()
        {
            // Binding port 0 lets the system pick a free port, and stopping at once leaves nothing
            // listening on it, so the connection is refused.
            TcpListener objListener = new TcpListener(IPAddress.Loopback, 0);
            objListener.Start();
            int iClosedPort = ((IPEndPoint)objListener.LocalEndpoint).Port;
            objListener.Stop();
            ItemContainerFee oItem = TestItems.NewItem("http://127.0.0.1:" + iClosedPort + "/pa/XMLRequestSvr", "EMCU1373222");
            // A random account id makes the FEE_<id>_1_ name unique, so files from earlier runs in
            // ServiceLogPath do not match.
            oItem.AccountId = new Random().Next(1000, int.MaxValue);
            oItem.RequestString = "<GetFeeRequest />";

            new ProcessorHTTPConnect().Process(oItem);

            Assert.Equal(ErrorNumberType.ErrorDetailDisplay, oItem.ErrorNumber);
            // PA is the TerminalCode that NewItem sets.
            Assert.StartsWith("The server at PA is not responding.", oItem.ErrorDescription);
            string sLogFile = Assert.Single(Directory.GetFiles(ConfigurationManager.AppSettings["ServiceLogPath"], "FEE_" + oItem.AccountId + "_1_*.txt"));
            Assert.StartsWith("<GetFeeRequest />", File.ReadAllText(sLogFile));
        }
    }
}
