/*
 * Pipeline stage that builds the outbound request XML for an item that is still in the Success
 * state, then forwards the item. It loads a template file and copies the terminal code into it. It
 * then adds one ContainerNumber element under Body for each container that has no recorded errors.
 * The errors come from the earlier check stage. If no container qualifies, the item is marked
 * ErrorDetailDisplay, and the next stage then skips it.
 */
using System;
using System.Xml;

namespace garraRio.FeePayment
{
    public class PrePBuildXML : PProcessor
    {
        public PrePBuildXML(Processor pp) : base(pp) { }

        public override void Process(IItem item)
        {
            // A failed item skips both the build and the forwarding.
            if(item.ErrorNumber == ErrorNumberType.Success)
            {
                BuildXML(item);

                base.Process(item);
            }
        }

        private void BuildXML(IItem item)
        {
            XmlDocument objXMLDoc = new XmlDocument();
            DataHTTP objProtocolData = null;
            XmlElement objXMLElemRoot = null;
            XmlNode objXMLNodeBody = null;
            XmlNode objXMLNodeNew = null;
            DataContainers objContainers = null;
            int iContainerTotal = 0;
            int iValidContainerTotal = 0;

            try
            {
                // Only the first protocol entry is used, and the cast requires ProtocolData to be
                // a DataHTTPs.
                objProtocolData = ((DataHTTPs)item.ProtocolData)[0];

                objXMLDoc.Load(objProtocolData.RequestXMLLoc);  // load XML request standard format.
                // If the template lacks either element, SelectSingleNode returns null, and the
                // exception lands in the catch.
                objXMLDoc.SelectSingleNode("descendant::RecipientID").InnerText = objProtocolData.TerminalCode;
                objXMLDoc.SelectSingleNode("descendant::RecipientName").InnerText = objProtocolData.TerminalCode;

                objXMLElemRoot = objXMLDoc.DocumentElement; // get root element.
                objXMLNodeBody = objXMLElemRoot.SelectSingleNode("descendant::Body");  // get body element.

                objContainers = (DataContainers)item.ResponseData;
                iContainerTotal = objContainers.Count;

                for(int i = 0; i < iContainerTotal; i++)
                {
                    // Containers flagged by PrePCheckContainer are left out. For example, three
                    // containers with one flagged produce two ContainerNumber nodes.
                    if(objContainers[i].ContainerErrorInfos.Count == 0)
                    {
                        objXMLNodeNew = objXMLDoc.CreateNode(XmlNodeType.Element, "ContainerNumber", "");
                        objXMLNodeNew.InnerText = objContainers[i].ContainerNumber;
                        objXMLNodeBody.AppendChild(objXMLNodeNew);
                        iValidContainerTotal++;
                    }
                }

                // RequestString is set only when at least one container qualifies.
                // ProcessorHTTPConnect rejects an empty request.
                if(iValidContainerTotal > 0)
                {
                    item.RequestString = objXMLDoc.OuterXml;
                }
                else
                {
                    item.ErrorNumber = ErrorNumberType.ErrorDetailDisplay;

                    item.ErrorDescription = "No valid containers listed.  Please see details below.";
                    item.ErrorDescriptionInternal = "Error in BuildXML.";
                }
            }
            catch(Exception e)
            {
                // The catch appends to the existing descriptions, so messages from earlier stages
                // are kept.
                item.ErrorNumber = ErrorNumberType.Error;

                item.ErrorDescription = item.ErrorDescription +  "Error when processing data.<br>";
                item.ErrorDescriptionInternal = item.ErrorDescriptionInternal + e.ToString();
            }
            finally
            {
                if(objXMLNodeNew != null)  objXMLNodeNew = null;
                if(objXMLNodeBody != null)  objXMLNodeBody = null;
                if(objXMLElemRoot != null)  objXMLElemRoot = null;
                if(objXMLDoc != null)  objXMLDoc = null;
                if(objProtocolData != null)  objProtocolData = null;
                if(objContainers != null)  objContainers = null;
            }
        }
    }
}
