using System;
using System.Configuration;
using System.IO;

namespace garraRio.FeePayment.Tests
{
    /// <summary>
    /// Items as Program.Main builds them, for the processors under test.
    /// </summary>
    static class TestItems
    {
        /// <summary>
        /// One HTTP entry for terminal PA and one container per number. With no numbers the
        /// response data stays empty.
        /// </summary>
        public static ItemContainerFee NewItem(string sURL, params string[] arrContainerNumbers)
        {
            DataHTTP objProtocolData = new DataHTTP();
            DataHTTPs objProtocolDatas = new DataHTTPs();
            ItemContainerFee oItem = new ItemContainerFee();

            objProtocolData.ProtocolIdentifier = sURL;
            // Resolved against the test output folder, so GetFeeRequest.xml has to be copied
            // there.
            objProtocolData.RequestXMLLoc = Path.Combine(AppContext.BaseDirectory, "GetFeeRequest.xml");
            objProtocolData.TerminalCode = "PA";
            objProtocolDatas.AddData(objProtocolData);
            oItem.ProtocolData = objProtocolDatas;
            oItem.TerminalID = 1;
            foreach (string sContainerNumber in arrContainerNumbers)
            {
                oItem.ResponseData.AddData(new DataContainer(sContainerNumber));
            }
            return oItem;
        }

        /// <summary>
        /// An item that also has the CA connection string, for the processors that check its containers there.
        /// </summary>
        public static ItemContainerFee NewCheckedItem(string sURL, params string[] arrContainerNumbers)
        {
            ItemContainerFee oItem = NewItem(sURL, arrContainerNumbers);
            // Throws if the config has no CA connection string.
            oItem.ConnectionString = ConfigurationManager.ConnectionStrings["CA"].ConnectionString;
            return oItem;
        }

        /// <summary>
        /// The next processor of a chain: notes that it was reached.
        /// </summary>
        public class NextProcessor : Processor
        {
            public bool bReached;

            public void Process(IItem item)
            {
                // Tests read this flag to see that the chain passed the item on.
                bReached = true;
            }
        }
    }
}
