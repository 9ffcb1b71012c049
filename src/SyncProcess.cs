using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace SolneNo
{
   

    /// <summary>
    /// Runs each background process on its own thread, at most one per Process value.
    /// </summary>
    public class SyncProcess
    {
        
        public enum Process
        {
            Export
        }

        public delegate void ChangingExportKMLHandler(object sender, CustomEventArgs ca);
        public event ChangingExportKMLHandler ChangeExportKml;

        /// <summary>
        /// Dicionario seguindo a forma <nome_do_processo,thread do processo>
        /// </summary>
        private Dictionary<Process, Thread> runningProcesses = null;
        
        /// <summary>
        /// Manter o processo de exportação
        /// </summary>
        private bool keepProcessExport = false;


        /// <summary>
        /// Em milisegundos
        /// </summary>
        private int timeoutExport = 1000;
        /// <summary>
        /// Input is in seconds, stored in milliseconds, so the int holds at most 2147483 seconds,
        /// the maximum of the spin box.
        /// </summary>
        public int TimeoutExport
        {
            set { timeoutExport = value * 1000; }
        }

        public SyncProcess()
        {
            runningProcesses = new Dictionary<Process, Thread>();
        }

        /// <summary>
        /// Dado um processo inicia-o caso não esteja em execução 
        /// </summary>
        /// <param name="process">Nome do process deve pertence ao enumerado Process</param>
        /// <param name="timeout">Em segundos</param>
        /// <returns>True se o processo foi iniciado e false caso já esteja em execução</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool start(Process process, int timeout)
        {
            bool returnValue = false;
            // A process already present in runningProcesses is not started again, and start
            // returns false.
            if (!runningProcesses.ContainsKey(process))
            {
                switch (process)
                {
                    case Process.Export:
                        {
                            keepProcessExport = true;
                            // The thread is started before it is recorded, so Export may begin
                            // before Add completes.
                            timeoutExport = timeout * 1000;
                            Thread T = new Thread(Export);
                            T.Start();
                            runningProcesses.Add(Process.Export, T);
                            returnValue = true;
                            break;
                        }


                }
            }
            return returnValue;
        }

        /// <summary>
        /// Dado um processo pára-o caso esteja em execução
        /// </summary>
        /// <param name="process">Nome do processo,deve pertence ao enumerado Process</param>
        /// <returns>True se o processo foi parado e false caso não esteja em execução</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool stop(Process process)
        {
            bool returnValue =false;
            if (runningProcesses.ContainsKey(process))
            {
                switch (process)
                {
                    case Process.Export:
                        {
                            // The loop sees this flag only between iterations, so a thread
                            // still sleeping after the five-second Join is aborted.
                            keepProcessExport = false;
                            if (!runningProcesses[Process.Export].Join(5000))
                                runningProcesses[Process.Export].Abort();
                            returnValue = true;
                            runningProcesses.Remove(Process.Export);
                            break;

                        }
                }
            }

            return returnValue;
        }

        private void Export()
        {
            string errorMessage;
            ExportDB exportdb = new ExportDB();
            while (keepProcessExport){
                exportdb.run(Properties.Settings.Default.SOURCE_FILE , out errorMessage);
                // An upload failure reports its message; otherwise the current time is reported as
                // the last successful run.
                if (errorMessage != null && errorMessage.Length > 0)
                    ChangeExportKml(this, new CustomEventArgs(errorMessage));
                else
                    ChangeExportKml(this, new CustomEventArgs(DateTime.Now.ToString()));
                // The interval counts from the end of an upload, so runs drift by the upload
                // duration.
                Thread.Sleep(timeoutExport);
            }
        }

      /// <summary>
      /// Mata todos os processos de sincronização.
      /// </summary>
        public void stopAll()
        {
            // Abort raises ThreadAbortException inside the worker; exceptions from Join are
            // ignored so every thread is visited.
            foreach (KeyValuePair<Process, Thread> pair in runningProcesses)
            {
                try
                {
                    pair.Value.Abort();
                    pair.Value.Join();
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
