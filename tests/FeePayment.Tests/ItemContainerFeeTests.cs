/*
 * Checks that ItemContainerFee.ToXML writes the item's error number and message and, under each
 * container, the errors attached to that container.
 */
using System.Xml;
using Xunit;

namespace garraRio.FeePayment.Tests
{
    public class ItemContainerFeeTests
    {
        [Fact]
        public void ToXML_CarriesTheErrorAndEachContainersErrors()
        {
            ItemContainerFee oItem = TestItems.NewItem("", "ZIMU1234567");
            DataContainerError objContainerError = new DataContainerError();
            // The error's DisplayType is never set here.
            objContainerError.DisplayValue = "Not through this service.<br>";
            ((DataContainers)oItem.ResponseData)[0].ContainerErrorInfos.AddData(objContainerError);
            oItem.ErrorNumber = ErrorNumberType.ErrorDetailDisplay;
            oItem.ErrorDescription = "No valid containers listed.  Please see details below.";

            XmlDocument objXMLDoc = new XmlDocument();
            objXMLDoc.LoadXml(oItem.ToXML());

            // ErrorDetailDisplay is written as its number, "2", not as its name.
            Assert.Equal("2", objXMLDoc.SelectSingleNode("/ContainerFeeInformation/ErrorNumber").InnerText);
            Assert.Equal(oItem.ErrorDescription, objXMLDoc.SelectSingleNode("/ContainerFeeInformation/ErrorMsg").InnerText);
            XmlNode objContainer = objXMLDoc.SelectSingleNode("/ContainerFeeInformation/Containers/Container");
            Assert.Equal("ZIMU1234567", objContainer.SelectSingleNode("ContainerNumber").InnerText);
            // Label therefore comes from a new DataContainerError's default DisplayType.
            Assert.Equal("Label", objContainer.SelectSingleNode("Errors/Error/DisplayType").InnerText);
            Assert.Equal("Not through this service.<br>", objContainer.SelectSingleNode("Errors/Error/DisplayValue").InnerText);
        }
    }
}
