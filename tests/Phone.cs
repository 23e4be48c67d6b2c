using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.IsolatedStorage;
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
            IsolatedStorageSettings.ApplicationSettings.Clear();
            IsolatedStorageSettings.ApplicationSettings.Save();
            Shell = new Shell();
        }

        protected string Run(params string[] commands)
        {
            var output = new StringWriter();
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
            host.ErrorDataReceived += (sender, e) => { };
            host.BeginErrorReadLine();
            foreach (string command in commands)
            {
                if (command.StartsWith("wait "))
                {
                    Thread.Sleep(int.Parse(command.Substring(5)));
                }
                else
                {
                    host.StandardInput.WriteLine(command);
                }
            }
            host.StandardInput.Close();
            string output = host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            return output;
        }
    }
}
