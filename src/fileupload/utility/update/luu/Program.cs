/*
 * Copies each file in this program's own folder into the parent folder, overwriting, then starts
 * the UI executable there. It first waits for running UI processes to exit, and sets exit code 1
 * if any file still fails to copy.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace luu
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.Out.WriteLine("Updating ElveRa Utility");
            Console.Out.WriteLine("");

            // Waits up to ten seconds for each process, but a process still running afterwards is
            // left alone.
            Process[] procs = Process.GetProcessesByName("ElveRaUI.2");
            foreach (Process p in procs)
            {
                p.WaitForExit(10 * 1000);
            }

            string cmd = Environment.CommandLine;
            if (cmd[0] == '"')
            {
                int quote = cmd.IndexOf('"', 1);
                cmd = cmd.Substring(1, quote - 1);
            }
            else
            {
                int space = cmd.IndexOf(' ');
                if (space >= 0) cmd = cmd.Substring(0, space);
            }
            cmd = Path.GetDirectoryName(cmd);

            string[] files = Directory.GetFiles(cmd, "*.*", SearchOption.TopDirectoryOnly);
            string dest = Path.GetDirectoryName(cmd);

            foreach (string f in files)
            {
                // Each file gets up to 15 attempts with no pause between them. Only the last
                // failure is reported.
                for (int i = 0; i < 15; i++)
                {
                    try
                    {
                        Console.Write("Copying [{0}]...", f);
                        File.Copy(f, Path.Combine(dest, Path.GetFileName(f)), true);
                        Console.WriteLine(" success");
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("");
                        if (i == 14)
                        {
                            Console.WriteLine("Failed to copy [{0}]: {1}", f, e.Message);
                            Environment.ExitCode = 1;
                        }
                        continue;
                    }
                    break;
                }
            }

            Process proc = new Process();
            proc.StartInfo.FileName = Path.Combine(dest, "ElveRaUI.2.exe");
            // A failed launch is ignored and leaves the exit code unchanged.
            try
            {
                proc.Start();
            }
            catch
            {
            }
        }
    }
}
