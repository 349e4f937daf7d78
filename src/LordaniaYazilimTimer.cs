/*
 * Windows service that reads Schedule.xml from the entry assembly's folder when it starts. For
 * each task in it, the service registers an ExecuteJob whose data map carries the task's path and
 * arguments. Each job fires on a trigger that repeats forever, every Interval minutes. The pause,
 * continue, stop and shutdown handlers all act on the scheduler that OnStart creates, so they rely
 * on OnStart having run first.
 */
using System;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Xml.Serialization;
using Quartz;
using Quartz.Impl;

namespace PriviRo
{
    public partial class LordaniaYazilimTimer : ServiceBase
    {
        IScheduler sched;
        public LordaniaYazilimTimer()
        {
            InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            string Path = System.IO.Path.Combine(new System.IO.FileInfo(Assembly.GetEntryAssembly().Location).DirectoryName, "Schedule.xml");
            XmlSerializer serializer = new XmlSerializer(typeof(Tasks));
            Tasks Job;
            using (StreamReader reader = new StreamReader(Path))
            {
                Job = (Tasks)serializer.Deserialize(reader);
            }

            ISchedulerFactory sf = new StdSchedulerFactory();
            sched = sf.GetScheduler().Result;
            sched.Start();
            if (Job.Task.Count > 0)
            {
                foreach (var item in Job.Task)
                {
                    // The task name is the key for both the job and its trigger in the Entegrasyon
                    // group, so two tasks with the same name make ScheduleJob throw and end
                    // OnStart.
                    IJobDetail job = JobBuilder.Create<ExecuteJob>()
                         .WithIdentity(item.Name, "Entegrasyon")
                         .UsingJobData("jobPath", item.Action.Path)
                         .UsingJobData("jobParameters", item.Action.Parameters)
                         .Build();

                    ITrigger trigger = TriggerBuilder.Create()
                        .WithIdentity(item.Name, "Entegrasyon")
                        .StartNow()
                        .WithSimpleSchedule(x => x.WithIntervalInMinutes(item.Trigger.Interval)
                               .RepeatForever())
                               .Build();


                    sched.ScheduleJob(job, trigger).Wait();
                }
            }
        }

        protected override void OnStop()
        {
            sched.Shutdown();
        }
        protected override void OnContinue()
        {
            sched.ResumeAll();
        }

        protected override void OnPause()
        {
            sched.PauseAll();
        }
        protected override void OnShutdown()
        {
            sched.Shutdown();
        }

    }
}
