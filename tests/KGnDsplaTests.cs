/*
 * Runs KGnDspla against the server that ServerFixture starts and checks what each call returns or
 * throws. One server process is shared by every test in the class. That server keeps provider rows
 * in static memory across sessions, so each test writes under its own provider name. Most tests
 * log in through LoggedIn and so get their own session. The restart test replaces the process,
 * which drops all rows and sessions.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

namespace KGnDsplaBD.Tests
{
    public class KGnDsplaTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;
        public KGnDsplaTests(ServerFixture server) { this.server = server; }

        /// <summary>
        /// Each call opens a new KGnDspla with its own server session and fails the test unless the
        /// login returns 0.
        /// </summary>
        KGnDspla LoggedIn()
        {
            var com = new KGnDspla();
            com.Set_Appserver("localhost", server.Port);
            Assert.Equal(0, com.ProgramLogin(new object[] { ServerFixture.User, ServerFixture.Password }, out _, out _));
            return com;
        }

        [Fact]
        public void ProgramLogin_AcceptsTheUserAndReportsRefusalsAndDeadPorts()
        {
            var com = new KGnDspla();
            com.Set_Appserver("localhost", server.Port);
            // The server answers a wrong password with 1 and this message, and the test expects
            // both to reach the caller unchanged.
            Assert.Equal(1, com.ProgramLogin(new object[] { ServerFixture.User, "mala" }, out _, out string refused));
            Assert.Equal("Usuario o contraseña incorrectos", refused);
            Assert.Equal(0, com.ProgramLogin(new object[] { ServerFixture.User, ServerFixture.Password }, out object user, out _));
            Assert.Equal(new object[] { ServerFixture.User }, user);

            // Nothing listens on port 1. The test expects the failed connection to come back as
            // result 0, with dataOut 0 and the failure text in error, rather than as an exception.
            var dead = new KGnDspla();
            dead.Set_Appserver("localhost", "1");
            Assert.Equal(0, dead.ProgramLogin(new object[] { ServerFixture.User, ServerFixture.Password }, out object none, out string error));
            Assert.Equal(0, none);
            Assert.False(string.IsNullOrEmpty(error));
        }

        [Fact]
        public void ProviderData_IsReadBack()
        {
            var com = LoggedIn();
            object owner = "", parameters = DBNull.Value;
            com.AS_ApplyUpdates("Leer", new object[] { "a", "b" }, 0, out _, ref owner);

            // Leer now holds "a" and "b". Count 1 goes through Take(1) on the server, which gives
            // only "a" and RecsOut 1.
            var rows = com.AS_GetRecords("Leer", 1, out int recsOut, 0, null, ref parameters, ref owner);
            Assert.Equal(new object[] { "a" }, rows);
            Assert.Equal(1, recsOut);
            // Parameters went out as DBNull. The test expects the ref argument to come back as ""
            // and the server to have stored the one-element array {""}.
            Assert.Equal("", parameters);
            Assert.Equal(new object[] { "" }, com.AS_GetParams("Leer", ref owner));

            Assert.Contains("Leer", (object[])com.AS_GetProviderNames());
            Assert.Equal("fila", com.AS_RowRequest("Leer", "fila", 0, ref owner));
            Assert.Equal(new object[] { "x" }, com.AS_DataRequest("Leer", new object[] { "x" }));
            // AS_DataRequest is echoed by the server, so DBNull is expected to arrive as {""} here
            // too.
            Assert.Equal(new object[] { "" }, com.AS_DataRequest("Leer", DBNull.Value));
        }

        [Fact]
        public void ProviderData_IsWritten()
        {
            var com = LoggedIn();
            object owner = "", parameters = new object[] { "p" };
            // The server returns null from AS_ApplyUpdates, and the test expects the caller to see
            // DBNull.Value instead.
            Assert.Equal(DBNull.Value, com.AS_ApplyUpdates("Escribir", new object[] { "a" }, 0, out int errors, ref owner));
            Assert.Equal(0, errors);
            com.AS_Execute("Escribir", "update", ref parameters, ref owner);
            Assert.Equal(new object[] { "p" }, com.AS_GetParams("Escribir", ref owner));
        }

        [Fact]
        public void Generic_SendsDBNullAsOneEmptyString()
        {
            var com = LoggedIn();
            Assert.Equal(2, com.Generic(new object[] { "a", 1 }, out object echo));
            Assert.Equal(new object[] { "a", 1 }, echo);
            // The server returns the length of the array it receives, so 1 shows that DBNull went
            // out as a single "".
            Assert.Equal(1, com.Generic(DBNull.Value, out echo));
            Assert.Equal(new object[] { "" }, echo);
        }

        [Fact]
        public void BuscarFechaServidor_GivesTheServersClock()
        {
            // The server runs on the same machine, so its DateTime.Now should fall within a minute
            // of the test's clock.
            Assert.InRange(LoggedIn().BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void InheritedAndOwnCalls_ReachTheServer()
        {
            var com = LoggedIn();
            com.ActualizarSalidas("PROG");
            com.BuscarPathProgramaArreglo(new object[] { "PROG" }, "", "U", "1", out object path);
            Assert.Equal(new object[] { "PROG" }, path);
            // GenerarRMT on the server returns the length of its input: three elements give 3.
            Assert.Equal(3, com.GenerarRMT(new object[] { 1, 2, 3 }));
            com.AsignaEmpresa(new object[] { "01" });
        }

        [Fact]
        public void EjecutarSQL_ReturnsTheServersResult()
        {
            var com = LoggedIn();
            Assert.Equal(0, com.EjecutarSQL(new object[] { "select 1" }, out object data, out string error));
            Assert.Equal(new object[] { "select 1" }, data);
            Assert.Equal("", error);
        }

        [Fact]
        public void NotificationsAndFiles_AreSent()
        {
            var com = LoggedIn();
            Assert.Equal(0, com.SendNotificationEmail(new object[] { "a@b" }, out object data, out _));
            Assert.Equal(new object[] { "a@b" }, data);
            // The server's Echo refuses an empty first element with 1 and "Datos de entrada
            // vacíos".
            Assert.Equal(1, com.SendFileToInterface(new object[] { "" }, out _, out string error));
            Assert.NotEmpty(error);
        }

        [Fact]
        public void AfterARestart_ReconnectingCallsLogInAgainAndOthersReportInactivity()
        {
            KGnDspla sql = LoggedIn(), updates = LoggedIn(), generic = LoggedIn();
            // The new process has none of the earlier sessions or rows. It faults any call from a
            // session that has not logged in again.
            server.Restart();

            // EjecutarSQL and AS_ApplyUpdates are expected to reconnect and log in again, so they
            // succeed. Generic is expected to report the inactivity message in a COMException
            // instead.
            Assert.Equal(0, sql.EjecutarSQL(new object[] { "select 1" }, out _, out _));
            object owner = "";
            Assert.Equal(DBNull.Value, updates.AS_ApplyUpdates("Reconexion", new object[] { "a" }, 0, out _, ref owner));
            var lost = Assert.Throws<COMException>(() => generic.Generic(new object[] { "a" }, out _));
            Assert.StartsWith("System.", lost.Message);
            Assert.EndsWith("El tiempo de inactividad ha sido superado, por favor ingrese nuevamente", lost.Message);
        }

        [Fact]
        public void Errors_ReachTheCallerAsTheCodeSays()
        {
            var com = LoggedIn();
            object owner = "", parameters = DBNull.Value;
            // The server faults on an unknown provider with a message naming it. The test expects
            // that fault as a COMException that keeps the name.
            var fault = Assert.Throws<COMException>(() => com.AS_GetRecords("NoExiste", -1, out _, 0, "", ref parameters, ref owner));
            Assert.Contains("NoExiste", fault.Message);

            // A non-array Data is expected to throw InvalidCastException as it is. The same kind
            // of argument to BuscarPathProgramaArreglo is expected wrapped in a COMException whose
            // message begins with the exception's type name.
            Assert.Throws<InvalidCastException>(() => com.AS_DataRequest("Leer", "no es arreglo"));
            var cast = Assert.Throws<COMException>(() => com.BuscarPathProgramaArreglo("no es arreglo", "", "", "", out _));
            Assert.StartsWith("System.InvalidCastException", cast.Message);
        }

        [Fact]
        public void Dispose_ClosesTheChannel()
        {
            var com = LoggedIn();
            // After Dispose, calls are expected to fail with a COMException whose message starts
            // with ObjectDisposedException's full name.
            com.Dispose();
            var closed = Assert.Throws<COMException>(() => com.Generic(new object[] { "a" }, out _));
            Assert.StartsWith("System.ObjectDisposedException", closed.Message);
        }
    }
}
