/*
 * Entry point for a fee lookup. It runs the check, build-XML and HTTP-post stages on an item, then
 * converts the terminal's XML charges response into JSON. The response is deserialized to
 * GetChargesResponse. Each charge breakdown line becomes a ContainerFee, with its code taken from
 * the fee master table. Demurrage lines are folded into one running entry per container.
 * GetChargesFees then flattens the result into one ChargesFeesInstance and serializes it. On
 * failure the method returns an empty string and the item's error fields describe what happened.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Ais.Framework.Data.Common;
using System.Configuration;
using Newtonsoft.Json;


namespace garraRio.FeePayment
{
    public class ProcessorHTTP
    {

        #region Public Methods

        /// <summary>
        /// Returns JSON only when the chain and the conversion both succeed. Otherwise it returns
        /// an empty string, and any exception thrown here is swallowed.
        /// </summary>
        public string Process(IItem item)
        {
            string sResMesg = string.Empty;
            Processor objProcessor;
            try
            {
                if (item.ErrorNumber == ErrorNumberType.Success)
                {
                    // Construction order sets execution order: PrePCheckContainer runs first, then
                    // PrePBuildXML, then ProcessorHTTPConnect. Each stage does its own work before
                    // forwarding.
                    objProcessor = new PrePCheckContainer(new PrePBuildXML(new ProcessorHTTPConnect()));
                    objProcessor.Process(item);

                    if (item.ErrorNumber == ErrorNumberType.Success)
                    {
                        sResMesg = ConvertToFeesJSON(item);
                    }
                    else
                    {
                        // Any failure from the chain, including an Error set in a catch, is
                        // reported to the caller as ErrorDetailDisplay.
                        item.ErrorNumber = ErrorNumberType.ErrorDetailDisplay;
                    }
                }
            }
            catch (Exception)
            {
            }
            return sResMesg;
        }

        private string SerializeClassObject(object objValue)
        {
            var sResMesg = JsonConvert.SerializeObject(objValue, Newtonsoft.Json.Formatting.None,
                                   new JsonSerializerSettings
                                   {
                                       NullValueHandling = NullValueHandling.Ignore,
                                       TypeNameHandling = TypeNameHandling.None
                                   });
            return sResMesg;
        }


        private string ConvertToFeesJSON(IItem item)
        {

            string sResponse = string.Empty;
            try
            {
                // Reads the reply that ProcessorHTTPConnect stored on the first DataHTTP entry.
                string strResponseXML = ((DataHTTPs)item.ProtocolData)[0].ResponseXMLDoc.InnerXml;
                XmlReader xmlReader = XmlReader.Create(GenerateStreamFromString(strResponseXML));
                XmlSerializer serializer = new XmlSerializer(typeof(GetChargesResponse));

                GetChargesResponse objGetChargesResponse = null;

                // If the root does not match GetChargesResponse, the object stays null. The result
                // is then JSON with an empty fee list rather than an error.
                if (serializer.CanDeserialize(xmlReader))
                {
                    objGetChargesResponse = (GetChargesResponse)serializer.Deserialize(xmlReader);
                }

                List<ChargesFeesInstance> lstChargesFeesInstance = new List<ChargesFeesInstance>();
                ChargesFeesInstance objChargesFeesInstance = new ChargesFeesInstance();

                List<ChargesFees> lstChargesFees = new List<ChargesFees>();

                if (objGetChargesResponse != null && objGetChargesResponse.ChargesBody != null && objGetChargesResponse.ChargesBody.Container.Length > 0)
                {
                    // The fee master is loaded once per response. dtContainerFeeMaster stays null
                    // when the dataset has no tables.
                    DataSet dsContainerFeeMaster = GetFeeCodeMaster();
                    DataTable dtContainerFeeMaster = null;
                    if (dsContainerFeeMaster != null && dsContainerFeeMaster.Tables.Count > 0)
                        dtContainerFeeMaster = dsContainerFeeMaster.Tables["FeeCodeMaster"];

                    foreach (GetContainers objGetContainers in objGetChargesResponse.ChargesBody.Container)
                    {
                        objChargesFeesInstance = new ChargesFeesInstance();
                        // A container with null Charges adds no entry. A container with an empty
                        // Charges array adds an entry with no fees.
                        if (objGetContainers.Charges != null)
                        {
                            lstChargesFees = new List<ChargesFees>();
                            if (objGetContainers.Charges.Length > 0)
                            {
                                ChargesFees objChargesFees;
                                // Both values are declared per container, outside the charge loop.
                                // iDayNumber counts that container's charge entries starting at 0,
                                // and dDemAmount keeps summing demurrage across all of them.
                                Int32 iDayNumber = 0;
                                decimal dDemAmount = 0;

                                foreach (GetContainerCharges objGetContainerCharges in objGetContainers.Charges)
                                {
                                    objChargesFees = new ChargesFees();
                                    objChargesFees.ContainerNumber = objGetContainers.ContainerNumber;

                                    // A charge with an empty breakdown adds nothing, but it still
                                    // advances iDayNumber.
                                    if (objGetContainerCharges.ChargeBreakdown.Length > 0)
                                    {
                                        Int32 iFeeNumber = 0;
                                        Int32 iDemFeeNumber = -1;
                                        // One slot per breakdown line, indexed by iFeeNumber.
                                        // Slots left unfilled stay null and are removed before the
                                        // result is stored.
                                        ContainerFee[] arrayContainerFee = new ContainerFee[objGetContainerCharges.ChargeBreakdown.Length];

                                        // Collects the demurrage of the first charge entry. After
                                        // the loop it is placed in the slot of the first demurrage
                                        // line.
                                        ContainerFee objContainerFee = new ContainerFee();

                                        foreach (GetContainerChargesBreakdown objGetContainerChargesBreakdown in objGetContainerCharges.ChargeBreakdown)
                                        {

                                            /*Check for day 0 charge type */
                                            if (iDayNumber == 0)
                                            {
                                                // Case-insensitive substring match, so any charge
                                                // type containing demurrage is folded.
                                                if (objGetContainerChargesBreakdown.ChargeType.ToUpper().Contains("DEMURRAGE"))
                                                {
                                                    // The first demurrage line reserves its slot; later
                                                    // ones only add to the amount. For example,
                                                    // Demurrage 50, Gate 10, Demurrage 30 gives a Day 1
                                                    // Demurrage of 80 with code 4I, then Gate 10.
                                                    if (iDemFeeNumber == -1)
                                                    {
                                                        iDemFeeNumber = iFeeNumber;
                                                        arrayContainerFee[iDemFeeNumber] = new ContainerFee();
                                                    }

                                                    dDemAmount = dDemAmount + objGetContainerChargesBreakdown.AmountDue;
                                                    objContainerFee.FeeAmount = dDemAmount;
                                                    objContainerFee.FeeDescription = "Day " + (iDayNumber + 1).ToString() + " Demurrage";
                                                    objContainerFee.FeeCode = "4I";
                                                }
                                                else
                                                {
                                                    // Matches SSA_Description with single quotes doubled
                                                    // for the DataTable filter syntax. A match supplies
                                                    // the description and fee code from the table.
                                                    DataRow[] dr = dtContainerFeeMaster.Select("SSA_Description = '" + objGetContainerChargesBreakdown.ChargeType.Replace("'", "''") + "'");
                                                    arrayContainerFee[iFeeNumber] = new ContainerFee();
                                                    arrayContainerFee[iFeeNumber].FeeAmount = objGetContainerChargesBreakdown.AmountDue;
                                                    if (dr.Length > 0)
                                                    {
                                                        arrayContainerFee[iFeeNumber].FeeDescription = Convert.ToString(dr[0]["Description"]);
                                                        arrayContainerFee[iFeeNumber].FeeCode = Convert.ToString(dr[0]["ContainerFee_Cd"]);
                                                    }
                                                    else
                                                    {
                                                        // An unmatched charge keeps the terminal's charge
                                                        // type text and takes the code of the Other Terminal
                                                        // Fees row. If that row is also missing, the fee
                                                        // carries only an amount.
                                                        DataRow[] dr1 = dtContainerFeeMaster.Select("SSA_Description = 'Other Terminal Fees'");
                                                        if (dr1.Length > 0)
                                                        {
                                                            arrayContainerFee[iFeeNumber].FeeDescription = objGetContainerChargesBreakdown.ChargeType;
                                                            arrayContainerFee[iFeeNumber].FeeCode = Convert.ToString(dr1[0]["ContainerFee_Cd"]);
                                                        }
                                                    }
                                                }
                                            }
                                            else if (iDayNumber > 0)
                                            {
                                                // For the second and later charge entries only
                                                // demurrage counts. Each such line rewrites slot 0
                                                // with the running total. For example, 80 on entry 0
                                                // plus 40 on entry 1 gives 120, Day 2 Demurrage,
                                                // code 4I1.
                                                if (objGetContainerChargesBreakdown.ChargeType.ToUpper().Contains("DEMURRAGE"))
                                                {
                                                    arrayContainerFee[0] = new ContainerFee();
                                                    dDemAmount = dDemAmount + objGetContainerChargesBreakdown.AmountDue;
                                                    arrayContainerFee[0].FeeAmount = dDemAmount;
                                                    arrayContainerFee[0].FeeDescription = "Day " + (iDayNumber + 1).ToString() + " Demurrage";
                                                    arrayContainerFee[0].FeeCode = "4I" + iDayNumber.ToString();
                                                }
                                            }
                                            iFeeNumber++;
                                        }
                                        if (iDayNumber == 0 && iDemFeeNumber >= 0)
                                        {
                                            arrayContainerFee[iDemFeeNumber] = objContainerFee;
                                        }
                                        // Later entries keep only slot 0. When that entry had no
                                        // demurrage, slot 0 is null and the entry ends with an
                                        // empty fee array.
                                        if (iDayNumber > 0)
                                            Array.Resize<ContainerFee>(ref arrayContainerFee, 1);
                                        // Drops null slots, so the stored fees hold only filled
                                        // entries.
                                        arrayContainerFee = arrayContainerFee.Where(c => c != null).ToArray();
                                        objChargesFees.ContainerFee = arrayContainerFee;
                                        lstChargesFees.Add(objChargesFees);
                                    }
                                    iDayNumber++;
                                }
                            }
                            objChargesFeesInstance.ChargesFees = lstChargesFees.ToArray();
                            lstChargesFeesInstance.Add(objChargesFeesInstance);
                        }
                    }
                }

                // Runs even when nothing was converted, which produces an instance with an empty
                // ChargesFees array.
                sResponse = GetChargesFees(lstChargesFeesInstance);

                return sResponse;
            }
            catch (Exception e)
            {
                item.ErrorNumber = ErrorNumberType.Error;

                item.ErrorDescription = item.ErrorDescription + "Error when processing data.<br>";
                item.ErrorDescriptionInternal = item.ErrorDescriptionInternal + e.ToString();
            }
            return sResponse;
        }

        /// <summary>
        /// Merges each container's per-day ChargesFees into one ChargesFees that holds the
        /// container number and all its fees, each with FeeStatus DUE. All containers are wrapped
        /// in one ChargesFeesInstance. For example, day 0 with Demurrage 80 and Gate 10 plus day 1
        /// with Demurrage 120 gives one container with three fees.
        /// </summary>
        private string GetChargesFees(List<ChargesFeesInstance> lstChargesFeesInstance)
        {
            ChargesFeesInstance objChargesFeesInstance = new ChargesFeesInstance();
            List<ChargesFees> lstChargesFees = new List<ChargesFees>();
            ChargesFees objChargesFees = new ChargesFees();
            ContainerFee objContainerFee = new ContainerFee();

            foreach (ChargesFeesInstance objInstance in lstChargesFeesInstance)
            {
                objChargesFees = new ChargesFees();
                List<ContainerFee> lstContainerFee = new List<ContainerFee>();

                foreach (ChargesFees objContainerFees in objInstance.ChargesFees)
                {
                    // All entries in one instance come from a single container, so overwriting the
                    // number on each pass leaves the same value.
                    objChargesFees.ContainerNumber = objContainerFees.ContainerNumber;
                    foreach (ContainerFee objContainerFee1 in objContainerFees.ContainerFee)
                    {
                        objContainerFee = new ContainerFee();
                        objContainerFee.FeeAmount = objContainerFee1.FeeAmount;
                        objContainerFee.FeeCode = objContainerFee1.FeeCode;
                        objContainerFee.FeeDescription = objContainerFee1.FeeDescription;
                        objContainerFee.FeeStatus = "DUE";
                        lstContainerFee.Add(objContainerFee);
                    }
                }
                objChargesFees.ContainerFee = lstContainerFee.ToArray();
                lstChargesFees.Add(objChargesFees);
            }
            objChargesFeesInstance.ChargesFees = lstChargesFees.ToArray();
            string sResMesg = JsonConvert.SerializeObject(objChargesFeesInstance);

            return sResMesg;

        }

        /// <summary>
        /// Writes the text with StreamWriter's default UTF-8 encoding and rewinds to 0 so the
        /// reader starts at the beginning. The writer is not disposed, because that would close the
        /// stream.
        /// </summary>
        private Stream GenerateStreamFromString(string s)
        {
            MemoryStream stream = new MemoryStream();
            StreamWriter writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        private DataSet GetFeeCodeMaster()
        {
            // Resolves the connection named CA through DbHelper; item.ConnectionString is not used
            // here.
            var sqlCnn = DbHelper.ResolveConnection("CA");
            // Names the first result table FeeCodeMaster, the name ConvertToFeesJSON looks up.
            return SQLHelper.ExecuteDataset(sqlCnn, CommandType.StoredProcedure, "TSP_GetFeeCodeMaster", new string[] { "FeeCodeMaster" });
        }
        #endregion

    }
}
