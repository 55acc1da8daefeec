/*
 * Runs real processes and counts how often a watched program is started. Each test writes a small
 * shell script into its own temp directory; every start appends the shell's pid and its arguments
 * to a "started" file there, and the tests poll that file. Dispose deletes the directory first,
 * then kills the watchdog and every pid recorded in the file. The tests need sh, chmod, sleep and
 * mono on the machine.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Selnetix.WatchDogLib;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>
    /// 039 Selnetix.WatchDogApp (run under mono) and 034's WatchDogLib. The watched program is a
    /// shell script that appends "pid args" to "started" beside itself, then becomes `sleep 60`.
    /// </summary>
    public class WatchDogTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own directory and
        /// started file.
        /// </summary>
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "wd" + Guid.NewGuid().ToString("N"))).FullName;
        readonly string script;
        Process dog;

        public WatchDogTests()
        {
            script = Path.Combine(dir, "watched");
            // $$ is the shell's pid, and exec turns that same process into sleep, so the recorded
            // pid is the one that keeps running and that Kill later ends.
            File.WriteAllText(script, "#!/bin/sh\necho \"$$ $*\" >> \"$(dirname \"$0\")/started\"\nexec sleep 60\n");
            // Without the execute bit the script could not be started as a program.
            Process.Start("chmod", "+x " + script).WaitForExit(5000);
        }

        /// <summary>
        /// Before the first start there is no file, which counts as zero starts.
        /// </summary>
        string[] Started => File.Exists(Path.Combine(dir, "started")) ? File.ReadAllLines(Path.Combine(dir, "started")) : new string[0];

        bool WaitStarted(int count, int ms = 10000)
        {
            // Checks every 100 ms; with the default 10000 ms that is about 100 checks before
            // giving up.
            for (var sw = Stopwatch.StartNew(); sw.ElapsedMilliseconds < ms; Thread.Sleep(100))
                if (Started.Length >= count) return true;
            return false;
        }

        void StartDog(string interval)
        {
            string exe = Path.Combine(Path.GetDirectoryName(typeof(WatchDogTests).Assembly.Location), "Selnetix.WatchDogApp.exe");
            // The script path is quoted so a temp path with spaces stays one argument.
            dog = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" \"{script}\" {interval}") { UseShellExecute = false, WorkingDirectory = dir });
        }

        static void Kill(int pid)
        {
            // A pid that is already gone throws ArgumentException, and a process that has exited
            // throws InvalidOperationException; both mean nothing is left to kill.
            try { Process.GetProcessById(pid).Kill(); } catch (ArgumentException) { } catch (InvalidOperationException) { }
        }

        public void Dispose()
        {
            string[] started = Started;
            Directory.Delete(dir, true); // first, so a watcher still running can start nothing more
            if (dog != null && !dog.HasExited) dog.Kill();
            // The pid is the first space-separated field of each recorded line.
            foreach (string line in started) Kill(int.Parse(line.Split(' ')[0]));
        }

        [Fact]
        public void WatchdogWatcher_StartsTheDogOnce_WithThisProgramAndInterval()
        {
            // The watcher is given the script as the program it starts; the recorded line then
            // shows the arguments it passed.
            new WatchdogWatcher("watched", script, 1100);

            Assert.True(WaitStarted(1));
            string self = Assembly.GetEntryAssembly()?.Location ?? Process.GetCurrentProcess().MainModule.FileName; // test hosts have no entry assembly
            Assert.EndsWith(" " + self + " 1100", Started[0]);
            // Over two more 1100 ms intervals the running program must not be started a second
            // time.
            Thread.Sleep(2500);
            Assert.Single(Started); // still running: not started again
        }

        [Fact]
        public void WatchDogApp_RestartsTheWatchedProgram_OnlyWhenItIsGone()
        {
            StartDog("1100");

            Assert.True(WaitStarted(1));
            Thread.Sleep(2500);
            Assert.Single(Started);
            // Killing the recorded process must bring exactly one new start.
            Kill(int.Parse(Started[0].Split(' ')[0]));
            Assert.True(WaitStarted(2));
        }

        [Fact]
        public void WatchDogApp_StartsNothingWhileTheLockFileIsThere()
        {
            File.WriteAllText(Path.Combine(dir, "watchdoglock"), "");
            StartDog("1100");

            Thread.Sleep(3000);
            // The lock file keeps the watchdog waiting rather than exiting.
            Assert.False(dog.HasExited);
            Assert.Empty(Started);
            File.Delete(Path.Combine(dir, "watchdoglock"));
            Assert.True(WaitStarted(1));
        }

        [Fact]
        public void WatchDogApp_RefusesAnIntervalOf1000_AndExitsAtOnce()
        {
            StartDog("1000");

            // An interval of 1000 ends the process within 10 s with nothing started.
            Assert.True(dog.WaitForExit(10000));
            Assert.Empty(Started);
        }
    }
}
