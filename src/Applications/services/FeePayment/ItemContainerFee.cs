using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.Sql;
using System.Runtime.Serialization;
using System.Xml.Xsl;

using Newtonsoft.Json;

namespace garraRio.FeePayment
{
	/// <summary>
	/// ChargesFees
	/// </summary>
	[Serializable]
	[DataContract]
	public class ChargesFees
	{
         /// <summary>
         /// The DataMember names fix the serialized keys. Renaming a property leaves the wire name
         /// unchanged, but editing Name changes what consumers see.
         /// </summary>
         [DataMember(Name = "ContainerNumber")]
        public string ContainerNumber { get; set; }

        [DataMember(Name = "ContainerFee")]
        public ContainerFee[] ContainerFee { get; set; }

	}

    /// <summary>
    /// This is a wrapper so that the array is serialized under the single key "ChargesFees".
    /// </summary>
    [Serializable]
    [DataContract]
    public class ChargesFeesInstance
    {
        [DataMember(Name = "ChargesFees")]
        public ChargesFees[] ChargesFees { get; set; }
    }



    /// <summary>
    /// This maps the charges response for XmlSerializer. Element names are matched
    /// case-sensitively, so each name here must equal the incoming tag exactly.
    /// </summary>
    [XmlRoot("GetChargesResponse")]
    public class GetChargesResponse
    {
        [XmlElement("Header")]
        public Header ChargesHeader { get; set; }

        [XmlElement("Body")]
        public Body ChargesBody { get; set; }

    }

    /// <summary>
    /// XmlRoot only applies when this type is serialized as the document root. When it is nested,
    /// the XmlElement name on the owning property decides the tag.
    /// </summary>
    [XmlRoot("Header")]
    public class Header
    {
        [XmlElement("ResponseID")]
        public string ResponseID { get; set; }

        [XmlElement("SenderID")]
        public string SenderID { get; set; }

        [XmlElement("RecipientID")]
        public string RecipientID { get; set; }

        [XmlElement("SenderName")]
        public string SenderName { get; set; }

        [XmlElement("RecipientName")]
        public string RecipientName { get; set; }

        [XmlElement("Notes")]
        public string Notes { get; set; }
    }

    [XmlRoot("Body")]
    public class Body
    {
        /// <summary>
        /// With XmlElement on an array, each Container element sits directly under Body with no
        /// wrapper element. When none are present the array can be left null, so readers should
        /// check it.
        /// </summary>
        [XmlElement("Container")]
        public GetContainers[] Container { get; set; }

    }

    [XmlRoot("Container")]
    public class GetContainers
    {
       [XmlElement("ContainerNumber")]
        public string ContainerNumber { get; set; }

        [XmlElement("Error")]
        public string Error { get; set; }

        [XmlElement("ErrorDescription")]
        public string ErrorDescription { get; set; }

        /// <summary>
        /// Charges elements repeat directly inside Container. A container that reports only an
        /// Error may carry none, leaving this null.
        /// </summary>
        [XmlElement("Charges")]
        public GetContainerCharges[] Charges { get; set; }

    }
 
       [XmlRoot("Charges")]
    public class GetContainerCharges
    {
        [XmlElement("Day")]
        public string Day { get; set; }

        [XmlElement("Date")]
        public string Date { get; set; }

        /// <summary>
        /// Each ChargeBreakdown repeats directly inside Charges. This may be null when the element
        /// is absent.
        /// </summary>
        [XmlElement("ChargeBreakdown")]
        public GetContainerChargesBreakdown[] ChargeBreakdown { get; set; }

    }

    [XmlRoot("ChargeBreakdown")]
    public class GetContainerChargesBreakdown
    {

        [XmlElement("ChargeType")]
        public string ChargeType { get; set; }

        [XmlElement("TimeSensitive")]
        public string TimeSensitive { get; set; }

        /// <summary>
        /// This is read as an xs:decimal in invariant format. An empty or non-numeric AmountDue
        /// element makes deserialization throw rather than yield zero.
        /// </summary>
        [XmlElement("AmountDue")]
        public decimal AmountDue { get; set; }

    }
    

    /// <summary>
    /// This type carries both attribute kinds. DataContract serialization writes the hyphenated
    /// keys, and XmlSerializer writes the same names as XML attributes rather than child elements.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ContainerFee
    {
        [DataMember(Name = "fee-code")]
        [XmlAttribute("fee-code")]
        public string FeeCode { get; set; }

        [DataMember(Name = "fee-description")]
        [XmlAttribute("fee-description")]
        public string FeeDescription { get; set; }

        /// <summary>
        /// This is decimal, while DataContainerFeeDate.AmountPaid is double. Moving a value between
        /// the two can change it in the last digits.
        /// </summary>
        [DataMember(Name = "fee-amount")]
        [XmlAttribute("fee-amount")]
        public decimal FeeAmount { get; set; }

        [DataMember(Name = "fee-status")]
        [XmlAttribute("fee-status")]
        public string FeeStatus { get; set; }

    }




    /// <summary>
    /// DataContainers
    /// </summary>
    public class DataContainers : IData
    {

        /// <summary>
        /// Constructor for DataContainers
        /// </summary>
        public DataContainers()
            : base()
        {
        }

        /// <summary>
        /// Overload indexer, equivilant to Item property in VB.NET 
        /// Can be used like Array[i].
        /// </summary>
        /// <param name="i"></param>
        new public DataContainer this[int i]
        {
            // The cast assumes every item added through AddData(object) is a DataContainer. Any
            // other type throws InvalidCastException here, and a bad index throws
            // ArgumentOutOfRangeException from the ArrayList.
            get { return (DataContainer)base[i]; }
        }

        /// <summary>
        /// Overload indexer, equivilant to Item property in VB.NET 
        /// Can be used like Array[sDataValue].
        /// </summary>
        /// <param name="sDataValue"></param>
        /// <returns></returns>
        new public DataContainer this[string sDataValue]
        {
            get
            {

                // This is a linear scan using ordinal, case-sensitive string equality. It returns
                // the first match or null when nothing matches, so a duplicate container number
                // after the first can never be reached through this indexer.
                int iNumItems = Count;
                DataContainer dcDataContainer = null;

                // Cycle through the containers
                for (int i = 0; i < iNumItems; i++)
                {

                    if (this[i].ContainerNumber == sDataValue)
                    {
                        dcDataContainer = this[i];
                        break;
                    }
                }

                return dcDataContainer;

            }
        }

        /// <summary>
        /// get the total amount for the containers fees
        /// </summary>
        public override double TotalAmount
        {
            get
            {
                int iNumItems = Count;
                // The sum covers every fee date of every fee of every container. It includes dates
                // that ToXML hides for non-time-sensitive fees. Example: one container with dates
                // 10 and 5 plus another with 2.5 gives 17.5.
                double dAmount = 0;

                for (int i = 0; i < iNumItems; i++)
                {
                    //add all the fees together
                    dAmount += this[i].ContainerFees.TotalAmount;
                }


                return dAmount;
            }
        }

        /// <summary>
        /// Returns an xml representation of the data
        /// </summary>
        public override string ToXML()
        {
           
            
            // An empty list yields "" rather than an empty Containers element. Callers test
            // Trim().Length before LoadXml, because LoadXml on "" throws XmlException.
            int iNumItems = Count;

            //Check if we have any data
            if(iNumItems <=0)
            {
                return "";
            }

            //set an xml doc to accept the data
            XmlDocument oXMLDoc = new XmlDocument();
            // The caller in ItemContainerFee.ToXML keeps only the InnerXml of this document, so
            // this root name never reaches the final output.
            oXMLDoc.LoadXml("<Containers></Containers>");

            //Add data here
            //root
            XmlElement oRoot = oXMLDoc.DocumentElement;

            //create places to hold the data
            XmlElement oNode, oDataNode;
            DataContainer oDataContainer;
            string sData = "";
            XmlDocument oItemXMLDoc = null; 

            //go through all the entries
            for (int i = 0 ; i < iNumItems; i++)
            {

                //get the contaier data at that index
                oDataContainer = this[i];

                // create the data layout
                oNode = oXMLDoc.CreateElement("Container");

                //container number
                oDataNode = oXMLDoc.CreateElement("ContainerNumber");
                oDataNode.InnerText = oDataContainer.ContainerNumber;
                oNode.AppendChild(oDataNode);

                //container id
                oDataNode = oXMLDoc.CreateElement("ContainerID");
                oDataNode.InnerText = oDataContainer.ContainerID.ToString();
                oNode.AppendChild(oDataNode);

                //not allowed by terminal
                oDataNode = oXMLDoc.CreateElement("NotAllowedByTerminal");
                // Boolean flags are written as "Y"/"N" here. This differs from
                // AcceptFuturePayments in ItemContainerFee.ToXML, which writes "True"/"False".
                oDataNode.InnerText = oDataContainer.NotAllowedByTerminal == true ? "Y" : "N";
                oNode.AppendChild(oDataNode);

                //paid by company
                oDataNode = oXMLDoc.CreateElement("PaidByCompany");
                oDataNode.InnerText = oDataContainer.PaidByCompany == true ? "Y" : "N";
                oNode.AppendChild(oDataNode);


                //Errors
                sData = oDataContainer.ContainerErrorInfos.ToXML();
                // This requires ContainerErrorInfos to be non-null. The constructors always create
                // one, but the setter can replace it with null. An empty error list yields "", so
                // no Errors element is written at all.
                if(sData != null && sData.Trim().Length > 0)
                {
                    //load the data
                    oItemXMLDoc = new XmlDocument();
                    oItemXMLDoc.LoadXml(sData);

                    //create a node with the data then add it
                    oDataNode = oXMLDoc.CreateElement("Errors");
                    // Setting InnerXml re-parses the child's content inside this document. The
                    // nodes therefore need no ImportNode, and the child's own root is dropped in
                    // favour of the element created above.
                    oDataNode.InnerXml = oItemXMLDoc.DocumentElement.InnerXml;
                    oNode.AppendChild(oDataNode);
                }

                //Fees
                sData = oDataContainer.ContainerFees.ToXML();
                // ContainerFees must also be non-null. A container without fees gets no Fees
                // element rather than an empty one.
                if(sData != null && sData.Trim().Length > 0)
                {
                    //load the data
                    oItemXMLDoc = new XmlDocument();
                    oItemXMLDoc.LoadXml(sData);

                    //create a node with the data then add it
                    oDataNode = oXMLDoc.CreateElement("Fees");
                    oDataNode.InnerXml = oItemXMLDoc.DocumentElement.InnerXml;
                    oNode.AppendChild(oDataNode);
                }


                //add the created node from above to the root
                oRoot.AppendChild(oNode);


            }

            //cleanup
            oRoot = null;
            oNode = null;
            oDataNode = null;
            oDataContainer = null;
            sData="";
            oItemXMLDoc=null;


            //return the final xml, or if blank
            return oXMLDoc.OuterXml;
            
        }

    }

    /// <summary>
    /// DataContainer
    /// </summary>
	public class DataContainer
	{
        #region "Private Variables"
		private int iContainerID;
		private string sContainerNumber="";
        private bool bPaidByCompany;
        private bool bNotAllowedByTerminal;
        private DataContainerErrors ceContainerErrors;
        private DataContainerFees cfContainerFees;
        #endregion

        #region "Public Vars"
        /// <summary>
        /// Gets or sets the container id
        /// </summary>
        public int ContainerID
        {
            get{return iContainerID;}
            set{iContainerID=value;}
        }

        /// <summary>
        /// Gets or sets the container number
        /// </summary>
        public string ContainerNumber
        {
            get{return sContainerNumber;}
            set{sContainerNumber=value;}
        }

        /// <summary>
        /// Gets or sets if the fees are paid by the company flag
        /// </summary>
        public bool PaidByCompany
        {
            get{return bPaidByCompany;}
            set{bPaidByCompany=value;}
        }

    
        /// <summary>
        /// Gets or sets value if the container is not allowed by flag
        /// </summary>
        public bool NotAllowedByTerminal
        {
            get{return bNotAllowedByTerminal;}
            set{bNotAllowedByTerminal=value;}
        }

        /// <summary>
        /// Gets or sets a group of error info data that is related to this container
        /// type DataContainerErrors
        /// </summary>
        public DataContainerErrors ContainerErrorInfos
        {
            get{return ceContainerErrors;}
            set{ceContainerErrors=value;}
        }

        /// <summary>
        /// Gets or sets a group of fees data that is related to this container
        /// type DataContainerFees
        /// </summary>
        public DataContainerFees ContainerFees
        {
            get{return cfContainerFees;}
            set{cfContainerFees=value;}
        }
        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public DataContainer()
        {
            sContainerNumber = "";
            iContainerID = 0;
            bPaidByCompany = false;
            bNotAllowedByTerminal = false;
            ceContainerErrors = new DataContainerErrors();
            cfContainerFees = new DataContainerFees();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sContainer">container number</param>
        public DataContainer(string sContainer)
        {
            sContainerNumber = sContainer;
            iContainerID = 0;
            bPaidByCompany = false;
            bNotAllowedByTerminal = false;
            ceContainerErrors = new DataContainerErrors();
            cfContainerFees = new DataContainerFees();
        }

	}

	/// <summary>
	/// DataContainerErrors
	/// </summary>
	public class DataContainerErrors : IData
	{
        /// <summary>
        /// Constructor for DataContainerErrors
        /// </summary>
        public DataContainerErrors()
            : base()
        {
        }

        /// <summary>
        /// Overload properties
        /// </summary>
        /// <param name="i"></param>
        new public DataContainerError this[int i]
        {
            // The cast fails with InvalidCastException if anything other than a DataContainerError
            // was added through AddData(object).
            get { return (DataContainerError)base[i]; }
        }

        /// <summary>
        /// Returns an xml representation of the data
        /// </summary>
        public override string ToXML()
        {
           
            
            // An empty list returns "", so callers omit the Errors or FeeErrors element entirely.
            int iNumItems = Count;

            //Check if we have any data
            if(iNumItems <=0)
            {
                return "";
            }

            //set an xml doc to accept the data
            XmlDocument oXMLDoc = new XmlDocument();
            oXMLDoc.LoadXml("<Errors></Errors>");

            //Add data here
            //root
            XmlElement oRoot = oXMLDoc.DocumentElement;

            //create places to hold the data
            XmlElement oNode, oDataNode;
            DataContainerError oDataContainerError;

            //go through all the entries
            for (int i = 0 ; i < iNumItems; i++)
            {

                //get the error data at that index
                oDataContainerError = this[i];

                // create the data layout
                oNode = oXMLDoc.CreateElement("Error");

                //display id
                oDataNode = oXMLDoc.CreateElement("DisplayID");
                oDataNode.InnerText = oDataContainerError.DisplayID.ToString();
                oNode.AppendChild(oDataNode);
                //display type
                oDataNode = oXMLDoc.CreateElement("DisplayType");
                // Enum ToString writes the member name, for example "Label", not its number. This
                // differs from ErrorNumber in ItemContainerFee.ToXML.
                oDataNode.InnerText = oDataContainerError.DisplayType.ToString();
                oNode.AppendChild(oDataNode);
                //display value
                oDataNode = oXMLDoc.CreateElement("DisplayValue");
                oDataNode.InnerText = oDataContainerError.DisplayValue;
                oNode.AppendChild(oDataNode);
                //protocol cd
                oDataNode = oXMLDoc.CreateElement("ProtocolCd");
                oDataNode.InnerText = oDataContainerError.ProtocolCd;
                oNode.AppendChild(oDataNode);


                //add the created node from above to the root
                oRoot.AppendChild(oNode);
            }

            //cleanup
            oRoot = null;
            oNode = null;
            oDataNode = null;
            oDataContainerError = null;


            //return the final xml, or if blank
            return oXMLDoc.OuterXml;
            
        }


    }

    /// <summary>
    /// DataContainerError
    /// </summary>
	public class DataContainerError
	{
        #region "Private Vars"
        private int iDisplayID;
        /// <summary>
        /// Label is the default display type for any error whose type is never set.
        /// </summary>
        private ErrorDisplayType edtErrorDisplayType = ErrorDisplayType.Label;
        private string sDisplayValue = "";
        private string sProtocolCd = "";
        #endregion

        #region "Public Properties"
        /// <summary>
        /// Gets or sets the display id
        /// </summary>
        public int DisplayID
        {
            get{return iDisplayID;}
            set{iDisplayID=value;}
        }

        /// <summary>
        /// Gets or sets the error display type 
        /// type ErrorDisplayType
        /// </summary>
        public ErrorDisplayType DisplayType
        {
            get{return edtErrorDisplayType;}
            set{edtErrorDisplayType=value;}
        }

        /// <summary>
        /// Gets or sets the display value
        /// </summary>
        public string DisplayValue
        {
            get{return sDisplayValue;}
            set{sDisplayValue=value;}
        }

        /// <summary>
        /// Gets or sets the protocol cd
        /// </summary>
        public string ProtocolCd
        {
            get{return sProtocolCd;}
            set{sProtocolCd=value;}
        }
        #endregion

        /// <summary>
        /// Default
        /// </summary>
        public DataContainerError()
        {
            iDisplayID = 0;
            edtErrorDisplayType = ErrorDisplayType.Label;
            sDisplayValue = "";
            sProtocolCd = "";
        }
	}
	
	/// <summary>
	/// DataContainerFees
	/// </summary>
	public class DataContainerFees : IData
	{
        /// <summary>
        /// Constructor for DataContainerFees
        /// </summary>
        public DataContainerFees()
            : base()
        {
        }

        /// <summary>
        /// Overload indexer, equivilant to Item property in VB.NET 
        /// Can be used like Array[i].
        /// </summary>
        /// <param name="i"></param>
        new public DataContainerFee this[int i]
        {
            // The cast assumes every added item is a DataContainerFee.
            get { return (DataContainerFee)base[i]; }
        }

        /// <summary>
        /// Overload indexer, equivilant to Item property in VB.NET 
        /// Can be used like Array[sDataValue].
        /// </summary>
        /// <param name="sDataValue"></param>
        /// <returns></returns>
        new public DataContainerFee this[string sDataValue]
        {
            get
            {

                int iNumItems = Count;

                DataContainerFee dcDataContainerFee = null;

                // Cycle through the fees
                for (int i = 0; i < iNumItems; i++)
                {

                    // The lookup is by FeeDescription, first match, using ordinal case-sensitive
                    // equality. It returns null when nothing matches, and later fees with the same
                    // description are shadowed.
                    if (this[i].FeeDescription == sDataValue)
                    {
                        dcDataContainerFee = this[i];
                        break;
                    }
                }

                return dcDataContainerFee;

            }
        }

        /// <summary>
        /// get the total amount for the containers fees
        /// </summary>
        public override double TotalAmount
        {
            get
            {
                int iNumItems = Count;

                double dAmount = 0;

                // Every date of every fee is summed, whether or not the fee IsTimeSensitive. The
                // total can therefore exceed the amounts shown by ToXML, which lists only the
                // first date for non-time-sensitive fees.
                for (int i = 0; i < iNumItems; i++)
                {
                    //add all the fees together
                    dAmount += this[i].ContainerFeeDates.TotalAmount;
                }


                return dAmount;
            }
        }

        /// <summary>
        /// Returns an xml representation of the data
        /// </summary>
        public override string ToXML()
        {
           
            
            // An empty list returns "", and the container then gets no Fees element.
            int iNumItems = Count;

            //Check if we have any data
            if(iNumItems <=0)
            {
                return "";
            }

            //set an xml doc to accept the data
            XmlDocument oXMLDoc = new XmlDocument();
            oXMLDoc.LoadXml("<Fees></Fees>");

            //Add data here
            //root
            XmlElement oRoot = oXMLDoc.DocumentElement;

            //create places to hold the data
            XmlElement oNode, oDataNode, oFeeNode;
            DataContainerFee oDataFee;

            int iFeeDates=0;
            DataContainerFeeDates oFeeDates;

            string sData = "";
            XmlDocument oItemXMLDoc = null; 

            //go through all the entries
            for (int i = 0 ; i < iNumItems; i++)
            {

                //get the fee data at that index
                oDataFee = this[i];

                // create the data layout
                oNode = oXMLDoc.CreateElement("Fee");

                //fee description
                oDataNode = oXMLDoc.CreateElement("FeeDescription");
                oDataNode.InnerText = oDataFee.FeeDescription;
                oNode.AppendChild(oDataNode);

                //is this a time sensitive fee?
                oDataNode = oXMLDoc.CreateElement("IsTimeSensitive");
                oDataNode.InnerText = oDataFee.IsTimeSensitive == true ? "Y" : "N";
                oNode.AppendChild(oDataNode);

                //is this fee paid today;
                oDataNode = oXMLDoc.CreateElement("IsPaidToday");
                oDataNode.InnerText = oDataFee.IsPaidToday == true ? "Y" : "N";
                oNode.AppendChild(oDataNode);

                //protocol id
                oDataNode = oXMLDoc.CreateElement("FeeProtocolCd");
                oDataNode.InnerText = oDataFee.FeeProtocolCd;
                oNode.AppendChild(oDataNode);



                //Errors
                sData = oDataFee.FeeErrorInfos.ToXML();
                // The child's Errors root is discarded and its Error entries are placed under
                // FeeErrors. Nothing is added when the fee has no errors.
                if(sData != null && sData.Trim().Length > 0)
                {
                    //load the data
                    oItemXMLDoc = new XmlDocument();
                    oItemXMLDoc.LoadXml(sData);

                    //create a node with the data then add it
                    oDataNode = oXMLDoc.CreateElement("FeeErrors");
                    oDataNode.InnerXml = oItemXMLDoc.DocumentElement.InnerXml;
                    oNode.AppendChild(oDataNode);
                }

                //add dates
                oFeeDates= oDataFee.ContainerFeeDates;
                // ContainerFeeDates must be non-null. The constructor creates an empty collection,
                // but the setter can assign null.
                iFeeDates = oFeeDates.Count;

                //for a fee that is not time sensitive only the first date is shown
                if(iFeeDates > 0 && oDataFee.IsTimeSensitive == false)
                {
                    iFeeDates = 1;

                }

                for(int r = 0;r < iFeeDates; r++)
                {
                   // create the data layout
                    oFeeNode = oXMLDoc.CreateElement("Date");

                    //paid until date
                    oDataNode = oXMLDoc.CreateElement("PaidUntilDate");
                    // DateTime.ToString() uses the current thread culture, so the text format
                    // depends on where this runs.
                    oDataNode.InnerText = oFeeDates[r].PaidUntilDate.ToString();
                    oFeeNode.AppendChild(oDataNode);

                    //amount paid
                    oDataNode = oXMLDoc.CreateElement("AmountPaid");
                    // Exactly zero is shown as "N/A"; anything else uses the current culture's
                    // currency format. Example: 12.5 becomes "$12.50" under en-US. A non-zero
                    // value such as 0.001 is not caught by the check and is shown as "$0.00".
                    oDataNode.InnerText =oFeeDates[r].AmountPaid == 0 ? "N/A" : oFeeDates[r].AmountPaid.ToString("C");
                    oFeeNode.AppendChild(oDataNode);

                    //container fee id
                    oDataNode = oXMLDoc.CreateElement("FeePaymentDetailID");
                    // The value is DataContainerFeeDateID, but readers find it under the element
                    // name FeePaymentDetailID. Renaming either side breaks consumers of this XML.
                    oDataNode.InnerText = oFeeDates[r].DataContainerFeeDateID.ToString();
                    oFeeNode.AppendChild(oDataNode);


                    //add it to the parent
                    oNode.AppendChild(oFeeNode);
                }



                //add the created node from above to the root
                oRoot.AppendChild(oNode);


            }

            //cleanup
            oRoot = null;
            oNode = null;
            oDataNode = null;
            oFeeDates = null;
            oFeeNode=null;
            oDataFee = null;


            //return the final xml, or if blank
            return oXMLDoc.OuterXml;
            
        }

    }

	/// <summary> 
	/// DataContainerFee Class
	/// </summary> 
	public class DataContainerFee 
	{
        #region "Private Vars"
        private bool bIsTimeSensitive;
        private DataContainerFeeDates dcfdDataContainerFeeDates;
        private DataContainerErrors ceFeeErrors;
        private bool bIsPaidToday;
        private string sFeeDescription = "";
        private string sProtocolCd = "";
        #endregion

        #region "Public Properties"

        /// <summary>
        /// Gets or sets the fee description
        /// </summary>
        public string FeeDescription
        {
            get{return sFeeDescription;}
            set{sFeeDescription=value;}
        }

        /// <summary>
        /// Gets or sets if this is a time senstive fee or not
        /// </summary>
        public bool IsTimeSensitive
        {
            get{return bIsTimeSensitive;}
            set{bIsTimeSensitive=value;}
        }

        /// <summary>
        /// Gets or sets a container fee dates 
        /// type DataContainerFeeDates
        /// </summary>
        public DataContainerFeeDates ContainerFeeDates
        {
            get{return dcfdDataContainerFeeDates;}
            set{dcfdDataContainerFeeDates=value;}
        }

        /// <summary>
        /// Gets or sets a fee errors 
        /// type DataContainerErrors
        /// </summary>
        public DataContainerErrors FeeErrorInfos
        {
            get{return ceFeeErrors;}
            set{ceFeeErrors=value;}
        }

        /// <summary>
        /// Gets or sets if this is a time fee paid today
        /// </summary>
        public bool IsPaidToday
        {
            get{return bIsPaidToday;}
            set{bIsPaidToday=value;}
        }

        /// <summary>
        /// Gets or sets the FeeProtocolCd 
        /// type string
        /// </summary>
        public string FeeProtocolCd
        {
            get{return sProtocolCd;}
            set{sProtocolCd=value;}
        }
        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public DataContainerFee()
        {
            sFeeDescription = "";
            bIsTimeSensitive = false;
            // Both collections are created here so that ToXML and TotalAmount can dereference them
            // without null checks.
            dcfdDataContainerFeeDates = new DataContainerFeeDates();
            ceFeeErrors = new DataContainerErrors();
            bIsPaidToday = false;
            sProtocolCd = "";
        }
	}

	/// <summary>
	/// DataContainerFeeDates
	/// </summary>
	public class DataContainerFeeDates : IData
	{
        /// <summary>
        /// Constructor for DataContainerFeeDates
        /// </summary>
        public DataContainerFeeDates()
            : base()
        {
        }

        /// <summary>
        /// Overload properties
        /// </summary>
        /// <param name="i"></param>
        new public DataContainerFeeDate this[int i]
        {
            // The cast assumes every added item is a DataContainerFeeDate.
            get { return (DataContainerFeeDate)base[i]; }
        }

        /// <summary>
        /// get the total amount for the fee dates
        /// </summary>
        public override double TotalAmount
        {
            get
            {
                // This is the plain sum of AmountPaid over all dates, 0 for an empty list.
                // Example: 7.25 and 2.75 give 10.
                int iNumItems = Count;
                double dAmount = 0;

                for (int i = 0; i < iNumItems; i++)
                {
                    //add all the fees together
                    dAmount += this[i].AmountPaid;
                }


                return dAmount;
            }
        }
 
        /// <summary>
        /// Returns an xml representation of the data
        /// </summary>
        public override string ToXML()
        {
            // This always returns "". The dates are rendered inline by DataContainerFees.ToXML
            // instead.
            return "";
        }

    }

	/// <summary>
	/// DataContainerFeeDate
	/// </summary>
	public class DataContainerFeeDate
	{
        #region "Private Vars"
        /// <summary>
        /// DateTime.Today is taken when each instance is created. It is a local date with the time
        /// at 00:00.
        /// </summary>
        private DateTime datePaidUntil = System.DateTime.Today;
        private double dAmountPaid;
        private int iDataContainerFeeDateID;
        #endregion

        #region "Public Properties"
        /// <summary>
        /// Gets or sets the paid until date
        /// </summary>
        public DateTime PaidUntilDate
        {
            get{return datePaidUntil;}
            set{datePaidUntil=value;}
        }

        /// <summary>
        /// Gets or sets the amount paid
        /// </summary>
        public double AmountPaid
        {
            get{return dAmountPaid;}
            set{dAmountPaid=value;}
        }

        /// <summary>
        /// Gets or sets the ContainerFeeDateID used when we need to update 
        /// the payment for a time sensitive fee
        /// </summary>
        public int DataContainerFeeDateID
        {
            get{return iDataContainerFeeDateID;}
            set{iDataContainerFeeDateID=value;}
        }
        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public DataContainerFeeDate()
        {
            datePaidUntil = System.DateTime.Today;
            dAmountPaid = 0;
            iDataContainerFeeDateID = 0;
        }
	}

    /// <summary>
    /// DataHTTPs
    /// </summary>
    public class DataHTTPs : IData
    {
        /// <summary>
        /// Constructor for DataHTTPs
        /// </summary>
        public DataHTTPs()
            : base()
        {
        }

        /// <summary>
        /// Adds the object only when the list is still empty
        /// </summary>
        /// <param name="dc"></param>
        new public void AddData(object dc)
        {
            // Only the first object is kept, and later calls are ignored without any error.
            // Because this method hides rather than overrides IData.AddData, a call made through
            // an IData reference runs the base method and appends without this check.
            if (Count == 0)
            {
                arrs.Add(dc);
            }
        }

        /// <summary>
        /// Overload indexer, equivilant to Item property in VB.NET 
        /// Can be used like Array[i].
        /// </summary>
        /// <param name="i"></param>
        new public DataHTTP this[int i]
        {
            // The cast assumes the single stored item is a DataHTTP. Index 0 throws
            // ArgumentOutOfRangeException while the list is empty.
            get { return (DataHTTP)base[i]; }
        }

        /// <summary>
        /// Returns an xml representation of the data
        /// </summary>
        public override string ToXML()
        {
            // This always returns "". The HTTP settings are never rendered as XML.
            return "";
        }
    }

	/// <summary>
	/// DataHTTP
	/// </summary>
	public class DataHTTP
	{
        #region "Private Variables"
        private string sProtocolIdentifier = "";
        private string sRequestXMLLoc = "";
        private string sFormatFile = "";
        private string sFileFolder = "";
        private string sTerminalCode = "";
        private string sUserID = "";
        private string sPassword = "";
        private string sEmail = "";
        private string sDropInFolder = "";

        private int iTransID;
        private XmlDocument oResponseXMLDoc;

        private string sProtocolCd = "";
        #endregion

        #region "Public Properties"
        /// <summary>
        /// Gets or sets the ProtocolIdentifier 
        /// type string
        /// </summary>
        public string ProtocolIdentifier
        {
            get{return sProtocolIdentifier;}
            set{sProtocolIdentifier=value;}
        }

        /// <summary>
        /// Gets or sets the RequestXMLLoc 
        /// type string
        /// </summary>
        public string RequestXMLLoc
        {
            get{return sRequestXMLLoc;}
            set{sRequestXMLLoc=value;}
        }

        /// <summary>
        /// Gets or sets the FormatFile 
        /// type string
        /// </summary>
        public string FormatFile
        {
            get{return sFormatFile;}
            set{sFormatFile=value;}
        }

        /// <summary>
        /// Gets or sets the FileFolder 
        /// type string
        /// </summary>
        public string FileFolder
        {
            get{return sFileFolder;}
            set{sFileFolder=value;}
        }

        /// <summary>
        /// Gets or sets the TerminalCode 
        /// type string
        /// </summary>
        public string TerminalCode
        {
            get{return sTerminalCode;}
            set{sTerminalCode=value;}
        }

        /// <summary>
        /// Gets or sets the UserID 
        /// type string
        /// </summary>
        public string UserID
        {
            get{return sUserID;}
            set{sUserID=value;}
        }

        /// <summary>
        /// Gets or sets the Password 
        /// type string
        /// </summary>
        public string Password
        {
            get{return sPassword;}
            set{sPassword=value;}
        }

        /// <summary>
        /// Gets or sets the Email
        /// type string
        /// </summary>
        public string Email
        {
            get{return sEmail;}
            set{sEmail=value;}
        }

        /// <summary>
        /// Gets or sets the DropInFolder
        /// type string
        /// </summary>
        public string DropInFolder
        {
            get{return sDropInFolder;}
            set{sDropInFolder=value;}
        }

        /// <summary>
        /// Gets or sets the TransactionID
        /// type int
        /// </summary>
        public int TransactionID
        {
            get{return iTransID;}
            set{iTransID=value;}
        }

        /// <summary>
        /// Gets or sets the ResponseXMLDoc
        /// type xmldocument
        /// </summary>
        public XmlDocument ResponseXMLDoc
        {
            get{return oResponseXMLDoc;}
            set{oResponseXMLDoc=value;}
        }

        /// <summary>
        /// Gets or sets the ProtocolCd
        /// type string
        /// </summary>
        public string ProtocolCd
        {
            get{return sProtocolCd;}
            set{sProtocolCd=value;}
        
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public DataHTTP()
        {
            sProtocolIdentifier = "";
            sRequestXMLLoc = "";
            sFormatFile = "";
            sFileFolder = "";
            sTerminalCode = "";
            sUserID = "";
            sPassword = "";
            sEmail = "";
            sDropInFolder="";

            iTransID = 0;
            // ResponseXMLDoc starts as an empty document rather than null, so callers can load
            // into it directly.
            oResponseXMLDoc = new XmlDocument();

            sProtocolCd = "";
        }

	}

	/// <summary>
	/// IData
	/// </summary>
	public abstract class IData
	{
        #region "Private Variables"
        /// <summary>
        /// The object used to hold data in an array list
        /// </summary>
        protected ArrayList arrs;
        #endregion

        #region "Methods"
        /// <summary>
        /// Constructor for IData
        /// </summary>
        public IData()
        {
            // The list is created here so that Count, indexing and AddData work on every derived
            // collection without null checks. Derived classes share it through the protected
            // field.
            arrs = new ArrayList();
        }

        /// <summary>
        /// Abstract method that returns a xml representation of data
        /// </summary>
        /// <returns></returns>
        public abstract string ToXML();

        /// <summary>
        /// Adds a new object to the arrary list
        /// </summary>
        /// <param name="dc"></param>
        public void AddData(object dc)
        {
            // Any object is accepted, including null or the wrong type. The typed indexers cast on
            // read, so a wrong type fails there. A null item passes the cast and fails on first
            // member access.
            arrs.Add(dc);
        }


        /// <summary>
        /// Removes an item from the array base on its index
        /// </summary>
        /// <param name="iDateIndex"></param>
        public void RemoveData(int iDateIndex)
        {
            try
            {
                // Exceptions are swallowed, so an out-of-range index leaves the list unchanged
                // without any signal. A successful removal shifts every later item down by one
                // index.
                arrs.RemoveAt(iDateIndex);
            }
            catch {  }
        }


        /// <summary>
        /// return how many items are in the data
        /// </summary>
        public int Count
        {
            get{return arrs.Count;}
        }

        /// <summary>
        /// Virutal property
        /// </summary>
        public virtual double TotalAmount
        {
            // The base collection reports 0. DataContainers, DataContainerFees and
            // DataContainerFeeDates override this with real sums.
            get{return 0;}
        }
        #endregion

        #region "Indexers"
        /// <summary>
        /// Indexer value for IData
        /// </summary>
        /// <param name="i"></param>
        protected object this[int i]
        {
            get
            {
                // This is protected, so outside code reaches items only through the typed public
                // indexers in derived classes.
                return arrs[i];
            }
        }

        /// <summary>
        /// special indexer value
        /// </summary>
        protected object this[string sDataValue]
        {
            get
            {
                // The base string lookup always returns null. DataContainers and DataContainerFees
                // hide it with public lookups by ContainerNumber and FeeDescription.
                return null;
            }
        }
        #endregion
	}
    
    /// <summary>
	/// ItemContainerFee
	/// </summary>
	public class ItemContainerFee : IItem
	{
        #region "Private Vars"
		private ItemType itItemType = ItemType.ContainerFee;
		private Processor pItemProcessor;
		private Processor pItemProcessorSecond;
		private int iItemIdentifer;
        private ItemDetailType idtItemDetailType = ItemDetailType.GetFee;
		private ItemStatus itItemStatus = ItemStatus.CART;
		private int iAccountId;
        private string sAccountName = "";
        private string sPayDisplayInfo = "";
        private string sPayCompanyName = "";
        private int iTerminalID;
        private bool bAcceptFuturePayments;
        private int iSellingCompanyID;
        private string sSellingCompanyName="";
        private string sProtocolCd = "";
		private IData dataProtocol;
		private IData dataProtocolSecond;
		private string sConnectionString = "";
		private ErrorNumberType eErrorNumber;
		private string sErrorDescription = "";
		private string sErrorDescriptionInternal = "";
		private string sResponseString = "";
		private IData dataContainer;
		private string sRequestString = "";
		private DateTime dateStatus = System.DateTime.Today;
        private bool bGetTotalAmount;
        private string sCustomerNumber = "";
        private string sCustomerMemo = "";
        private string sFeeMessage = "";
        private int iTruckID;
        private decimal dAmount;

          #endregion

        #region "IItem Members"

        /// <summary>
        /// Gets or sets the eItemType
        /// type ItemType
        /// </summary>
		[ItemDataValidation(ItemDataValidationType.Required, "Invalid ItemType<br>")]
		public ItemType ItemType
		{
			get{return itItemType;}
            set{itItemType=value;}
		}

        /// <summary>
        /// Gets or sets the eItemDetailType
        /// type ItemDetailType
        /// </summary>
		[ItemDataValidation(ItemDataValidationType.Required, "Invalid ItemDetailType<br>")]
		public ItemDetailType ItemDetailType
		{
			get{return idtItemDetailType;}
            set{idtItemDetailType=value;}
		}


        /// <summary>
        /// Gets or sets the itItemStatus
        /// type ItemStatus
        /// </summary>
		public ItemStatus NewStatus
		{
			get{return itItemStatus;}
            set{itItemStatus=value;}
		}
        /// <summary>
        /// Gets or sets the pItemProcessor
        /// type Processor
        /// </summary>
		public Processor ItemProcessor
		{
			get{return pItemProcessor;}
            set{pItemProcessor=value;}
		}

        /// <summary>
        /// Gets or sets the pItemProcessorSecond
        /// type Processor
        /// </summary>
		public Processor ItemProcessorSecond
		{
			get{return pItemProcessorSecond;}
            set{pItemProcessorSecond=value;}
		}

        /// <summary>
        /// Gets or sets the iItemIdentifer
        /// type int
        /// </summary>
		[ItemDataValidation(ItemDataValidationType.Required, ItemDetailType.CheckOutFee, "Invalid FeePaymentID<br>")]
        [ItemDataValidation(ItemDataValidationType.Required, ItemDetailType.UpdFee, "Invalid FeePaymentID<br>")]
        public int ItemIdentifer
		{
			get{return iItemIdentifer;}
            set{iItemIdentifer=value;}
		}

        /// <summary>
        /// Gets or sets the iAccountId
        /// type int
        /// </summary>
        [ItemDataValidation(ItemDataValidationType.Required, ItemDetailType.CheckOutFee, "Invalid Account value<br>")]
        [ItemDataValidation(ItemDataValidationType.Required, ItemDetailType.ExpFee, "Invalid Account value<br>")]
        [ItemDataValidation(ItemDataValidationType.Required, ItemDetailType.GetFee, "Invalid Account value<br>")]
        [ItemDataValidation(ItemDataValidationType.Required, ItemDetailType.UpdFee, "Invalid Account value<br>")]
        public int AccountId
		{
			get{return iAccountId;}
            set{iAccountId=value;}
		}

        /// <summary>
        /// Gets or sets the sAccountName
        /// type string
        /// </summary>
        public string AccountName
        {
            get { return sAccountName; }
            set { sAccountName = value; }
        }

        /// <summary>
        /// Gets or sets the sPayDisplayInfo
        /// type string
        /// </summary>
        public string PayDisplayInfo
        {
            get { return sPayDisplayInfo; }
            set { sPayDisplayInfo = value; }
        }

        /// <summary>
        /// Gets or sets the sPayCompanyName
        /// type string
        /// </summary>
        public string PayCompanyName
        {
            get { return sPayCompanyName; }
            set { sPayCompanyName = value; }
        }

        /// <summary>
        /// Gets or sets the iTerminalID
        /// type int
        /// </summary>
        public int TerminalID
        {
            get{ return iTerminalID; }
            set{ iTerminalID = value; }
        }

        /// <summary>
        /// Gets or sets the bAcceptFuturePayments
        /// type bool
        /// </summary>
        public bool AcceptFuturePayments
        {
            get{ return bAcceptFuturePayments; }
            set{ bAcceptFuturePayments = value; }
        }

        /// <summary>
        /// Gets or sets the iSellingCompanyID
        /// type int
        /// </summary>
        public int SellingCompanyID
        {
            get{ return iSellingCompanyID; }
            set{ iSellingCompanyID = value; }
        }
      

        /// <summary>
        /// Gets or sets the sSellingCompanyName
        /// type string
        /// </summary>
        public string SellingCompanyName
        {
            get { return sSellingCompanyName; }
            set { sSellingCompanyName = value; }
        }

        /// <summary>
        /// Gets or sets the sProtocolCd
        /// type string
        /// </summary>
        public string ProtocolCd
        {
            get { return sProtocolCd; }
            set { sProtocolCd = value; }
        }

        /// <summary>
        /// Gets or sets the oProtocolData
        /// type IData
        /// </summary>
		public IData ProtocolData
		{
			get{return dataProtocol;}
            set{dataProtocol=value;}
		}

        /// <summary>
        /// Gets or sets the oProtocolDataSecond
        /// type IData
        /// </summary>
        public IData ProtocolDataSecond
		{
			get{return dataProtocolSecond;}
            set{dataProtocolSecond=value;}
		}

        /// <summary>
        /// Gets or sets the sConnectionString
        /// type string
        /// </summary>
		public string ConnectionString
		{
			get{return sConnectionString;}
            set{sConnectionString=value;}
		}

        /// <summary>
        /// Gets or sets the eErrorNumber
        /// type ErrorNumberType
        /// </summary>
		public ErrorNumberType ErrorNumber
		{
			get{return eErrorNumber; }
            set{eErrorNumber=value;}
		}

        /// <summary>
        /// Gets or sets the sErrorDescription
        /// type string
        /// </summary>
		public string ErrorDescription
		{
			get{return sErrorDescription;}
            set{sErrorDescription=value;}
		}

        /// <summary>
        /// Gets or sets the sErrorDescriptionInternal
        /// type string
        /// </summary>
		public string ErrorDescriptionInternal
		{
			get{return sErrorDescriptionInternal;}
            set{sErrorDescriptionInternal=value;}
		}

        /// <summary>
        /// Gets or sets the sResponseString
        /// type string
        /// </summary>
		public string ResponseString
		{
			get{return sResponseString;}
            set{sResponseString=value;}
		}

        /// <summary>
        /// Gets or sets the dataContainer
        /// type IData
        /// </summary>
		public IData ResponseData
		{
			get{return dataContainer;}
            set{dataContainer=value;}
		}
		
        /// <summary>
        /// Gets or sets the sRequestString
        /// type string
        /// </summary>
		[ItemDataValidation(ItemDataValidationType.Required, ItemDetailType.GetFee, "Invalid Request<br>")]
        [ItemDataValidation(ItemDataValidationType.Required, ItemDetailType.CheckOutFee, "Invalid Request<br>")]
        [ItemDataValidation(ItemDataValidationType.Required, ItemDetailType.UpdFee, "Invalid Request<br>")]
        [ItemDataValidation(ItemDataValidationType.Required, ItemDetailType.PosFee, "Invalid Request<br>")]
        public string RequestString
		{
			get{return sRequestString;}
            set{sRequestString=value;}
		}

        /// <summary>
        /// Gets or sets the dateStatus
        /// type DateTime
        /// </summary>
		public DateTime StatusDateTime
		{
			get{return dateStatus;}
            set{dateStatus=value;}
		}

        /// <summary>
        /// Gets or sets the bGetTotalAmount
        /// type bool
        /// </summary>
        public bool GetTotalAmount
        {
            get { return bGetTotalAmount; }
            set { bGetTotalAmount = value; }
        }

        /// <summary>
        /// Gets or sets the iTruckID
        /// type int
        /// </summary>
        public int TruckID
        {
            get{return iTruckID;}
            set{iTruckID= value;}
        }

        /// <summary>
        /// Gets or sets the dAmount
        /// type decimal
        /// </summary>
        public decimal Amount
        {
            get { return dAmount; }
            set { dAmount = value; }
        }

        /// <summary>
        /// Gets or sets the sCustomerNumber
        /// type string
        /// </summary>
        public string CustomerNumber
        {
            get { return sCustomerNumber; }
            set { sCustomerNumber = value; }
        }

        /// <summary>
        /// Gets or sets the sCustomerMemo
        /// type string
        /// </summary>
        public string CustomerMemo
        {
            get { return sCustomerMemo; }
            set { sCustomerMemo = value; }
        }

        /// <summary>
        /// Gets or sets the sFeeMessage
        /// type string
        /// </summary>
        public string FeeMessage
        {
            get { return sFeeMessage; }
            set { sFeeMessage = value; }
        }
        #endregion

        /// <summary>
        /// Constructor, used to create a initial ItemFee object 
        /// </summary>
		public ItemContainerFee()
		{
			itItemType = ItemType.ContainerFee;
			iItemIdentifer = 0;
			itItemStatus= ItemStatus.CART;
			iAccountId = 0;
            sAccountName ="";
            sPayDisplayInfo = "";
            sPayCompanyName = "";
            iTerminalID = 0;
            bAcceptFuturePayments = false;
            iSellingCompanyID = 0;
            sSellingCompanyName = "";
            sProtocolCd = "";

			sConnectionString = "";
			eErrorNumber = ErrorNumberType.Success;
			sErrorDescription = "";
			sErrorDescriptionInternal = "";
			sResponseString = "";
			// ResponseData defaults to an empty DataContainers so that ToXML works without setup.
			// If it is set to null, ToXML throws on its first line.
			dataContainer = new DataContainers();

			sRequestString = "";
			dataProtocol = null;
			dataProtocolSecond = null;
			dateStatus = DateTime.Today;

            bGetTotalAmount =false;

			pItemProcessor=null;
			pItemProcessorSecond = null;

			iTruckID = 0;

			dAmount = 0;

            sCustomerNumber = "";
            sCustomerMemo = "";
		}

        /// <summary>
        /// Returns Xml representation of data
        /// </summary>
        /// <returns></returns>
		public string ToXML()
		{

            //get the container (time jobs) xml
            string sRetXml = ResponseData.ToXML();
            
            //create a group xml
            System.Xml.XmlDocument oXMLDoc;
            oXMLDoc = new System.Xml.XmlDocument();
            // Child elements are appended in a fixed order. Consumers reading by position depend
            // on that order staying as written.
            oXMLDoc.LoadXml("<ContainerFeeInformation></ContainerFeeInformation>");

            //Add data here
            //root
            XmlElement oRoot = oXMLDoc.DocumentElement;

            //create places to hold the data
            XmlElement oChildNode;
            XmlDocument oItemXMLDoc = null;            //document that holds this items data


            //terminal id
            oChildNode = oXMLDoc.CreateElement("TerminalID");
            oChildNode.InnerText =TerminalID.ToString();
            oRoot.AppendChild(oChildNode);

            //terminal name
            oChildNode = oXMLDoc.CreateElement("TerminalName");
            oChildNode.InnerText = sSellingCompanyName;
            oRoot.AppendChild(oChildNode);


            //accept future payments
            oChildNode = oXMLDoc.CreateElement("AcceptFuturePayments");
            // bool.ToString writes "True"/"False" here, not the "Y"/"N" used for the container and
            // fee flags.
            oChildNode.InnerText = bAcceptFuturePayments.ToString();
            oRoot.AppendChild(oChildNode);

            //fee message
            oChildNode = oXMLDoc.CreateElement("FeeMessage");
            // Calling ToString on FeeMessage, PayCompanyName, CustomerNumber and CustomerMemo
            // requires them to be non-null. All four default to "".
            oChildNode.InnerText = FeeMessage.ToString();
            oRoot.AppendChild(oChildNode);

            //fee paymentID
            oChildNode = oXMLDoc.CreateElement("FeePaymentID");
            oChildNode.InnerText = ItemIdentifer.ToString();
            oRoot.AppendChild(oChildNode);

            //Total if we want it
            if (bGetTotalAmount)
            {
                // The TotalAmount element is only written when GetTotalAmount is set. The double
                // is formatted in the current culture without a currency symbol. Example: 17.5
                // becomes "17.5" under en-US and "17,5" under de-DE.
                oChildNode = oXMLDoc.CreateElement("TotalAmount");
                oChildNode.InnerText = ResponseData.TotalAmount.ToString();
                oRoot.AppendChild(oChildNode);
            }



            //status date time
            oChildNode = oXMLDoc.CreateElement("StatusDateTime");
            // The status date uses the current culture's default DateTime format. It includes a
            // time part, 00:00 when the default Today is kept.
            oChildNode.InnerText = StatusDateTime.ToString();
            oRoot.AppendChild(oChildNode);


            //account name
            oChildNode = oXMLDoc.CreateElement("AccountName");
            oChildNode.InnerText = AccountName;
            oRoot.AppendChild(oChildNode);

            //pay display info
            oChildNode = oXMLDoc.CreateElement("PayDisplayInfo");
            oChildNode.InnerText = PayDisplayInfo;
            oRoot.AppendChild(oChildNode);

            //pay company name
            oChildNode = oXMLDoc.CreateElement("PayCompanyName");
            oChildNode.InnerText = PayCompanyName.ToString();
            oRoot.AppendChild(oChildNode);

            //customer number
            oChildNode = oXMLDoc.CreateElement("CustomerNumber");
            oChildNode.InnerText = CustomerNumber.ToString();
            oRoot.AppendChild(oChildNode);

            //customer memo
            oChildNode = oXMLDoc.CreateElement("CustomerMemo");
            oChildNode.InnerText = CustomerMemo.ToString();
            oRoot.AppendChild(oChildNode);



            //Error Number
            oChildNode = oXMLDoc.CreateElement("ErrorNumber");
            // For an int-backed enum, GetHashCode yields the numeric value, so this element
            // carries a number rather than the member name.
            oChildNode.InnerText = ErrorNumber.GetHashCode().ToString();
            oRoot.AppendChild(oChildNode);

            //Error Message Internal
            oChildNode = oXMLDoc.CreateElement("ErrorMsgInternal");
            oChildNode.InnerText =ErrorDescriptionInternal;
            oRoot.AppendChild(oChildNode);


            //Error Message
            oChildNode = oXMLDoc.CreateElement("ErrorMsg");
            oChildNode.InnerText =ErrorDescription;
            oRoot.AppendChild(oChildNode);


            //Containers
            if (sRetXml != null && sRetXml.Trim().Length > 0)
            {
                // This runs only when there are containers. Otherwise no Containers element is
                // written. The child's own Containers root is replaced by the element created
                // below, keeping only its Container entries.
                oItemXMLDoc = new XmlDocument();
                oItemXMLDoc.LoadXml(sRetXml);

                oChildNode = oXMLDoc.CreateElement("Containers");
                oChildNode.InnerXml = oItemXMLDoc.DocumentElement.InnerXml;
                oRoot.AppendChild(oChildNode);
            }



            sRetXml = "";
            oRoot = null;
            oChildNode = null;
            oItemXMLDoc = null;

			// OuterXml returns the document without an XML declaration, because none was loaded.
			return oXMLDoc.OuterXml;
		}

	}
}
