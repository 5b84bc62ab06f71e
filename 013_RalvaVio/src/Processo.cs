using System;
using System.Diagnostics;

namespace RalvaVio
{
    /// <summary>
    /// One program started by the server, as RalvaVio keeps it in Processos: its name and arguments,
    /// the ticks left before it counts as hung (ACK), the OS id it is found by, whether it is restarted
    /// when it stops (Supervisionvel), whether its output has been seen (Supervisao), whether it is a
    /// PortCOMM decoder, and its Process.
    /// </summary>
    class Processo
    {
        public String Nome;
        public String Argumentos;
        public Int32 ACK;
        public Int32 id;
        public Boolean Supervisionvel;
        public Boolean Supervisao;
        public Boolean Decodificadora;
        public Process _Processo;
    }
}
