/*
 * Downloads a file from a URL to a local path on a BackgroundWorker thread while a small panel
 * shows its size, speed and progress. start stores the title, URL and destination in public fields
 * and runs the worker. DoWork reads those fields and streams the response into the file in chunks.
 * It marshals each progress update to the UI thread through Invoke, using AlterarTextos. When
 * reading ends, DownloadComplete runs on the UI thread with a cancellation flag, raises the status
 * and completion events, and resets the progress bar.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace config_server_UserDownload
{
	public class UserDownload : UserControl
	{

		public UserDownload()
		{
			InitializeComponent();

			// BackgroundWorker1 only exists after InitializeComponent, so the DoWork handler has
			// to be attached after it.
			this.InitializeBackgroundWorker();
		}

		public void  InitializeBackgroundWorker()
		{

			this.BackgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker1_DoWork);

		}

		private System.ComponentModel.IContainer components = null;

		public System.ComponentModel.BackgroundWorker BackgroundWorker1;
		public System.Windows.Forms.Panel Panel1;
		public System.Windows.Forms.ProgressBar ProgressBar1;
		public System.Windows.Forms.Label Label2;
		public System.Windows.Forms.Label lblstat;
		public System.Windows.Forms.Label lblspd;
		public System.Windows.Forms.Label Label3;
		public System.Windows.Forms.Label lblsize;

		public string whereToSave = "";
		public string url = "";
		public string titulo = "";
		public bool cancelled;

		/// <summary>
		/// The fields must be set before RunWorkerAsync, because DoWork reads them on the worker
		/// thread. Calling this again while the worker is still busy makes RunWorkerAsync throw
		/// InvalidOperationException.
		/// </summary>
		public void start(string titulo_, string url_, string destino)
		{
			titulo = titulo_;
			url = url_;
			whereToSave = destino;
			BackgroundWorker1.RunWorkerAsync();

		}

		/// <summary>
		/// Touches controls, so it is only called through Invoke from DoWork. A speed of exactly 0
		/// shows the "Calculando..." placeholder instead of a rate.
		/// </summary>
		public void AlterarTextos(long length, int position, int percent, double speed)
		{
			this.Label2.Text = this.titulo;
			this.lblsize.Text = Math.Round((double)(length / 1024), 2) + " KB";
			this.lblstat.Text = Math.Round((double)(position / 1024), 2) + " KB of " + Math.Round((double)(length / 1024), 2) + "KB (" + percent + " %)";
			if (speed == 0)
			{
				this.lblspd.Text = "Calculando...";
			}
			else
			{
				this.lblspd.Text = Math.Round(speed, 2) + " KB/s";
			}
			this.ProgressBar1.Value = percent;
		}

		public delegate void AlterarTextosSafe(long length, int position, int percent, double speed);

		public void BackgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			try
			{
				WebResponse response;
				try
				{
					response = WebRequest.Create(this.url).GetResponse();
				}
				catch
				{
					// The error event is raised directly on the worker thread, not through Invoke.
					// The download then ends through DownloadComplete(true), the same branch a
					// cancellation uses.
					this.Erro_download?.Invoke("Um erro ocorreu durante o download do arquivo. Possíveis causas :" + "\r\n" + "1) Arquivo não existe" + "\r\n" + "2) Erro no sevidor remoto ");

					DownloadCompletoSafe completo = new DownloadCompletoSafe(this.DownloadComplete);

					this.Invoke(completo, true);

					return;
				}

				long length = response.ContentLength;

				AlterarTextosSafe alterartextos = new AlterarTextosSafe(this.AlterarTextos);

				// Shows the total size with zero progress before any bytes are read.
				this.Invoke(alterartextos, length, 0, 0, 0.0);

				FileStream fs = new FileStream(this.whereToSave, FileMode.Create);
				try
				{
				int position = 0;
				Stopwatch stopWatch = new Stopwatch();
				double speed = -1;
				int teste = 0;

				while (true)
				{
					if (BackgroundWorker1.CancellationPending)
					{
						break;
					}

					stopWatch.Start();
					byte[] buffer = new byte[4096 - 1];

					// verifica se há fluxo de dados
					int bytesread = response.GetResponseStream().Read(buffer, 0, buffer.Length);
					position += bytesread;
					// Percent of the Content-Length received so far, truncated; for example, 2048
					// of 8192 bytes gives 25.
					int pctdown = (int)((position / (double)length) * 100);
					//Mostra a velocidade do download
					this.Invoke(alterartextos, length, position, pctdown, speed);
					//Si retornar 0 sem dados, final

					if (bytesread == 0)
					{
						break; // Final do download
					}
					else
					{
						fs.Write(buffer, 0, bytesread);
						stopWatch.Stop();
						teste += 1;

						if (teste >= 5)
						{
							if (stopWatch.ElapsedMilliseconds > 0)
							{
								// After every fifth written chunk, the stopwatch holds the time
								// for those reads. The rate is 4095*8 divided by that time,
								// truncated to an int; 40 ms gives 819.
								speed = (int)((buffer.Length * 8) / (stopWatch.ElapsedMilliseconds));
							}
							stopWatch.Reset();
							teste = 0;
						}
					}
				}
				}
				finally
				{
				// termina o download
				fs.Close();
				// Both streams are closed here, before a cancelled file is deleted below.
				response.Close();
				}

				//Si cancelaron ? 
				if (BackgroundWorker1.CancellationPending)
				{
					// A cancelled download leaves a partial file, which is removed here.
					File.Delete(this.whereToSave);

					DownloadCompletoSafe completo = new DownloadCompletoSafe(this.DownloadComplete);

					this.Invoke(completo, true);
					return;
				}

				// download finalizado

				DownloadCompletoSafe completo1 = new DownloadCompletoSafe(this.DownloadComplete);

				this.Invoke(completo1, false);
			}
			catch (Exception ex)
			{
				// Any other exception from the transfer, including file creation or write
				// failures, ends up in this message box instead of a completion call.
				MessageBox.Show("Erro: " + ex.Message);
			}

		}
		public delegate void DownloadCompletoSafe(bool cancelled);



		public delegate void UserDownload1_download_concluido(string id_controle);
		public event UserDownload1_download_concluido download_concluido;

		public event UserDownload1_sattus_download sattus_download;
		public delegate void UserDownload1_sattus_download(string status_);

		public event UserDownload1_Erro_download Erro_download;
		public delegate void UserDownload1_Erro_download(string mensagem_);

		//Detectar si foi finalizado com sucesso
		public void DownloadComplete(bool cancelled)
		{
			if (cancelled == true)
			{
				this.sattus_download?.Invoke(this.titulo + "Download Cancelado!");
				MessageBox.Show(" !", "Abortado", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				// The status text reuses the last size and speed that AlterarTextos shown on the
				// labels.
				this.sattus_download?.Invoke(this.titulo + " - " + this.lblsize.Text + " ( " + this.lblspd.Text + ")  - Download realizado com sucesso.");
				MessageBox.Show("Download realizado com sucesso !", "Baixar Arquivos", MessageBoxButtons.OK, MessageBoxIcon.Information);
				// Listeners get this control's Name, which tells them which download instance
				// finished.
				download_concluido?.Invoke((this.Name));

			}
			// The bar goes back to 0 on both outcomes.
			this.ProgressBar1.Value = 0;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if ((components != null))
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.Panel1 = new System.Windows.Forms.Panel();
			this.lblstat = new System.Windows.Forms.Label();
			this.lblspd = new System.Windows.Forms.Label();
			this.Label3 = new System.Windows.Forms.Label();
			this.lblsize = new System.Windows.Forms.Label();
			this.Label2 = new System.Windows.Forms.Label();
			this.ProgressBar1 = new System.Windows.Forms.ProgressBar();
			this.BackgroundWorker1 = new System.ComponentModel.BackgroundWorker();
			this.Panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// Panel1
			// 
			this.Panel1.Controls.Add(this.lblstat);
			this.Panel1.Controls.Add(this.lblspd);
			this.Panel1.Controls.Add(this.Label3);
			this.Panel1.Controls.Add(this.lblsize);
			this.Panel1.Controls.Add(this.Label2);
			this.Panel1.Controls.Add(this.ProgressBar1);
			this.Panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Panel1.Location = new System.Drawing.Point(0, 0);
			this.Panel1.Name = "Panel1";
			this.Panel1.Size = new System.Drawing.Size(500, 50);
			this.Panel1.TabIndex = 0;
			// 
			// lblstat
			// 
			this.lblstat.AutoSize = true;
			this.lblstat.BackColor = System.Drawing.Color.Transparent;
			this.lblstat.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.lblstat.Location = new System.Drawing.Point(291, 5);
			this.lblstat.Name = "lblstat";
			this.lblstat.Size = new System.Drawing.Size(34, 13);
			this.lblstat.TabIndex = 16;
			this.lblstat.Text = "lblstat";
			// 
			// lblspd
			// 
			this.lblspd.AutoSize = true;
			this.lblspd.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.lblspd.Location = new System.Drawing.Point(212, 5);
			this.lblspd.Name = "lblspd";
			this.lblspd.Size = new System.Drawing.Size(34, 13);
			this.lblspd.TabIndex = 15;
			this.lblspd.Text = "lblspd";
			// 
			// Label3
			// 
			this.Label3.AutoSize = true;
			this.Label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.Label3.Location = new System.Drawing.Point(150, 5);
			this.Label3.Name = "Label3";
			this.Label3.Size = new System.Drawing.Size(62, 13);
			this.Label3.TabIndex = 14;
			this.Label3.Text = "Velocidade:";
			// 
			// lblsize
			// 
			this.lblsize.AutoSize = true;
			this.lblsize.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.lblsize.Location = new System.Drawing.Point(112, 5);
			this.lblsize.Name = "lblsize";
			this.lblsize.Size = new System.Drawing.Size(35, 13);
			this.lblsize.TabIndex = 13;
			this.lblsize.Text = "lblsize";
			// 
			// Label2
			// 
			this.Label2.AutoSize = true;
			this.Label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.Label2.Location = new System.Drawing.Point(4, 5);
			this.Label2.Name = "Label2";
			this.Label2.Size = new System.Drawing.Size(107, 13);
			this.Label2.TabIndex = 12;
			this.Label2.Text = "Tamanho do Arquivo:";
			// 
			// ProgressBar1
			// 
			this.ProgressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ProgressBar1.Location = new System.Drawing.Point(0, 28);
			this.ProgressBar1.Name = "ProgressBar1";
			this.ProgressBar1.Size = new System.Drawing.Size(500, 22);
			this.ProgressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.ProgressBar1.TabIndex = 11;
			// 
			// UserDownload
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.Panel1);
			this.Name = "UserDownload";
			this.Size = new System.Drawing.Size(500, 50);
			this.Panel1.ResumeLayout(false);
			this.Panel1.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
