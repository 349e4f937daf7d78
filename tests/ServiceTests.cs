/*
 * Integration tests that start the built service under mono-service in a fresh temporary folder
 * and give it tasks through Schedule.xml. Each test builds a Service from Task fragments, then
 * polls with Within for files that launched programs or the service write. Some tests send Unix
 * signals to stop, pause or resume the host. Disposal kills a still-running host and deletes the
 * folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace PriviRo.Tests
{
    /// <summary>
    /// Runs the built PriviRo.exe under mono-service, the stand-in for Windows' service control
    /// manager, in a folder of its own with the given tasks in its Schedule.xml.
    /// </summary>
    public sealed class Service : IDisposable
    {
        /// <summary>
        /// A random name under the temp path gives each test its own folder, so log files and
        /// touched files never collide between tests.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        public readonly Process Host;

        /// <summary>
        /// Both binaries must sit in the test output folder, or File.Copy throws.
        /// </summary>
        public Service(params string[] tasks)
        {
            Directory.CreateDirectory(Dir);
            foreach (var file in new[] { "PriviRo.exe", "Quartz.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(Dir, file));
            // Schedule.xml is written before the host starts, so the service finds its tasks when
            // it starts.
            File.WriteAllText(Path.Combine(Dir, "Schedule.xml"), "<Tasks>" + string.Concat(tasks) + "</Tasks>");
            // --no-daemon keeps the service in this process, so Id, ExitCode and WaitForExit refer
            // to it; -d makes Dir the working directory, so relative names like "a" and log.txt
            // land there.
            Host = Process.Start(new ProcessStartInfo("mono-service",
                "--no-daemon -l:" + Path.Combine(Dir, "lock") + " -d:" + Dir + " PriviRo.exe") { UseShellExecute = false });
        }

        /// <summary>
        /// Values are inserted unescaped, so they must hold no XML markup; the trigger window runs
        /// from a past date to a far future one, so every task is due at once.
        /// </summary>
        public static string Task(string name, string path, string parameters, int interval = 60)
        {
            return "<Task><Name>" + name + "</Name><Trigger><Start>2024-01-01T00:00:00</Start><Stop>2099-01-01T00:00:00</Stop><Interval>"
                + interval + "</Interval></Trigger><Action><Path>" + path + "</Path><Parameters>" + parameters + "</Parameters></Action></Task>";
        }

        public string Beside(string name)
        {
            return Path.Combine(Dir, name);
        }

        public void Signal(string signal)
        {
            // Waiting for kill to exit means the signal has been sent before the test goes on.
            Process.Start("kill", "-" + signal + " " + Host.Id).WaitForExit();
        }

        public static bool Within(int seconds, Func<bool> condition)
        {
            // Polls every 200 ms until the deadline; a last check after it counts a condition that
            // turned true during the final sleep.
            for (var end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(200))
                if (condition())
                    return true;
            return condition();
        }

        public void Dispose()
        {
            if (!Host.HasExited)
                Host.Kill();
            Directory.Delete(Dir, true);
        }
    }

    public class ServiceTests
    {
        [Fact]
        public void StartLaunchesEveryTaskAndLogsTheLaunch()
        {
            using (var service = new Service(Service.Task("A", "/usr/bin/touch", "a"), Service.Task("B", "/usr/bin/touch", "b")))
            {
                Assert.True(Service.Within(30, () => File.Exists(service.Beside("a")) && File.Exists(service.Beside("b"))));
                Assert.Matches(@"^\d\d:\d\d:\d\d =>Exe :/usr/bin/touch Parametre:[ab] Süre:\d+$",
                    File.ReadAllText(service.Beside("log.txt")).TrimEnd());
            }
        }

        [Fact]
        public void MissingProgramIsLoggedAsErrorAndServiceGoesOn()
        {
            using (var service = new Service(Service.Task("A", "/no/such/program", "")))
            {
                Assert.True(Service.Within(30, () => File.Exists(service.Beside("ErrorLog.txt"))));
                Assert.Matches(@"^\d\d:\d\d:\d\d =>.+", File.ReadAllText(service.Beside("ErrorLog.txt")));
                // Still running two seconds after the failed launch shows the error did not end
                // the service.
                Assert.False(service.Host.WaitForExit(2000));
            }
        }

        [Fact]
        public void DuplicateTaskNameStopsTheStart()
        {
            using (var service = new Service(Service.Task("A", "/bin/true", ""), Service.Task("A", "/usr/bin/touch", "later")))
            {
                Assert.True(service.Host.WaitForExit(30000));
                Assert.NotEqual(0, service.Host.ExitCode);
                Assert.False(File.Exists(service.Beside("later")));
            }
        }

        [Fact]
        public void TermStopsTheService()
        {
            using (var service = new Service(Service.Task("A", "/bin/true", "")))
            {
                // log.txt appearing proves start has finished before TERM arrives.
                Assert.True(Service.Within(30, () => File.Exists(service.Beside("log.txt"))));
                service.Signal("TERM");
                Assert.True(service.Host.WaitForExit(30000));
                Assert.Equal(0, service.Host.ExitCode);
            }
        }

        [Fact]
        public void PauseHoldsLaunchesAndContinueResumesThem()
        {
            using (var service = new Service(Service.Task("A", "/usr/bin/touch", "launched", 1)))
            {
                var launched = service.Beside("launched");
                Assert.True(Service.Within(30, () => File.Exists(launched)));
                service.Signal("USR1");
                // The pause gets a second to take hold before the file is deleted, so any
                // recreation comes from a launch made while paused.
                Thread.Sleep(1000);
                File.Delete(launched);
                Assert.False(Service.Within(65, () => File.Exists(launched)));
                service.Signal("USR2");
                Assert.True(Service.Within(70, () => File.Exists(launched)));
            }
        }
    }
}
