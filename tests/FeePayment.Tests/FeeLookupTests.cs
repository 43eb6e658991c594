/*
 * Tests the fee lookup end to end. One test runs the built FeePayment program in a separate dotnet
 * process and checks its two output lines and its log. Two tests call ProcessorHTTP.Process
 * directly on items from TestItems, at the fee server URL in the test configuration, and compare
 * the JSON string it returns. Each expected JSON is compared as one whole string, so key names,
 * key order, amount format and fee order are all fixed by these tests.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Xml;
using Xunit;

namespace garraRio.FeePayment.Tests
{
    public class FeeLookupTests
    {
        /// <summary>
        /// The service's whole job as Main runs it, in its own process with its own App.config,
        /// through the SQL Server and terminal fee server stand-ins.
        /// </summary>
        [Fact]
        public void Main_PrintsTheFeesOfItsContainer_FromTheTerminalAndFeeCodeMaster()
        {
            // A new temporary directory is the child's working directory, so the Logs folder it
            // writes holds only this run's files and Assert.Single below can find exactly one.
            string sWorkDir = Directory.CreateTempSubdirectory("FeePayment").FullName;
            // The child runs the FeePayment.dll that sits beside the test assembly.
            ProcessStartInfo objStart = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "FeePayment.dll"));
            objStart.WorkingDirectory = sWorkDir;
            objStart.RedirectStandardOutput = true;

            string[] arrLines;
            using (Process objProcess = Process.Start(objStart))
            {
                // Reading all output before WaitForExit keeps the child from blocking on a full
                // output pipe. TrimEntries strips a trailing '\r' and RemoveEmptyEntries drops
                // blank lines, so arrLines[0] is the JSON line and arrLines[1] the XML line.
                arrLines = objProcess.StandardOutput.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                objProcess.WaitForExit();
            }

            // The amounts keep two decimals, as 100.00 rather than 100.
            Assert.Equal("{\"ChargesFees\":[{\"ContainerNumber\":\"EMCU1373222\",\"ContainerFee\":["
                + "{\"fee-code\":\"4I\",\"fee-description\":\"Day 1 Demurrage\",\"fee-amount\":100.00,\"fee-status\":\"DUE\"},"
                + "{\"fee-code\":\"TMF\",\"fee-description\":\"Traffic Mitigation Fee\",\"fee-amount\":72.50,\"fee-status\":\"DUE\"},"
                + "{\"fee-code\":\"OTF\",\"fee-description\":\"Chassis Flip\",\"fee-amount\":45.00,\"fee-status\":\"DUE\"},"
                + "{\"fee-code\":\"4I1\",\"fee-description\":\"Day 2 Demurrage\",\"fee-amount\":200.00,\"fee-status\":\"DUE\"},"
                + "{\"fee-code\":\"4I2\",\"fee-description\":\"Day 3 Demurrage\",\"fee-amount\":350.00,\"fee-status\":\"DUE\"}]}]}", arrLines[0]);
            XmlDocument objXMLDoc = new XmlDocument();
            // The second printed line is the item's XML, and an ErrorNumber of "0" means no error
            // was recorded.
            objXMLDoc.LoadXml(arrLines[1]);
            Assert.Equal("0", objXMLDoc.SelectSingleNode("/ContainerFeeInformation/ErrorNumber").InnerText);
            // The file name follows the same FEE_<AccountId>_1_ pattern that
            // ProcessorHTTPConnectTests builds, which here means account 0. Assert.Single fails on
            // no match and on several matches.
            string sLog = File.ReadAllText(Assert.Single(Directory.GetFiles(Path.Combine(sWorkDir, "Logs"), "FEE_0_1_*.txt")));
            Assert.Contains("<Body><ContainerNumber>EMCU1373222</ContainerNumber></Body>", sLog);
            // The log holds both the request and the terminal's answer, and the answer's SenderID
            // PA is the request's RecipientID echoed back.
            Assert.Contains("<GetChargesResponse><Header><SenderID>PA</SenderID>", sLog);
            Directory.Delete(sWorkDir, true);
        }

        /// <summary>
        /// Two containers in one request each get their own list: CMAU5520177 has Day 3 Demurrage
        /// at 80.00 without Day 1 or Day 2, and HLXU9031546 has just 4I and EXM.
        /// </summary>
        [Fact]
        public void Process_KeepsEachFee_OfDaysWithoutADemurrageLineOrWithTwo()
        {
            string sResMesg = new ProcessorHTTP().Process(TestItems.NewCheckedItem(ConfigurationManager.AppSettings["FeeServerURL"], "CMAU5520177", "HLXU9031546"));

            Assert.Equal("{\"ChargesFees\":[{\"ContainerNumber\":\"CMAU5520177\",\"ContainerFee\":["
                + "{\"fee-code\":\"TMF\",\"fee-description\":\"Traffic Mitigation Fee\",\"fee-amount\":72.50,\"fee-status\":\"DUE\"},"
                + "{\"fee-code\":\"OTF\",\"fee-description\":\"Chassis Flip\",\"fee-amount\":45.00,\"fee-status\":\"DUE\"},"
                + "{\"fee-code\":\"4I2\",\"fee-description\":\"Day 3 Demurrage\",\"fee-amount\":80.00,\"fee-status\":\"DUE\"}]},"
                + "{\"ContainerNumber\":\"HLXU9031546\",\"ContainerFee\":["
                + "{\"fee-code\":\"4I\",\"fee-description\":\"Day 1 Demurrage\",\"fee-amount\":75.00,\"fee-status\":\"DUE\"},"
                + "{\"fee-code\":\"EXM\",\"fee-description\":\"Customs Exam Fee\",\"fee-amount\":350.00,\"fee-status\":\"DUE\"}]}]}", sResMesg);
        }

        [Fact]
        public void Process_WhenTheAnswerCannotBeRead_ReportsAnError()
        {
            ItemContainerFee oItem = TestItems.NewCheckedItem(ConfigurationManager.AppSettings["FeeServerURL"], "OOLU7265810");

            // The test expects the failure in three places: an empty result, ErrorNumber set to
            // Error, and a fixed description ending in <br>.
            Assert.Equal("", new ProcessorHTTP().Process(oItem));
            Assert.Equal(ErrorNumberType.Error, oItem.ErrorNumber);
            Assert.Equal("Error when processing data.<br>", oItem.ErrorDescription);
        }
    }
}
