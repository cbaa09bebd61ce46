/*
 * Linux voice output run through bash. Files play through the play command, and text is spoken by
 * espeak at speed 140, each in a child process. A single _process field is shared, so starting
 * either kind of output, or Beep, kills whatever is still running.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.Notification.Voice
{
    public class LinuxVoice: IVoice
    {
        [DllImport("kernel32.dll", EntryPoint = "Beep")]
        private static extern int Beep(int dwFreq, int dwDuration);
        
        private Process _process;

        public void Beep()
        {
            StopPlay();
            StopSpeak();
            try
            {
                // Five 300 ms tones at 5000 Hz; an exception from the native call is logged and
                // swallowed.
                for (int i = 0; i < 5; i++)
                    Beep(5000, 300);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Logger.WarnException(e);
            }
        }

        public void StopBeep()
        {
            
        }

        public void Play(string fileName)
        {
            try
            {
             
                StopPlay();
                // Quoting keeps spaces and shell characters in the file name as literal text.
                string line = $"play {ShellQuote(fileName)}";
                _process = Bash(line);
                _process.Start(); // 启动程序
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Logger.WarnException(e);
            }
        }

        public void StopPlay()
        {
            try
            {
                StopProcess();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Logger.Error(e.Message);
            }
        }

        public void Speak(string text, int speakFlag = 0, string language = "zh")
        {
            try
            {
                StopSpeak();
                // Both the language and the text are quoted; for example, the text it's becomes
                // 'it'\''s'.
                string line = $"espeak -s 140 -v {ShellQuote(language)} {ShellQuote(text)}";
                _process = Bash(line );
                _process.Start(); // 启动程序
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Logger.WarnException(e);
            }
        }

        public void PauseSpeak()
        {
        }

        public void ResumeSpeak()
        {
        }

        public void StopSpeak()
        {
            try
            {
                StopProcess();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Logger.WarnException(e);
            }
        }

        private void StopProcess()
        {
            // Only a live process is killed and cleared; one that has already exited stays in the
            // field until the next start replaces it.
            if (_process != null && _process.HasExited == false)
            {
                _process.Kill();
                _process = null;
            }
        }

        /// <summary>
        /// Wraps the value in single quotes and turns each inner quote into '\'' (close, escaped
        /// quote, reopen); null becomes ''.
        /// </summary>
        private static string ShellQuote(string value)
        {
            return "'" + (value ?? string.Empty).Replace("'", "'\\''") + "'";
        }

        private Process Bash(string cmd)
        {
            // Escapes each double quote, doubling any backslashes before it, because the whole
            // command is placed inside double quotes after -c. For example, say "x" becomes say
            // \"x\".
            var escapedArgs = Regex.Replace(cmd, "(\\\\*)\"", m => m.Groups[1].Value + m.Groups[1].Value + "\\\"");
        
            var process = new Process()
            {
                StartInfo = new ProcessStartInfo()
                {
                    FileName = "/bin/bash",
                    Arguments = $"-c \"{escapedArgs}\"",
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                }
            };
            return process;
        }
    }
}
