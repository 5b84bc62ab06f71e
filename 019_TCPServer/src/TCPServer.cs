using System;
using System.Collections;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace TCPServer
{
    /// <summary>
    /// The client table, counters and current id are static, so every instance shares them.
    /// </summary>
    public class TCPServer
    {
        #region Declarações
        private static Hashtable Clientes = Hashtable.Synchronized(new Hashtable());
        private static PerformanceCounter _inMessages;
        private static PerformanceCounter _inBytes;
        private static PerformanceCounter _outMessages;
        private static PerformanceCounter _outBytes;
        private static PerformanceCounter _connected;
        private static string msgIn = "Pacotes In /sec";
        private static string byteIn = "Bytes In /sec";
        private static string msgOut = "Pacotes Out /sec";
        private static string byteOut = "Bytes Out /sec";
        private static string connected = "Connected";
        private static Guid IDClienteActual;
        private static EndPoint LocalEndPoint;
        #endregion

        public event AtividadeEventHandler Atividade;
        public event NovaConexaoEventHandler NovaConexao;
        public event DadosRecibidosEventHandler DadosRecibidos;
        public event ConexaoTerminadaEventHandler ConexaoTerminada;
        public event Erro_EventHandler Erro_;
        public event FechaEventHandler Fecha_;

        public void Start(string HostServer, int Porta)
        {
            // Parse throws outside the try. The listener binds to IPAddress.Any on Porta, so
            // HostServer only feeds LocalEndPoint for error reports.
            LocalEndPoint = new IPEndPoint(IPAddress.Parse(HostServer), Porta); // Local endpoint IP and port numbers.
            try
            {
                // Returns true only on the run that created the category, when the counters are
                // not opened, so Fecha_ lets the host stop and restart.
                // Where counter categories can't be read or kept (Mono), the counters stay null
                // and the server runs without them.
                try
                {
                    if (CreatePerformanceCounters())
                    {
                        Fecha_?.Invoke();
                    }
                }
                catch (Exception ex)
                {
                    Atividade?.Invoke("Contadores de desempenho indisponíveis: " + ex.Message);
                }

                CancellationTokenSource cts = new CancellationTokenSource();
                CancellationToken cancel = cts.Token;

                // Inicia o server em modo de escuta
                TcpListener listener = new TcpListener(IPAddress.Any, Porta); // Endpoint for socket listening.
                listener.Start();      // Start Listening

                Atividade?.Invoke("Servidor iniciado...  IP: " + listener.LocalEndpoint.ToString());

                var acceptTask = AcceptClientsAsync(listener, cancel);

                // Blocks the calling thread until a key is pressed, then waits for the accept loop
                // to see the cancellation.
                // Under Mono ReadKey returns at once on a redirected console (as the supervisor
                // starts the receivers): there nobody can press a key, so the server runs on.
                if (Console.IsInputRedirected || Console.IsOutputRedirected) acceptTask.Wait();
                Console.ReadKey();       //  a key was entered -> now canceling
                cts.Cancel();
                acceptTask.Wait();
                Atividade?.Invoke("O Servidor não iniciou corretamente, fechando....");
            }
            catch (Exception ex)
            {
                Erro_?.Invoke(Guid.NewGuid(), LocalEndPoint, "sTART Erro-> ", ex);
            }

        }

        public async Task AcceptClientsAsync(TcpListener listener, CancellationToken cancel)
        {
            // Yield makes the caller get the task back at once, so Start can reach ReadKey.
            await Task.Yield();

            // One pending accept is kept across the 2 s wake-ups: a new one on every pass left the
            // earlier ones pending, and they took the next clients, which nobody then handled.
            Task<TcpClient> acceptTask = null;
            while (!cancel.IsCancellationRequested)
            {
                try
                {
                    // Create a timer task that will trigger in 2 seconds, 
                    // allowing for periodic checks of the cancellation token.
                    var timerTask = Task.Delay(2000);
                    acceptTask = acceptTask ?? listener.AcceptTcpClientAsync();
                    // The 2000 ms delay wakes the loop, so cancellation is noticed within about
                    // two seconds even when nobody connects.
                    await Task.WhenAny(timerTask, acceptTask);
                    if (!acceptTask.IsCompleted)
                        continue;
                    var client = await acceptTask;
                    acceptTask = null;
                    IDClienteActual = Guid.NewGuid();


                    // Keep-alive starts after 20000 ms of idle time and then probes every 1800 ms
                    // until the connection is declared dead.
                    SocketExtensions.SetKeepAlive(client.Client, 20000, 1800);
                    EndPoint EndPointClienteActual = client.Client.RemoteEndPoint;
                    InfoDeUnCliente InfoCliente = new InfoDeUnCliente()
                    {
                        Socket = client
                    };

                    // The client is registered before the event and the read loop start, because
                    // HandleClientAsync looks it up by id.
                    Clientes.Add(IDClienteActual, InfoCliente);
                    NovaConexao?.Invoke(IDClienteActual, EndPointClienteActual);
                    // Not awaited, so each client runs on its own while the loop goes back to
                    // accepting.
                    HandleClientAsync(client, cancel, IDClienteActual);
                }
                catch (Exception ex)
                {
                    acceptTask = null;
                    var ex2 = ex.GetBaseException();
                    // IDClienteActual is static, so this reports the last id handed out, which may
                    // belong to an earlier client.
                    Erro_?.Invoke(IDClienteActual, LocalEndPoint, $"AcceptClientsAsync Erro->", ex2);
                }

            }
        }

        public async Task HandleClientAsync(TcpClient client, CancellationToken cancel, Guid IDCliente)
        {
            await Task.Yield();

            // Paired with the Decrement in finally, which runs on every exit path.
            _connected?.Increment();
            EndPoint EndPointClienteActual = client.Client.RemoteEndPoint;
            byte[] Dados_ = new byte[256];
            try
            {
                NetworkStream stream = client.GetStream();
                while (!cancel.IsCancellationRequested && client.Connected)
                {
                    int readCount = await stream.ReadAsync(Dados_, 0, Dados_.Length);
                    // A read of zero bytes means the remote side closed the connection.
                    if (readCount > 0)
                    {
                        // Dados_ is reused for every read, so a handler must copy what it keeps
                        // before returning. The bytes past this read are zeroed, so none of an
                        // earlier read shows through.
                        Array.Clear(Dados_, readCount, Dados_.Length - readCount);
                        DadosRecibidos?.Invoke(IDCliente, EndPointClienteActual, Dados_);
                        _inMessages?.Increment();
                        _inBytes?.IncrementBy(readCount);
                    }
                    else
                    {
                        InfoDeUnCliente InfoCliente = ((InfoDeUnCliente)Clientes[IDCliente]);

                        if (InfoCliente.Socket.Client.IsConnected())
                        {
                            Atividade?.Invoke("Socket, ainda estava ativo!");
                        }
                        // The entry is removed here so that the finally block finds null and
                        // ConexaoTerminada fires only once per client.
                        InfoCliente.Socket.Client.Dispose();
                        Clientes.Remove(IDCliente);
                        ConexaoTerminada?.Invoke(IDCliente, EndPointClienteActual);

                        return;
                    }
                }
            }
            catch (SocketException exs)
            {
                // A timeout raises Erro_ twice, first tagged TimedOut and then as a plain socket
                // error.
                if (exs.SocketErrorCode == SocketError.TimedOut)
                {
                    Erro_?.Invoke(IDCliente, EndPointClienteActual, "HandleClientAsync > TimedOut", exs.GetBaseException());
                }

                Erro_?.Invoke(IDCliente, EndPointClienteActual, "HandleClientAsync SocketException >", exs.GetBaseException());
            }
            catch (Exception ex)
            {
                var ex2 = ex.GetBaseException();
                Erro_?.Invoke(IDCliente, EndPointClienteActual, "HandleClientAsync >", ex2);
            }
            finally
            {
                _connected?.Decrement();
                // The Hashtable indexer returns null for a missing key, so this is skipped when
                // the close path above already ran.
                var InfoCliente = ((InfoDeUnCliente)Clientes[IDCliente]);

                if (InfoCliente != null)
                {
                    InfoCliente.Socket.Client.Dispose();

                    Clientes.Remove(IDCliente);
                    ConexaoTerminada?.Invoke(IDCliente, EndPointClienteActual);
                }
            }

        }

        private bool SocketConnected(Socket s)
        {
            // Poll waits 1000 microseconds. A socket that is readable but has no data available
            // has been closed by the peer.
            bool part1 = s.Poll(1000, SelectMode.SelectRead);
            bool part2 = (s.Available == 0);
            if ((part1 && part2) || !s.Connected)
                return false;
            else
                return true;
        }

        public void Desconectar(Guid IDCliente)
        {
            if (Clientes.ContainsKey(IDCliente))
            {
                var InfoCliente = ((InfoDeUnCliente)Clientes[IDCliente]);
                // The entry is not removed here. Closing ends the client's pending read, and the
                // finally block of HandleClientAsync then removes it and raises ConexaoTerminada.
                InfoCliente.Socket.Close();
                InfoCliente.Socket.Client.Dispose();
                InfoCliente.Dispose();

                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Metodo para enviar os bytes, queria ficar num metodo separado, 
        /// mas estou colocando num mesmo metodo para usar o mesmo canal tcp
        /// </summary>
        /// <param name="IDCliente">ID do cliente, do qual precisa atraves do canal write</param>
        /// <param name="bytes">bytes a ser enviados para o cliente</param>
        public void EnviarDatos(Guid IDCliente, byte[] bytes)
        {
            try
            {
                if (Clientes.ContainsKey(IDCliente))
                {
                    var InfoCliente = ((InfoDeUnCliente)Clientes[IDCliente]);
                    SocketAsyncEventArgs socketAsync = new SocketAsyncEventArgs();
                    socketAsync.SetBuffer(bytes, 0, bytes.Length);
                    // The counters below count the send when it is issued, not when it completes.
                    InfoCliente.Socket.Client.SendAsync(socketAsync);

                    _outMessages?.Increment();
                    _outBytes?.IncrementBy(bytes.Length);
                }
            }
            catch (Exception ex)
            {
                Erro_?.Invoke(IDCliente, LocalEndPoint, $"ERRO Enviar Dados:", ex);
            }
        }

        private static bool CreatePerformanceCounters()
        {
            // Changing the console title selects a different category, e.g. "Meu Server" becomes
            // "Meu_Server".
            string categoriaNome = Console.Title.Replace(" ", "_");

            if (!PerformanceCounterCategory.Exists(categoriaNome))
            {
                CounterCreationDataCollection ccdc = new CounterCreationDataCollection
                {
                    new CounterCreationData()
                    {
                        // Readers see the per-second rate of the increments made on each read and
                        // send.
                        CounterType = PerformanceCounterType.RateOfCountsPerSecond64,
                        CounterName = msgIn
                    },
                    new CounterCreationData()
                    {
                        CounterType = PerformanceCounterType.RateOfCountsPerSecond64,
                        CounterName = byteIn
                    },
                    new CounterCreationData()
                    {
                        CounterType = PerformanceCounterType.RateOfCountsPerSecond64,
                        CounterName = msgOut
                    },
                    new CounterCreationData()
                    {
                        CounterType = PerformanceCounterType.RateOfCountsPerSecond64,
                        CounterName = byteOut
                    },
                    new CounterCreationData()
                    {
                        CounterType = PerformanceCounterType.NumberOfItems64,
                        CounterName = connected
                    }
                };

                // Creating a category needs administrative rights.
                PerformanceCounterCategory.Create(categoriaNome, "", PerformanceCounterCategoryType.SingleInstance, ccdc);
                Console.WriteLine("Os contadores de desempenho foram criados, execute novamente o aplicativo!");
                return true;
            }

            _inMessages = new PerformanceCounter(categoriaNome, msgIn, false);
            _inBytes = new PerformanceCounter(categoriaNome, byteIn, false);
            _outMessages = new PerformanceCounter(categoriaNome, msgOut, false);
            _outBytes = new PerformanceCounter(categoriaNome, byteOut, false);
            _connected = new PerformanceCounter(categoriaNome, connected, false);

            // Resets the connected gauge so each start counts from zero.
            _connected.RawValue = 0;
            return false;
        }

    }

    internal class InfoDeUnCliente : IDisposable
    {
        public TcpClient Socket;

        /// <summary>
        /// This only suppresses finalization; the socket itself is closed by Desconectar.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

    public static class SocketExtensions
    {
        private const int BytesPerLong = 4;
        private const int BitsPerByte = 8;

        public static bool IsConnected(this Socket socket)
        {
            try
            {
                // A socket that is readable with nothing available is treated as closed, and a
                // SocketException also counts as not connected.
                return !(socket.Poll(1000, SelectMode.SelectRead) && socket.Available == 0);
            }
            catch (SocketException) { return false; }
        }

        /// <summary>
        /// Returns false only on SocketException; other exceptions reach the caller.
        /// </summary>
        public static bool SetKeepAlive(this Socket socket, ulong time, ulong interval)
        {
            try
            {
                //Array to hold input values
                var input = new[]
                {
                        (time == 0 || interval == 0) ? 0UL : 1UL, // on or off
					    time,
					    interval
                };

                //Pack input into byte struct
                byte[] inValue = new byte[3 * BytesPerLong];
                // Each value is packed as a 4-byte little-endian word and only its low 32 bits are
                // kept. For example, 20000 (0x4E20) becomes 20 4E 00 00.
                for (int i = 0; i < input.Length; i++)
                {
                    inValue[i * BytesPerLong + 3] = (byte)((input[i] >> 3 * BitsPerByte) & 0xff);
                    inValue[i * BytesPerLong + 2] = (byte)((input[i] >> 2 * BitsPerByte) & 0xff);
                    inValue[i * BytesPerLong + 1] = (byte)((input[i] >> BitsPerByte) & 0xff);
                    inValue[i * BytesPerLong + 0] = (byte)((input[i] >> 0) & 0xff);
                }

                //Create bytestruct for result (bytes pending on server socket)
                byte[] outValue = BitConverter.GetBytes(0);

                //Write SIO_VALS to Socket IOControl
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
                socket.IOControl(IOControlCode.KeepAliveValues, inValue, outValue);
            }
            catch (SocketException) { return false; }
            return true;
        }
    }
}
