/*
 * Delegate types for the TCP server's events, each client event carrying that client's Guid ID and
 * remote endpoint.
 */
using System;
using System.Net;

namespace TCPServer
{

    public delegate void AtividadeEventHandler(string mensagem);
    public delegate void NovaConexaoEventHandler(Guid IDTerminal, EndPoint EndPointCliente);
    /// <summary>
    /// dados is the server's reused 256-byte read buffer, zero-filled past the bytes actually read.
    /// </summary>
    public delegate void DadosRecibidosEventHandler(Guid IDTerminal, EndPoint EndPointCliente, byte[] dados);
    public delegate void ConexaoTerminadaEventHandler(Guid IDTerminal, EndPoint EndPointCliente);
    public delegate void Erro_EventHandler(Guid IDTerminal, EndPoint EndPointCliente, string mensagem, Exception ex);
    public delegate void FechaEventHandler();

}
