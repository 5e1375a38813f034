using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KIgCingeBD;
using Xunit;

public class KIgCingeTests : IDisposable
{
    private readonly int port;
    private ServiceHost host;

    public KIgCingeTests()
    {
        // Port 0 lets the system pick an unused port; it is read back and the listener stopped so
        // the host can take it.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        host = AppServer.AppServer.Host(port, new[] { "E01", "E02" });
    }

    public void Dispose()
    {
        // Abort tears the host down without waiting for sessions the test left open.
        host.Abort();
    }

    private KIgCinge Connect()
    {
        KIgCinge server = new KIgCinge();
        server.Set_Appserver("localhost", port.ToString());
        return server;
    }

    private KIgCinge LoggedIn()
    {
        KIgCinge server = Connect();
        object dataOut;
        string error;
        Assert.Equal(0, server.ProgramLogin(new object[] { "ana", "secreto" }, out dataOut, out error));
        return server;
    }

    private void RestartServer()
    {
        host.Close();
        // Sessions on the new host start with no user, but the stub's static provider table
        // survives.
        host = AppServer.AppServer.Host(port, new[] { "E01", "E02" });
    }

    [Fact]
    public void ProgramLogin_ReturnsServerAnswerOrError()
    {
        object dataOut;
        string error;
        Assert.Equal(0, Connect().ProgramLogin(new object[] { "ana", "secreto" }, out dataOut, out error));
        Assert.Equal(new object[] { "ana" }, (object[])dataOut);

        Assert.Equal(1, Connect().ProgramLogin(new object[] { "ana", "" }, out dataOut, out error));
        Assert.Equal("Usuario o clave inválidos", error);
    }

    [Fact]
    public void GetRecords_SendsParamsAsArrayAndClearsThem()
    {
        KIgCinge server = LoggedIn();
        object owner = null;
        int recsOut;
        foreach (object given in new object[] { 5, DBNull.Value, new object[] { 1, 2 } })
        {
            object param = given;
            server.AS_GetRecords("records", -1, out recsOut, 0, null, ref param, ref owner);
            // The stub reports the length of the Params array it receives, so 5 or DBNull.Value
            // gives 1 and the two-element array gives 2.
            Assert.Equal(given is object[] ? 2 : 1, recsOut);
            Assert.Equal("", param);
        }
    }

    [Fact]
    public void ApplyUpdates_ReturnsDBNullAndSavesDelta()
    {
        KIgCinge server = LoggedIn();
        object owner = null;
        object param = "";
        int count;
        // The stub returns null, so the expected DBNull.Value comes from KIgCinge; the saved delta
        // is then read back under the same provider.
        Assert.Same(DBNull.Value, server.AS_ApplyUpdates("clientes", "delta-1", 0, out count, ref owner));
        Assert.Equal(0, count);
        Assert.Equal("delta-1", server.AS_GetRecords("clientes", -1, out count, 0, "", ref param, ref owner));
    }

    [Fact]
    public void ProviderParamsRowAndDataRequests_ReturnAnswers()
    {
        KIgCinge server = LoggedIn();
        object owner = null;
        object param = "p1";
        int count;
        server.AS_ApplyUpdates("pedidos", "d", 0, out count, ref owner);
        // Contains, not equality, because the stub's static table also holds providers saved by
        // other tests in the process.
        Assert.Contains("pedidos", ((string)server.AS_GetProviderNames()).Split(';'));
        server.AS_Execute("pedidos", "UPDATE", ref param, ref owner);
        Assert.Equal("p1", server.AS_GetParams("pedidos", ref owner));
        Assert.Equal("fila", server.AS_RowRequest("pedidos", "fila", 1, ref owner));
        // The stub returns the length of the array it gets, so 1 shows the single DBNull.Value
        // went over as a one-element array.
        Assert.Equal(1, server.AS_DataRequest("pedidos", DBNull.Value));
    }

    [Fact]
    public void ProgramCalls_ReturnResults()
    {
        KIgCinge server = LoggedIn();
        object dataOut;
        Assert.Equal(2, server.Generic(new object[] { "a", 7 }, out dataOut));
        Assert.Equal(new object[] { "a", 7 }, (object[])dataOut);
        Assert.InRange(server.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        server.ActualizarSalidas("P01");
        server.BuscarPathProgramaArreglo(new object[] { "P01", "P02" }, "", "U", "ana", out dataOut);
        Assert.Equal(new object[] { "P01.exe", "P02.exe" }, (object[])dataOut);
        Assert.Equal(3, server.GenerarRMT(new object[] { 1, 2, 3 }));
    }

    [Fact]
    public void Companies_ChosenCompanyReachesSql()
    {
        KIgCinge server = LoggedIn();
        object dataOut;
        string error;
        Assert.Equal(0, server.CargarEmpresas(new object[0], out dataOut, out error));
        Assert.Equal(new object[] { "E01", "E02" }, (object[])dataOut);
        server.AsignaEmpresa(new object[] { "E02" });
        Assert.Equal(0, server.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
        // The stub echoes the statement and the session's company, so E02 shows AsignaEmpresa's
        // choice stayed with the session.
        Assert.Equal(new object[] { "SELECT 1", "E02" }, (object[])dataOut);
    }

    [Fact]
    public void Dispose_ClosesChannel()
    {
        KIgCinge server = LoggedIn();
        server.Dispose();
        Assert.Throws<COMException>(() => server.BuscarFechaServidor());
    }

    [Fact]
    public void ServerFault_ReachesCallerWithItsText()
    {
        // Without a login the stub throws a FaultException, which arrives as a COMException with
        // the same text.
        COMException e = Assert.Throws<COMException>(() => Connect().BuscarFechaServidor());
        Assert.Equal("Se requiere iniciar sesión", e.Message);
    }

    [Fact]
    public void AfterServerRestart_RetryingCallsReconnectAndLogIn()
    {
        KIgCinge server = LoggedIn();
        object owner = null;
        object param = "";
        object dataOut;
        string error;
        int count;
        RestartServer();
        // This call and the next can succeed only if KIgCinge opens a new session and logs in
        // again, since after each restart the session has no user.
        server.AS_GetRecords("records", -1, out count, 0, "", ref param, ref owner);
        RestartServer();
        Assert.Equal(0, server.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
    }

    [Fact]
    public void AfterServerRestart_OtherCallsReportInactivity()
    {
        KIgCinge server = LoggedIn();
        RestartServer();
        // This call is not retried after the restart and reports an inactivity message.
        COMException e = Assert.Throws<COMException>(() => server.BuscarFechaServidor());
        Assert.Contains("El tiempo de inactividad ha sido superado", e.Message);
    }

    [Fact]
    public void WrongArgumentType_IsReportedByWhereTheCastRuns()
    {
        KIgCinge server = LoggedIn();
        // A string where an array is expected: GenerarRMT reports it as a COMException,
        // AS_DataRequest as an InvalidCastException.
        Assert.Throws<COMException>(() => server.GenerarRMT("x"));
        Assert.Throws<InvalidCastException>(() => server.AS_DataRequest("pedidos", "x"));
    }
}
