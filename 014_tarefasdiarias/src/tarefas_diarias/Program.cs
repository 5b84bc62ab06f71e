/*
 * Makes one pass over the rondas table for the current weekday, date and time, and turns matching
 * rows into events through Funcoes_Eventos. The static constructor creates both helper objects,
 * and their property setters wire the Erro_ and Log_ events to console handlers. Main runs the
 * pass on one background thread and joins it, so the process ends when the pass and its cleanup
 * finish.
 */
using System;
using MySql.Data.MySqlClient;
using System.Runtime.CompilerServices;
using System.Threading;
using Funcoes;

namespace tarefas_diarias
{
	class Program
	{

		public static Funcoes.Funcoes_comum Funcoes_
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			get { return _Funcoes_; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				// Unhooking the old instance before storing the new one keeps handlers from
				// stacking when the property is reassigned.
				if (_Funcoes_ != null)
				{
					_Funcoes_.Erro_ -= new Funcoes.Funcoes_comum.Erro_EventHandler(Funcoes__Erro_);
					_Funcoes_.Log_ -= new Funcoes.Funcoes_comum.Log_EventHandler(Funcoes__Log_);
				}
				_Funcoes_ = value;
				if (_Funcoes_ != null)
				{
					_Funcoes_.Erro_ += new Funcoes.Funcoes_comum.Erro_EventHandler(Funcoes__Erro_);
					_Funcoes_.Log_ += new Funcoes.Funcoes_comum.Log_EventHandler(Funcoes__Log_);
				}
			}
		}


		static private Funcoes.Funcoes_comum _Funcoes_;

		public static Funcoes.Funcoes_Eventos Funcoes_Eventos_
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			get { return _Funcoes_Eventos_; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_Funcoes_Eventos_ != null)
				{
					_Funcoes_Eventos_.Erro_ -= new Funcoes.Funcoes_Eventos.Erro_EventHandler(Funcoes_Eventos__Erro_);
					_Funcoes_Eventos_.Log_ -= new Funcoes.Funcoes_Eventos.Log_EventHandler(Funcoes_Eventos__Log_);
				}
				_Funcoes_Eventos_ = value;
				if (_Funcoes_Eventos_ != null)
				{
					_Funcoes_Eventos_.Erro_ += new Funcoes.Funcoes_Eventos.Erro_EventHandler(Funcoes_Eventos__Erro_);
					_Funcoes_Eventos_.Log_ += new Funcoes.Funcoes_Eventos.Log_EventHandler(Funcoes_Eventos__Log_);
				}
			}
		}

		static private Funcoes.Funcoes_Eventos _Funcoes_Eventos_;

		/// <summary>
		/// This is indexed directly by id_cliente, so ids must lie from 0 to 9,999,999. A larger id
		/// throws and ends the pass in the catch block.
		/// </summary>
		public static int[] repetir_ronda = new int[10000000];


		static Program()
		{
			Funcoes_ = new Funcoes.Funcoes_comum();
			Funcoes_Eventos_ = new Funcoes.Funcoes_Eventos();
		}


		static void Main(string[] args)
		{
			Console.WriteLine();
			Console.WriteLine("TAREFAS DIARIAS");
			Console.WriteLine();
			Console.Title = "Tarefas Diarias";


			Thread Thread_principal = new Thread(ExecutarThread);
			Thread_principal.IsBackground = true;
			Thread_principal.Start();
			
			// Join keeps Main alive until the worker finishes, since a background thread alone
			// does not keep the process running.
			Thread_principal.Join();

		}
		private static void ExecutarThread()
		{

			Conecta_dados Conecta_dados_ = new Conecta_dados();
			try
			{
				MySqlDataReader msqlData = null;

				// DayOfWeek runs from Sunday as 0 to Saturday as 6, so Sunday gives "D1" and
				// Saturday "D7", naming the column that flags that day.
				string week_day = "D" + Convert.ToString((int)System.DateTime.Now.DayOfWeek + 1);
		
				string SQL  = "SELECT * from rondas where evento_diario=1 "+
						  "and ("+week_day+"=1 ) "+
					      "and (repetir=1) "+
						  "and (CURRENT_DATE BETWEEN data_inicio and data_fim ) "+
						  "and (CURRENT_TIME between hora_inicio and hora_fim )";
				
				msqlData	= Conecta_dados_.ExecuteDR(SQL);


				// ExecuteDR returns null on failure, and then this access throws into the catch
				// below.
				if (msqlData.HasRows)
				{
					while (msqlData.Read())
					{
						Console.Write(".");
						// This counter skips rows for the same client within the pass. With tempo
						// 2, the first row fires and sets the counter to 2. The next two rows for
						// that client count it down to 1 and then 0 and are skipped, and the
						// fourth row fires again.
						if (repetir_ronda[(int)msqlData["id_cliente"]] > 0)
                        {
							repetir_ronda[(int)msqlData["id_cliente"]]--;
							continue;
						}
						repetir_ronda[(int)msqlData["id_cliente"]] = (int)msqlData["tempo"];
						// ronda is tested first, so a row with both flags set yields only the Y901
						// event.
						if (Convert.ToBoolean(msqlData["ronda"]))
						{
							Funcoes_Eventos_.add_evento(Guid.Empty,null,(string)msqlData["conta"],"Y901","00",(string)msqlData["titulo"]+" - "+ (string)msqlData["descricao"],"0","Interno","0");
						}
						else if (Convert.ToBoolean(msqlData["tarefa"]))
						{
							Funcoes_Eventos_.add_evento(Guid.Empty, null, (string)msqlData["conta"], "Y900", "00", (string)msqlData["titulo"] + " - " + (string)msqlData["descricao"], "0", "Interno", "0");							
						}
							

				
					}

				}
				msqlData.Close();


			}
			catch (Exception e)
			{
				Console.WriteLine(Console.Title + "> Erro- Back Atividades Diarias, " + e.StackTrace + " --|-- " + e.Message);


			}
			finally
			{
				// This runs after success or failure, so the connection is closed and the
				// completion line is printed either way.
				Conecta_dados_.CloseConnection();
				Console.WriteLine(Console.Title + "> Controle Atividades - Diarias, verificada!");					
			}

		}


		private static void Funcoes__Erro_(string _funcao, int _codigo_erro, string _log)
		{
			Console.ForegroundColor = ConsoleColor.Red;
			Console.WriteLine(Console.Title + ">  Erro Funçoes - " + _funcao + " - " + _log);
			Console.ResetColor();

		}

		private static void Funcoes__Log_(string _funcao, string _log)
		{
			Console.WriteLine(Console.Title + "> " + _funcao + " - " + _log);
		}

		/// <summary>
		/// Unlike Funcoes__Erro_, this prints without switching the console color.
		/// </summary>
		private static void Funcoes_Eventos__Erro_(string _funcao, int _codigo_erro, string _log)
		{
			Console.WriteLine(Console.Title + ">  Erro Funçoes - " + _funcao + " - " + _log);

		}

		private static void Funcoes_Eventos__Log_(string _funcao, string _log)
		{
			Console.WriteLine(Console.Title + "> " + _funcao + " - " + _log);
		}




	}
}
