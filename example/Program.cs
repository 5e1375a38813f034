using System;
using KIgCingeBD;

// Does the COM client's part: creates KIgCinge as a client would through its ProgId and calls it.
// Usage: Example.exe HOST PORT USER PASSWORD
class Program
{
    static void Main(string[] args)
    {
        KIgCinge server = new KIgCinge();
        server.Set_Appserver(args[0], args[1]);

        object dataOut;
        string error;
        int login = server.ProgramLogin(new object[] { args[2], args[3] }, out dataOut, out error);
        Console.WriteLine("ProgramLogin: " + login);
        if (login != 0)
        {
            Console.WriteLine(error);
            return;
        }

        server.CargarEmpresas(new object[0], out dataOut, out error);
        object[] companies = (object[])dataOut;
        Console.WriteLine("CargarEmpresas: " + string.Join(", ", companies));

        server.AsignaEmpresa(new object[] { companies[0] });
        Console.WriteLine("AsignaEmpresa: " + companies[0]);
        Console.WriteLine("BuscarFechaServidor: " + server.BuscarFechaServidor());

        int result = server.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error);
        Console.WriteLine("EjecutarSQL: " + result + " " + string.Join(", ", (object[])dataOut));

        server.Dispose();
    }
}
