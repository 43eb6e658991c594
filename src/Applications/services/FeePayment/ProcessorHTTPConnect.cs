/*
 * Final pipeline stage. It posts item.RequestString to the URL in the first DataHTTP entry's
 * ProtocolIdentifier and stores the reply, parsed as XML, in that entry's ResponseXMLDoc for
 * ProcessorHTTP to read. It forwards to no other stage. Any failure marks the item
 * ErrorDetailDisplay with a message that the terminal's server is not responding. After every
 * attempt, successful or failed, the request, the response and the internal error text are written
 * to a log file.
 */
using System;
using System.Data;
using System.Xml;
using System.Net;
using System.IO;
using System.Text;
using System.Configuration;

namespace garraRio.FeePayment
{
    public class ProcessorHTTPConnect : Processor
    {
        public ProcessorHTTPConnect()
        {
        }

        public void Process(IItem item)
        {
            // When an earlier stage failed, no request is sent and no log file is written.
            if(item.ErrorNumber == ErrorNumberType.Success)
            {
                HTTPConnect(item);                
            }
        }

        private void HTTPConnect(IItem item)
        {
            HttpWebRequest req = null;
            byte[] bytes = null;
            UTF8Encoding encoding = new System.Text.UTF8Encoding();
            Stream reqStream = null;
            System.Net.HttpWebResponse resp = null;
            StreamReader sr = null;
            string sResult = "";
            string sRequest = "";
            string sIdentifier = "";
            int iUserIDPos = 0;
            DataHTTP objProtocolData = null;

            try
            {
                objProtocolData = ((DataHTTPs)item.ProtocolData)[0];

                sIdentifier = objProtocolData.ProtocolIdentifier;
                // A missing URL or request is thrown on purpose, so it is reported and logged
                // through the same catch as a network failure.
                if(sIdentifier == null || sIdentifier.Trim().Length <= 0)
                {
                    throw new Exception("no ProtocolIdentifier in HTTPConnect.");
                }

                sRequest = item.RequestString;
                if(sRequest == null || sRequest.Trim().Length <= 0)
                {
                    throw new Exception("no request string in HTTPConnect.");
                }

                // ContentLength uses the UTF-8 byte count, not the character count. For example, é
                // is one character but two bytes.
                bytes = encoding.GetBytes(sRequest);

                // Open the connection to the remote URL
                // using an HTTPWebRequest object.
                req = (HttpWebRequest) WebRequest.Create(sIdentifier);                
                req.Method = "POST";
                req.ContentType = "text/plain";
                req.ContentLength = bytes.Length;
                // Credentials are attached only when both UserID and Password are non-empty.
                if(objProtocolData.UserID.Length > 0 && objProtocolData.Password.Length > 0)
                {
                    // Splits UserID at the first backslash into domain and user name. For example,
                    // ab\cd gives domain ab and user cd. A backslash at position 0 falls to the
                    // else branch, and the whole string is used as the user name.
                    iUserIDPos = objProtocolData.UserID.IndexOf("\\");
                    if(iUserIDPos > 0)
                    {
                        req.Credentials = new System.Net.NetworkCredential(objProtocolData.UserID.Substring(iUserIDPos + 1, objProtocolData.UserID.Length - iUserIDPos - 1), objProtocolData.Password, objProtocolData.UserID.Substring(0, iUserIDPos));
                    }
                    else
                    {
                        req.Credentials = new System.Net.NetworkCredential(objProtocolData.UserID, objProtocolData.Password);
                    }
                }

                // The body is written and the stream closed before GetResponse, so the full
                // request is sent.
                reqStream = req.GetRequestStream();

                reqStream.Write(bytes, 0, bytes.Length);
                reqStream.Close();

                resp = (HttpWebResponse) req.GetResponse();

                // Put the response into
                // a string and return the value.
                sr = new StreamReader(resp.GetResponseStream());
                sResult = sr.ReadToEnd();
                
                sr.Close();
                resp.Close();
                req.Abort();
                objProtocolData.ResponseXMLDoc = new XmlDocument();
                // A reply that is not XML makes LoadXml throw, and it is reported as the server
                // not responding.
                objProtocolData.ResponseXMLDoc.LoadXml(sResult);
            }
            catch(Exception e)
            {
                item.ErrorNumber = ErrorNumberType.ErrorDetailDisplay;

                item.ErrorDescription = item.ErrorDescription + "The server at " + objProtocolData.TerminalCode + " is not responding. We will contact the terminal to get this problem fixed. Please try again in a few minutes to make your payment.<br>";
                item.ErrorDescriptionInternal = item.ErrorDescriptionInternal + e.ToString();
            }
            finally
            {
                // Runs after success or failure. It creates the log folder if needed and names the
                // file FEE_, then AccountId, TerminalID and the current file time, joined by
                // underscores.
                string logPath = ConfigurationManager.AppSettings["ServiceLogPath"];
                if (!Directory.Exists(logPath))
                {
                    Directory.CreateDirectory(logPath);
                }
                string sFileName = Path.Combine(logPath, "FEE_" + item.AccountId.ToString() + "_" + item.TerminalID.ToString() + "_" + DateTime.Now.ToFileTime().ToString() + ".txt");
                StreamWriter sw = File.CreateText(sFileName);

                // Log layout: request, two blank lines, response, two blank lines, then the
                // internal error text, which includes text accumulated by earlier stages.
                sw.WriteLine(sRequest);					
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine(sResult);
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine(item.ErrorDescriptionInternal);

                sw.Close();

                if(req != null)  req = null;
                if(bytes != null)  bytes = null;
                if(encoding != null)  encoding = null;
                if(reqStream != null)  reqStream = null;
                if(resp != null)  resp = null;
                if(sr != null)  sr = null;
                if(objProtocolData != null)  objProtocolData = null;
                sResult = "";
                sRequest = "";
            }
        }
    }
}
