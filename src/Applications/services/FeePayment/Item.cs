/*
 * Declares the enumerations used for error display, error outcome, item status, request detail
 * kind, item kind and validation kind. It also declares the IItem contract, which carries one fee
 * request through the processor chain. Each stage reads connection, protocol and container data
 * from an item and writes back the request string, the response and the error fields. The shown
 * stages check ErrorNumber before doing any work, so the first failure stops the later ones.
 */
using System;

namespace garraRio.FeePayment
{    
    public enum ErrorDisplayType
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 matches no named display type.
        /// </summary>
        Label = 1,
        RadioButton,
        LabelInfo
    }

    public enum ErrorNumberType
    {
        /// <summary>
        /// Success is 0, which is the default value of an enum field that has not been set.
        /// </summary>
        Success = 0,
        Error,
        ErrorDetailDisplay
    }

    public enum ItemStatus
    {
        CART = 1,
        CHEK,
        DELT,
        EPEN,
        PAID,
        PEND,
        VOID,
        CRED
    }

    public enum ItemDetailType
    {
        GetFee = 1,
        CheckOutFee,
        UpdFee,
        ExpFee,
        PosFee,
        ExpDay,
        ExpRec,
        CreFee,
        UpdFeeForCustomerInfo
    }

    public enum ItemType
    {
        ContainerFee = 1,
        garraRioSubscp,
        WCCP
    }

    public enum ItemDataValidationType
    {
        Required = 1
    }

    public interface IItem
    {
        ItemType ItemType { get; set; }
        ItemDetailType ItemDetailType { get; set; }
        Processor ItemProcessor { get; set; }
        Processor ItemProcessorSecond { get; set; }
        Int32 ItemIdentifer { get; set; }
        Int32 AccountId { get; set; }
        string AccountName { get; set; }
        string PayDisplayInfo { get; set; }
        string PayCompanyName { get; set; }
        Int32 TerminalID { get; set; }
        Boolean AcceptFuturePayments { get; set; }
        Int32 SellingCompanyID { get; set; }
        string SellingCompanyName { get; set; }
        string ProtocolCd { get; set; }
        string ConnectionString { get; set; }
        ErrorNumberType ErrorNumber { get; set; }
        string ErrorDescription { get; set; }
        string ErrorDescriptionInternal { get; set; }
        IData ProtocolData { get; set; }
        IData ProtocolDataSecond { get; set; }
        string ResponseString { get; set; }
        IData ResponseData { get; set; }
        string RequestString { get; set; }
        ItemStatus NewStatus { get; set; }
        DateTime StatusDateTime { get; set; }
        string CustomerNumber { get; set; }
        string CustomerMemo { get; set; }
        string FeeMessage { get; set; }
        /// <summary>
        /// Program prints this XML after processing, so it shows the item's final error and data
        /// fields.
        /// </summary>
        string ToXML();
    }
}
