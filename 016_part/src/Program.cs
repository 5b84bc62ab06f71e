using System;

using System.Security.Cryptography;

using MySql;
using System.Data.Odbc;
using MySql.Data.MySqlClient;


using System.Net.Sockets;

using Funcoes;
using TCPServer;

using Microsoft.VisualBasic.FileIO;


using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static TCP_DRALELIN.Protocol.DRALELIN_Protocol;
using static System.Collections.Specialized.BitVector32;
using TCP_DRALELIN.Protocol;

internal static partial class TCP_DRALELIN
{
    /// <summary>
    /// Returns true when the identifier contains "@" anywhere, not only at the start; a null IMEI
    /// throws NullReferenceException rather than returning false.
    /// </summary>
    private static bool ProvaIMEI(string IMEI)
    {
        string myString = "@";
        // Ordinal, case-sensitive match.
        return IMEI.Contains(myString);
    }
}
