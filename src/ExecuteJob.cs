/*
 * Runs as a Quartz job that launches the program named in the job's data map with its arguments.
 * It does not wait for that program to exit. It then writes one timing line to log.txt beside the
 * entry assembly. If the launch fails, the message goes to ErrorLog.txt, and the timing line is
 * still written.
 */
using System;
using Quartz;
using Quartz.Impl;
using System.Xml.Serialization;
using System.Diagnostics;

namespace PriviRo
{
    public class ExecuteJob : IJob
    {
        // Jobs fire on several Quartz threads at once, and a second writer can't open a log file
        // that another holds, so the writes take turns.
        static readonly object logLock = new object();

        /// <summary>
        /// The returned task is already complete, so Quartz treats the run as finished as soon as
        /// the process has launched.
        /// </summary>
        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            string jobPath = "",
                  jobParameters = "";
            // Declared before the try so the finally block can still log its StartInfo and dispose
            // it after a failed lookup or launch; the log line then shows empty values.
            Process prs = new Process();
            try
            {
                jobPath = context.JobDetail.JobDataMap.GetString("jobPath");
                jobParameters = context.JobDetail.JobDataMap.GetString("jobParameters");
                prs.StartInfo.FileName = jobPath;
                prs.StartInfo.Arguments = jobParameters;
                prs.Start();
            }
            catch (Exception ex)
            {
                ErrorLog(ex.Message);
            }
            finally
            {
                sw.Stop();
                // Elapsed covers only the launch, because Start does not wait for exit; Seconds is
                // the whole-second part of that span.
                Log(string.Format("Exe :{0} Parametre:{1} Süre:{2}",prs.StartInfo.FileName,prs.StartInfo.Arguments,sw.Elapsed.Seconds));
                // Releases this object's handle only; the launched program keeps running.
                prs.Dispose();
            }
            return System.Threading.Tasks.Task.CompletedTask;
        }

        #region Log kayıtları

        void ErrorLog(String msj)
        {
            string path = System.IO.Path.Combine(new System.IO.FileInfo(System.Reflection.Assembly.GetEntryAssembly().Location).DirectoryName, "ErrorLog.txt");
            string time=DateTime.Now.ToString("HH:mm:ss");
            string message = time+" =>"+ msj;
            lock (logLock)
            using (System.IO.StreamWriter file =
            new System.IO.StreamWriter(path, false))
            {
                file.WriteLine(message);
            }
        }

        void Log(String msj)
        {
            string path = System.IO.Path.Combine(new System.IO.FileInfo(System.Reflection.Assembly.GetEntryAssembly().Location).DirectoryName, "log.txt");
            string time=DateTime.Now.ToString("HH:mm:ss");
            string message =time+" =>"+ msj;
            lock (logLock)
            using (System.IO.StreamWriter file =
            new System.IO.StreamWriter(path, false))
            {
                file.WriteLine(message);
            }
        }

        #endregion
    }
}
