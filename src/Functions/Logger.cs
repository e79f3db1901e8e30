/*
 * Appends timestamped lines to one text file per application and day under the server's Log
 * folder. Initialize must run first, since it builds the file path that Log writes to; Error, Warn
 * and Info all add a prefix and funnel into Log. A process-wide writer lock serialises appends
 * between threads, and any failure is sent to the debug output and the Windows event log instead.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Mensageiro.Shared.Functions
{
    public static class Logger
    {
        private static readonly ReaderWriterLock FileLocker = new ReaderWriterLock();
        public static string LogFolderPath;
        private static string Textfile;

        public static void Initialize(string serverPath, string appName)
        {
            // serverPath is joined by plain concatenation, so it must end in a separator:
            // "X:\Server\" gives "X:\Server\Log".
            LogFolderPath = serverPath + "Log";
            if (!Directory.Exists(LogFolderPath))
                Directory.CreateDirectory(LogFolderPath);
            // The date is fixed here, so a program still running after midnight keeps writing to
            // the earlier day's file; appName "Chat" gives "Chat dd-MM-yyyy.txt".
            Textfile = LogFolderPath + "\\" + appName + " " + $"{DateTime.Today:dd-MM-yyyy}" + ".txt";
        }

        public static void Error(string mensagem, Exception error, EPrioridade prioridade = EPrioridade.Baixa)
        {
            Log("ERRO: " + mensagem + " - " + error.Message + " \n " + error.StackTrace + " \n ");

            switch (prioridade)
            {
                case EPrioridade.Alta:
                    break;
                case EPrioridade.Media:
                    break;
            }
        }

        public static void Warn(string mensagem)
        {
            Log("ALERTA: " + mensagem);
        }

        public static void Info(string mensagem)
        {
            Log("INFO: " + mensagem);
        }

        public static void Log(string mensagem)
        {
            try
            {
                // Waits up to 5000 ms for the lock; a timeout throws and falls into the catch.
                FileLocker.AcquireWriterLock(5000);
                File.AppendAllText(Textfile, "[" + DateTime.Now.ToString("f") + "] " + mensagem + "\n");
            }
            catch (Exception e)
            {
                Debug.Print(e.Message);
                EventLog.WriteEntry(AppDomain.CurrentDomain.FriendlyName, e.Message, EventLogEntryType.Error);
            }
            finally
            {
                if (FileLocker.IsWriterLockHeld) FileLocker.ReleaseWriterLock();
            }
        }
    }
}
