/*
 * Pipeline stage that calls the stored procedure FeeCheckSCACnoFee for each container in
 * item.ResponseData at item.TerminalID, records per-container failures, then forwards the item.
 * One command and one open connection are reused for the whole loop; only the container number
 * parameter changes. A failing container gets a Label-type DataContainerError, which PrePBuildXML
 * later uses to exclude it. If no container passes, including when the list is empty, the item is
 * marked ErrorDetailDisplay.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Ais.Framework.Data.Common;

namespace garraRio.FeePayment
{
    public class PrePCheckContainer : PProcessor
    {
        public PrePCheckContainer(Processor pp) : base(pp) { }

        public override void Process(IItem item)
        {
            if(item.ErrorNumber == ErrorNumberType.Success)
            {
                CheckContainer(item);

                base.Process(item);
            }
        }

        private void CheckContainer(IItem item)
        {
            SqlConnection sqlConn = new SqlConnection(item.ConnectionString);
            SqlCommand sqlCom = new SqlCommand("FeeCheckSCACnoFee", sqlConn);
            SqlDataAdapter sqlAdapter = new SqlDataAdapter();
            DataSet dsRet = null;
            DataContainers objContainers = null;
            DataContainerError objContainerError = null;
            int iRetCode = 0;
            string sRetCode = "";
            bool bRowExists = false;

            try
            {
                objContainers = (DataContainers) item.ResponseData;

                int iTotal = objContainers.Count;

                sqlCom.CommandType = CommandType.StoredProcedure;

                // The order of the Add calls fixes the indexes: @ContainerNumber is Parameters[1],
                // and its value is set on each loop pass.
                sqlCom.Parameters.Add("@TerminalID", SqlDbType.Int).Value = item.TerminalID;
                sqlCom.Parameters.Add("@ContainerNumber", SqlDbType.VarChar, 12);

                sqlAdapter.SelectCommand = sqlCom;
                sqlConn.Open();

                for(int i = 0; i < iTotal; i++)
                {
                    dsRet = new DataSet();

                    sqlCom.Parameters[1].Value = objContainers[i].ContainerNumber;

                    sqlAdapter.Fill(dsRet);

                    // The procedure must return exactly one table with one row. Any other shape is
                    // treated as a failure with code -1.
                    if(dsRet.Tables.Count == 1 && dsRet.Tables[0].Rows.Count == 1)
                    {
                        // A non-numeric ErrorNumber makes Int32.Parse throw. The catch then marks
                        // the whole item as Error.
                        iRetCode = Int32.Parse(dsRet.Tables[0].Rows[0]["ErrorNumber"].ToString());
                        if(iRetCode != 0)
                        {
                            sRetCode = dsRet.Tables[0].Rows[0]["ErrorDescription"].ToString();

                            // Code 2 also sets NotAllowedByTerminal, and, like any nonzero code,
                            // it still records an error below.
                            if(iRetCode == 2)
                            {
                                objContainers[i].NotAllowedByTerminal = true;
                            }
                        }
                    }
                    else
                    {
                        iRetCode = -1;
                        sRetCode = "Error when checking for container " + objContainers[i].ContainerNumber + "<br>";
                    }

                    // Every nonzero path assigns sRetCode in the same pass, so the message always
                    // belongs to this container.
                    if(iRetCode != 0)
                    {
                        objContainerError = new DataContainerError();

                        objContainerError.DisplayType = ErrorDisplayType.Label;
                        objContainerError.DisplayValue = sRetCode;

                        objContainers[i].ContainerErrorInfos.AddData(objContainerError);
                    }
                    else
                    {
                        // A single container with code 0 keeps the item in Success. For example,
                        // codes 2 and 0 give one error entry and one usable container.
                        bRowExists = true;
                    }

                    dsRet = null;
                }

                sqlConn.Close();

                if(!bRowExists)
                {
                    item.ErrorNumber = ErrorNumberType.ErrorDetailDisplay;
                    item.ErrorDescription = "No valid containers listed.  Please see details below.";
                    item.ErrorDescriptionInternal = "Error in CheckContainer.";
                }
            }
            catch(Exception e)
            {
                item.ErrorNumber = ErrorNumberType.Error;

                item.ErrorDescription = item.ErrorDescription +  "Error when processing data.<br>";
                item.ErrorDescriptionInternal = item.ErrorDescriptionInternal + e.ToString();
            }
            finally
            {
                // Closes the connection when an exception skipped the normal Close.
                if(sqlConn != null && sqlConn.State != ConnectionState.Closed)
                    sqlConn.Close();

                if(sqlCom != null)  sqlCom = null;
                if(sqlAdapter != null)  sqlAdapter = null;
                if(sqlConn != null)  sqlConn = null;
                if(dsRet != null)  dsRet = null;
                if(objContainers != null)  objContainers = null;
                if(objContainerError != null)  objContainerError = null;
            }
        }


    }
}
