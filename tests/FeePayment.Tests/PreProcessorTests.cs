/*
 * Runs PrePBuildXML and PrePCheckContainer with a TestItems.NextProcessor as the next link, so
 * each test can see whether the chain went on. A container with any entry in ContainerErrorInfos
 * stays out of the request. When no container is left, the item gets ErrorDetailDisplay and a
 * fixed message. The check tests use NewCheckedItem so the item carries the CA connection string.
 */
using System.Linq;
using System.Xml;
using Xunit;

namespace garraRio.FeePayment.Tests
{
    public class PreProcessorTests
    {
        #region PrePBuildXML

        [Fact]
        public void BuildXML_PutsOnlyContainersWithoutErrorsIntoTheRequestBody()
        {
            ItemContainerFee oItem = TestItems.NewItem("", "EMCU1373222", "ZIMU1234567");
            ((DataContainers)oItem.ResponseData)[1].ContainerErrorInfos.AddData(new DataContainerError());
            TestItems.NextProcessor objNext = new TestItems.NextProcessor();

            new PrePBuildXML(objNext).Process(oItem);

            XmlDocument objXMLDoc = new XmlDocument();
            objXMLDoc.LoadXml(oItem.RequestString);
            Assert.Equal(ErrorNumberType.Success, oItem.ErrorNumber);
            // RecipientID and RecipientName both carry the TerminalCode "PA" that
            // TestItems.NewItem sets.
            Assert.Equal("PA", objXMLDoc.SelectSingleNode("descendant::RecipientID").InnerText);
            Assert.Equal("PA", objXMLDoc.SelectSingleNode("descendant::RecipientName").InnerText);
            // Comparing the whole sequence checks both which containers are listed and how many.
            Assert.Equal(new[] { "EMCU1373222" }, objXMLDoc.SelectNodes("descendant::Body/ContainerNumber").Cast<XmlNode>().Select(o => o.InnerText));
            Assert.True(objNext.bReached);
        }

        [Fact]
        public void BuildXML_WithNoValidContainer_AsksToSeeTheDetails()
        {
            ItemContainerFee oItem = TestItems.NewItem("", "ZIMU1234567");
            ((DataContainers)oItem.ResponseData)[0].ContainerErrorInfos.AddData(new DataContainerError());

            new PrePBuildXML(new TestItems.NextProcessor()).Process(oItem);

            Assert.Equal(ErrorNumberType.ErrorDetailDisplay, oItem.ErrorNumber);
            Assert.Equal("No valid containers listed.  Please see details below.", oItem.ErrorDescription);
            // RequestString stays empty, so no request is built when every container has an error.
            Assert.Equal("", oItem.RequestString);
        }

        #endregion

        #region PrePCheckContainer, through the SQL Server stand-in and PostgreSQL

        [Fact]
        public void CheckContainer_MarksTheContainerOfAListedSCAC_AndPassesTheOther()
        {
            // Per the test name, ZIMU1234567 is the container of a listed SCAC and EMCU1373222 is
            // not, and their order fixes the indexes used below.
            ItemContainerFee oItem = TestItems.NewCheckedItem("", "ZIMU1234567", "EMCU1373222");
            TestItems.NextProcessor objNext = new TestItems.NextProcessor();

            new PrePCheckContainer(objNext).Process(oItem);

            DataContainers objContainers = (DataContainers)oItem.ResponseData;
            Assert.Equal(ErrorNumberType.Success, oItem.ErrorNumber);
            Assert.True(objContainers[0].NotAllowedByTerminal);
            Assert.Equal(ErrorDisplayType.Label, objContainers[0].ContainerErrorInfos[0].DisplayType);
            // The error text names the container it belongs to.
            Assert.Contains("ZIMU1234567", objContainers[0].ContainerErrorInfos[0].DisplayValue);
            Assert.False(objContainers[1].NotAllowedByTerminal);
            Assert.Equal(0, objContainers[1].ContainerErrorInfos.Count);
            // The chain goes on while at least one container passes.
            Assert.True(objNext.bReached);
        }

        [Fact]
        public void CheckContainer_WithNoContainerPassing_AsksToSeeTheDetails()
        {
            ItemContainerFee oItem = TestItems.NewCheckedItem("", "ZIMU1234567");

            new PrePCheckContainer(new TestItems.NextProcessor()).Process(oItem);

            Assert.Equal(ErrorNumberType.ErrorDetailDisplay, oItem.ErrorNumber);
            Assert.Equal("No valid containers listed.  Please see details below.", oItem.ErrorDescription);
            // Exactly one error is recorded for the container.
            Assert.Equal(1, ((DataContainers)oItem.ResponseData)[0].ContainerErrorInfos.Count);
        }

        #endregion
    }
}
