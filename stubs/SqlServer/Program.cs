// Stand-in for SQL Server, which cannot run on these machines: a small server on 127.0.0.1 that speaks as much
// of SQL Server's TDS protocol as System.Data.SqlClient needs for the FeePayment service's calls. It accepts any
// login and hands each stored-procedure call on to PostgreSQL as SELECT * FROM name(parameters in order),
// answering the rows with every column as nvarchar, or PostgreSQL's error as a SQL Server error.
// Usage: SqlServer [port, 1433 by default] [PostgreSQL connection string]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Npgsql;

namespace garraRio.FeePayment.Stubs
{
    static class Program
    {
        #region Private Variables
        private static readonly byte[] arrCollation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };  // LCID 0x0409, sort id 52: code page 1252
        private static readonly byte[] arrPreLoginReply = { 0x00, 0x00, 0x0B, 0x00, 0x06, 0x01, 0x00, 0x11, 0x00, 0x01, 0xFF, 0x0F, 0x00, 0x07, 0xD0, 0x00, 0x00, 0x02 };  // VERSION 15.0.2000, ENCRYPTION not supported
        private const string sServerName = "SqlServer stand-in";
        private static Encoding objCodePage1252;
        private static string sPgConnectionString;
        #endregion

        static void Main(string[] args)
        {
            int iPort = args.Length > 0 ? int.Parse(args[0]) : 1433;
            sPgConnectionString = args.Length > 1 ? args[1] : "Host=127.0.0.1;Database=CA;Username=feepayment;Password=feepayment";
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            objCodePage1252 = Encoding.GetEncoding(1252);

            TcpListener objListener = new TcpListener(IPAddress.Loopback, iPort);
            objListener.Start();
            Console.WriteLine(sServerName + " listening on 127.0.0.1:" + iPort);
            while (true)
            {
                TcpClient objClient = objListener.AcceptTcpClient();
                Task.Run(() => Serve(objClient));
            }
        }

        #region Messages

        /// <summary>
        /// Answers the messages of one client connection until it closes.
        /// </summary>
        private static void Serve(TcpClient objClient)
        {
            using (objClient)
            {
                try
                {
                    NetworkStream objStream = objClient.GetStream();
                    byte bType;
                    while (true)
                    {
                        byte[] arrMessage = ReadMessage(objStream, out bType);
                        switch (bType)
                        {
                            case 0x12: Send(objStream, arrPreLoginReply); break;
                            case 0x10: Send(objStream, LoginReply()); break;
                            case 0x03: Send(objStream, RpcReply(arrMessage)); break;
                            // Language batches and every other message type get this error here,
                            // whereas SQL Server would run them.
                            default: Send(objStream, ErrorReply("Only stored-procedure calls are supported.", "")); break;
                        }
                    }
                }
                catch (IOException) { }  // the client closed the connection
            }
        }

        /// <summary>
        /// Reads the packets of one message and returns their payload.
        /// </summary>
        private static byte[] ReadMessage(Stream objStream, out byte bType)
        {
            MemoryStream objMessage = new MemoryStream();
            byte[] arrHeader = new byte[8];
            do
            {
                objStream.ReadExactly(arrHeader);
                byte[] arrPayload = new byte[((arrHeader[2] << 8) | arrHeader[3]) - 8];
                objStream.ReadExactly(arrPayload);
                objMessage.Write(arrPayload);
            } while ((arrHeader[1] & 0x01) == 0);  // bit 0: end of message
            bType = arrHeader[0];
            return objMessage.ToArray();
        }

        /// <summary>
        /// Sends a reply in packets of at most 4096 bytes.
        /// </summary>
        private static void Send(Stream objStream, byte[] arrPayload)
        {
            int iOffset = 0;
            byte bPacketID = 1;
            do
            {
                // Packets are cut at a fixed 4096 bytes, whereas SQL Server uses the packet size
                // agreed at login.
                int iLength = Math.Min(4096 - 8, arrPayload.Length - iOffset);
                byte bStatus = (byte)(iOffset + iLength == arrPayload.Length ? 0x01 : 0x00);
                objStream.Write(new byte[] { 0x04, bStatus, (byte)((iLength + 8) >> 8), (byte)(iLength + 8), 0, 0, bPacketID++, 0 });
                objStream.Write(arrPayload, iOffset, iLength);
                iOffset += iLength;
            } while (iOffset < arrPayload.Length);
        }

        #endregion

        #region Replies

        /// <summary>
        /// Accepts any login: the collation, LOGINACK and DONE.
        /// </summary>
        private static byte[] LoginReply()
        {
            MemoryStream objReply = new MemoryStream();
            BinaryWriter objWriter = new BinaryWriter(objReply);
            objWriter.Write(new byte[] { 0xE3, 0x08, 0x00, 0x07, 0x05 });  // ENVCHANGE collation, new value
            objWriter.Write(arrCollation);
            objWriter.Write((byte)0);                                      // no old value
            WriteToken(objWriter, 0xAD, oBody =>
            {
                oBody.Write((byte)1);                                      // SQL interface
                oBody.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });        // TDS 7.4
                WriteBVarChar(oBody, sServerName);
                oBody.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            });
            WriteDone(objWriter, 0xFD, 0);
            return objReply.ToArray();
        }

        /// <summary>
        /// Runs a stored-procedure call on PostgreSQL and answers its rows, or its error.
        /// </summary>
        private static byte[] RpcReply(byte[] arrMessage)
        {
            string sProcedure = "";
            try
            {
                BinaryReader objReader = new BinaryReader(new MemoryStream(arrMessage));
                objReader.ReadBytes(objReader.ReadInt32() - 4);                   // ALL_HEADERS
                sProcedure = Encoding.Unicode.GetString(objReader.ReadBytes(objReader.ReadUInt16() * 2));
                objReader.ReadUInt16();                                           // option flags
                List<object> lstValues = new List<object>();
                while (objReader.BaseStream.Position < objReader.BaseStream.Length)
                {
                    // Parameters are bound by position and their names are dropped, whereas SQL
                    // Server binds named parameters by name. The status byte is ignored too, so
                    // output parameters get no value back.
                    objReader.ReadBytes(objReader.ReadByte() * 2);                // parameter name
                    objReader.ReadByte();                                         // status
                    lstValues.Add(ReadValue(objReader));
                }

                using (NpgsqlConnection pgConn = new NpgsqlConnection(sPgConnectionString))
                {
                    pgConn.Open();
                    NpgsqlCommand pgCom = new NpgsqlCommand("SELECT * FROM " + sProcedure + "(" + string.Join(", ", lstValues.Select((oValue, i) => "$" + (i + 1))) + ")", pgConn);
                    foreach (object oValue in lstValues)
                    {
                        pgCom.Parameters.Add(new NpgsqlParameter { Value = oValue });
                    }
                    using (NpgsqlDataReader pgReader = pgCom.ExecuteReader())
                    {
                        return RowsReply(pgReader);
                    }
                }
            }
            catch (Exception e)
            {
                return ErrorReply(e.Message, sProcedure);
            }
        }

        /// <summary>
        /// COLMETADATA with every column as nvarchar, a ROW for each row, then DONEPROC.
        /// </summary>
        private static byte[] RowsReply(NpgsqlDataReader pgReader)
        {
            MemoryStream objReply = new MemoryStream();
            BinaryWriter objWriter = new BinaryWriter(objReply);
            objWriter.Write((byte)0x81);
            objWriter.Write((ushort)pgReader.FieldCount);
            for (int i = 0; i < pgReader.FieldCount; i++)
            {
                objWriter.Write(0);                  // user type
                objWriter.Write((ushort)0x0001);     // nullable
                objWriter.Write((byte)0xE7);         // nvarchar(4000)
                objWriter.Write((ushort)8000);
                objWriter.Write(arrCollation);
                WriteBVarChar(objWriter, pgReader.GetName(i));
            }
            while (pgReader.Read())
            {
                objWriter.Write((byte)0xD1);
                for (int i = 0; i < pgReader.FieldCount; i++)
                {
                    if (pgReader.IsDBNull(i))
                    {
                        objWriter.Write((ushort)0xFFFF);
                        continue;
                    }
                    byte[] arrValue = Encoding.Unicode.GetBytes(Convert.ToString(pgReader.GetValue(i), CultureInfo.InvariantCulture));
                    objWriter.Write((ushort)arrValue.Length);
                    objWriter.Write(arrValue);
                }
            }
            // No RETURNSTATUS token is sent, and the row count is zero without the count bit set,
            // whereas SQL Server reports the procedure's return status and its row counts.
            WriteDone(objWriter, 0xFE, 0x0000);
            return objReply.ToArray();
        }

        /// <summary>
        /// An ERROR that the client raises as a SqlException, then DONEPROC with the error bit.
        /// </summary>
        private static byte[] ErrorReply(string sMessage, string sProcedure)
        {
            MemoryStream objReply = new MemoryStream();
            BinaryWriter objWriter = new BinaryWriter(objReply);
            WriteToken(objWriter, 0xAA, oBody =>
            {
                // Every error carries number 50000, state 1 and severity 16, whereas SQL Server
                // sends each error's own number, state and severity. Only the PostgreSQL message
                // text survives.
                oBody.Write(50000);                  // number
                oBody.Write((byte)1);                // state
                oBody.Write((byte)16);               // class
                oBody.Write((ushort)sMessage.Length);
                oBody.Write(Encoding.Unicode.GetBytes(sMessage));
                WriteBVarChar(oBody, sServerName);
                WriteBVarChar(oBody, sProcedure);
                oBody.Write(0);                      // line number
            });
            WriteDone(objWriter, 0xFE, 0x0002);
            return objReply.ToArray();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Reads one RPC parameter value: int (INTN), varchar or nvarchar.
        /// </summary>
        private static object ReadValue(BinaryReader objReader)
        {
            byte bType = objReader.ReadByte();
            if (bType == 0x26)
            {
                objReader.ReadByte();                // max length
                byte bLength = objReader.ReadByte();
                return bLength == 0 ? DBNull.Value : bLength == 8 ? objReader.ReadInt64() : (object)objReader.ReadInt32();
            }
            if (bType != 0xA7 && bType != 0xE7)
            {
                // Any other parameter type, such as a date or a decimal, makes the whole call come
                // back as an error reply here, though SQL Server accepts it.
                throw new NotSupportedException("TDS type 0x" + bType.ToString("X2") + " is not supported.");
            }
            bool bLong = objReader.ReadUInt16() == 0xFFFF;  // (max): the value comes in chunks
            objReader.ReadBytes(5);                  // collation
            MemoryStream objValue = new MemoryStream();
            if (bLong)
            {
                if (objReader.ReadUInt64() == ulong.MaxValue)
                {
                    return DBNull.Value;
                }
                for (int iChunk = objReader.ReadInt32(); iChunk > 0; iChunk = objReader.ReadInt32())
                {
                    objValue.Write(objReader.ReadBytes(iChunk));
                }
            }
            else
            {
                ushort iLength = objReader.ReadUInt16();
                if (iLength == 0xFFFF)
                {
                    return DBNull.Value;
                }
                objValue.Write(objReader.ReadBytes(iLength));
            }
            return (bType == 0xA7 ? objCodePage1252 : Encoding.Unicode).GetString(objValue.ToArray());
        }

        private static void WriteToken(BinaryWriter objWriter, byte bToken, Action<BinaryWriter> actBody)
        {
            MemoryStream objBody = new MemoryStream();
            actBody(new BinaryWriter(objBody));
            objWriter.Write(bToken);
            objWriter.Write((ushort)objBody.Length);
            objWriter.Write(objBody.ToArray());
        }

        private static void WriteBVarChar(BinaryWriter objWriter, string sValue)
        {
            objWriter.Write((byte)sValue.Length);
            objWriter.Write(Encoding.Unicode.GetBytes(sValue));
        }

        private static void WriteDone(BinaryWriter objWriter, byte bToken, ushort iStatus)
        {
            objWriter.Write(bToken);
            objWriter.Write(iStatus);
            objWriter.Write((ushort)0);              // current command
            objWriter.Write(0L);                     // row count
        }

        #endregion
    }
}
