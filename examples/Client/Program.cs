// Does the COM client's part: creates KGnDspla, logs in and makes a few calls.
// Arguments: server port user password
using System;
using KGnDsplaBD;

var com = new KGnDspla();
com.Set_Appserver(args[0], args[1]);
int login = com.ProgramLogin(new object[] { args[2], args[3] }, out object dataOut, out string error);
Console.WriteLine($"ProgramLogin: {login} {error}");
if (login == 0)
{
    Console.WriteLine($"BuscarFechaServidor: {com.BuscarFechaServidor()}");
    object ownerData = "", parameters = DBNull.Value;
    com.AS_ApplyUpdates("Clientes", new object[] { "fila 1", "fila 2" }, 0, out int errorCount, ref ownerData);
    var rows = (object[])com.AS_GetRecords("Clientes", -1, out int recsOut, 0, null, ref parameters, ref ownerData);
    Console.WriteLine($"AS_GetRecords: {recsOut} filas");
    foreach (var row in rows) Console.WriteLine($"  {row}");
}
com.Dispose();
