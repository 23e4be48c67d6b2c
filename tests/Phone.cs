/*
 * Test base that wipes the phone host's stored settings and builds a fresh in-process shell for
 * each test. It offers three ways to drive the app: typed commands into that shell with console
 * output captured, a separate host process fed over standard input, and a recording run that sends
 * the host's audio to a wave file and finds the clicks in it. Record calls Host, which always
 * sends "show" first. Parallel tests are off for the assembly, which matters because Run swaps the
 * process-wide Console output and the constructor clears shared settings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Threading;
using PhoneHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Drives the app as a user at the phone host does: from the start, by typed commands.
    /// </summary>
    public abstract class Phone
    {
        protected readonly Shell Shell;

        protected Phone()
        {
            // Clearing and saving before the Shell is built starts each test from default
            // settings, whatever an earlier test picked.
            IsolatedStorageSettings.ApplicationSettings.Clear();
            IsolatedStorageSettings.ApplicationSettings.Save();
            Shell = new Shell();
        }

        protected string Run(params string[] commands)
        {
            var output = new StringWriter();
            // Console.SetOut replaces the writer for the whole process, so the returned text holds
            // only what this call's commands printed.
            Console.SetOut(output);
            foreach (string command in commands)
            {
                Shell.Run(command);
            }
            return output.ToString();
        }

        /// <summary>
        /// Starts the host as its own program; "wait MS" pauses between commands.
        /// </summary>
        protected static string Host(IDictionary<string, string> environment, params string[] commands)
        {
            // Runs the built PhoneHost.dll from the test output directory, with all three streams
            // redirected.
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "PhoneHost.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            foreach (var (name, value) in environment)
            {
                start.Environment[name] = value;
            }
            using Process host = Process.Start(start);
            // Standard error is read asynchronously and dropped, so the host cannot stall on a
            // full error pipe while standard output is read.
            host.ErrorDataReceived += (sender, e) => { };
            host.BeginErrorReadLine();
            host.StandardInput.WriteLine("show");
            // Blocking on the first line of "show" means later waits are timed from a host that
            // has already answered.
            string output = host.StandardOutput.ReadLine() + "\n";
            foreach (string command in commands)
            {
                if (command.StartsWith("wait "))
                {
                    // For example, "wait 600" sleeps 600 ms here while the host keeps playing.
                    Thread.Sleep(int.Parse(command.Substring(5)));
                }
                else
                {
                    host.StandardInput.WriteLine(command);
                }
            }
            // Closing input ends the session; ReadToEnd then gathers everything printed until the
            // host exits.
            host.StandardInput.Close();
            output += host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            return output;
        }

        /// <summary>
        /// Runs the host with OpenAL's wave driver; the onsets of the recording, each with the zero
        /// crossings of its first 100 ms.
        /// </summary>
        protected static List<(double Ms, int Crossings)> Record(params string[] commands)
        {
            // Unique temp names keep runs apart; the config's [wave] section names the file OpenAL
            // Soft's wave driver writes.
            string wave = Path.Combine(Path.GetTempPath(), "metronome-" + Guid.NewGuid() + ".wav"), config = wave + ".conf";
            File.WriteAllText(config, "[wave]\nfile=" + wave + "\n");
            Host(new Dictionary<string, string> { ["ALSOFT_DRIVERS"] = "wave", ["ALSOFT_CONF"] = config }, commands);
            byte[] recording = File.ReadAllBytes(wave);
            File.Delete(wave);
            File.Delete(config);

            // Channel count and sample rate sit at bytes 22 and 24 of the standard WAV header.
            int channels = BitConverter.ToInt16(recording, 22), rate = BitConverter.ToInt32(recording, 24);
            // Samples begin 8 bytes after the "data" tag; each frame is 4 bytes per channel, and
            // Sample reads only the first channel as a float.
            int data = recording.AsSpan().IndexOf("data"u8) + 8, frames = (recording.Length - data) / (4 * channels);
            float Sample(int frame) => BitConverter.ToSingle(recording, data + 4 * channels * frame);
            var clicks = new List<(double, int)>();
            // last starts one second before frame 0 so the first loud sample counts as an onset.
            for (int frame = 0, last = -rate; frame < frames; frame++)
            {
                if (Math.Abs(Sample(frame)) > 0.05)
                {
                    // A loud sample starts a new click only after more than rate/10 frames (100
                    // ms) without one; at 44100 Hz the gap must exceed 4410 frames. Updating last
                    // on every loud sample keeps one click's ringing a single onset.
                    if (frame - last > rate / 10)
                    {
                        // Crossings are sign changes, with zero taken as positive, over up to 100
                        // ms after the onset, cut short at the end of the recording.
                        clicks.Add((frame * 1000.0 / rate, Enumerable.Range(frame + 1, Math.Min(rate / 10, frames - frame - 1))
                            .Count(f => Sample(f) >= 0 != Sample(f - 1) >= 0)));
                    }
                    last = frame;
                }
            }
            return clicks;
        }
    }
}
