using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Threading.Tasks;
using OWAServer.Properties;
using Xunit;

namespace OWAServer.Tests
{
    // Spielt die Webseite (readmail.aspx, addressdetails.aspx): wartet auf 127.0.0.1:portsend
    // und schickt Anfragen an 127.0.0.1:portwait.
    static class Webseite
    {
        // Schickt die Anfragen nacheinander und gibt die erste Antwort zurück.
        public static string Anfrage(params string[] anfragen)
        {
            // The listener must be running before the first request goes out, or the server's
            // answer to portsend finds nobody.
            TcpListener listener = new TcpListener(IPAddress.Loopback, Settings.Default.portsend);
            listener.Start();
            try
            {
                foreach (string anfrage in anfragen)
                {
                    Senden(anfrage);
                }
                Task<TcpClient> antwort = listener.AcceptTcpClientAsync();
                // Fails after 10 seconds without an answer instead of hanging the test run.
                Assert.True(antwort.Wait(10000), "keine Antwort");
                using (TcpClient client = antwort.Result)
                {
                    return (string)new BinaryFormatter().Deserialize(client.GetStream());
                }
            }
            finally
            {
                listener.Stop();
            }
        }

        // Der Server hört zwischen zwei Anfragen kurz nicht zu: so lange wiederholen,
        // bis er die Verbindung nach dem Lesen der Anfrage sauber schließt.
        public static void Senden(string anfrage)
        {
            Wiederholen<Exception>(delegate
            {
                using (TcpClient client = new TcpClient("127.0.0.1", Settings.Default.portwait))
                {
                    NetworkStream stream = client.GetStream();
                    new BinaryFormatter().Serialize(stream, anfrage);
                    stream.ReadTimeout = 10000;
                    // Blocks until the server closes the connection. A timeout throws, and the
                    // whole send is repeated.
                    stream.Read(new byte[1], 0, 1);
                }
            });
        }

        // Wiederholt die Aktion bis zu 5000 Mal, solange sie mit T scheitert.
        public static void Wiederholen<T>(Action aktion) where T : Exception
        {
            // Once 5000 attempts have failed, the filter no longer matches and the next failure
            // propagates.
            for (int versuch = 0; ; versuch++)
            {
                try
                {
                    aktion();
                    return;
                }
                catch (T) when (versuch < 5000)
                {
                    Thread.Sleep(1);
                }
            }
        }
    }
}
