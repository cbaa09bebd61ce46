/*
 * Windows voice output through the SAPI COM objects in SpeechLib. One SpVoice speaks text, while a
 * separate voice object and a file stream play files. Speak and Play stop earlier output first,
 * and every public method except Beep swallows exceptions without logging them.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using SpeechLib;

namespace ZALVIRIO.SCADA.Notification.Voice
{
    public class WindowsVoice: IVoice
    {
        [DllImport("kernel32.dll", EntryPoint = "Beep")]
        private static extern int Beep(int dwFreq, int dwDuration);
        
        private SpVoice _spVoice;

        private SpVoiceClass _spVoiceClass;
        private SpFileStreamClass _spFile;
        
        public WindowsVoice()
        {
            // Rate 2 is used only until Speak swaps in a new voice at Rate 1; the new one keeps the
            // voice chosen by SelectVoice.
            _spVoice = new SpVoice {Rate = 2};
            _spVoiceClass = new SpVoiceClass();
            _spFile = new SpFileStreamClass();
            // With an empty description, this picks the first installed voice whose description
            // contains China.
            SelectVoice("");
        }

        public void Beep()
        {
            StopPlay();
            StopSpeak();
            for (int i = 0; i < 5; i++)
                Beep(5000, 300);
        }

        public void StopBeep()
        {
            
        }

        internal void SelectVoice(string voiceDescript)
        {
            var ital = _spVoice.GetVoices(string.Empty, string.Empty).OfType<SpObjectToken>(); //system.linq.enumerable.oftype 
            foreach (var token in ital)   
            { 
                // An exact description match wins at once. With a non-empty description, a China
                // voice stays selected only if no exact match follows, and if neither kind of
                // voice is found, the current voice is left unchanged.
                if (token.GetDescription(0) == voiceDescript) 
                { 
                    _spVoice.Voice = token; 
                    return; 
                }   
                if (token.GetDescription(0).Contains("China"))
                {
                    _spVoice.Voice = token;
                    if(string.IsNullOrEmpty(voiceDescript))
                        return;
                }
            } 
        }
        
        public void Play(string fileName)
        {
            try
            {
                // Only an existing file is played; a missing file is ignored silently.
                if (File.Exists(fileName))
                {
                    StopPlay();
                    _spFile.Open(fileName, SpeechStreamFileMode.SSFMOpenForRead, true);
                    _spVoiceClass.SpeakStream(_spFile, SpeechVoiceSpeakFlags.SVSFIsFilename);
                    _spFile.Close();
                }
            }
            catch (Exception e)
            {
            }
        }

        public void StopPlay()
        {
            try
            {
                _spFile.ISpStream_Close();
            }
            catch (Exception e)
            {
                
            }
        }

        public void Speak(string text, int speakFlag = 0, string language = "zh")
        {
            try
            {
                StopSpeak();
                // A fresh voice is created on each call at Rate 1, copying the currently selected
                // voice. The default flag speaks synchronously, so the call returns only after
                // speaking.
                _spVoice = new SpVoice { Rate = 1, Voice = _spVoice.Voice };
                _spVoice.Speak(text, SpeechVoiceSpeakFlags.SVSFDefault);
            }
            catch (Exception e)
            {
            }
        }

        public void PauseSpeak()
        {
            try
            {
                _spVoice.Pause();
            }
            catch (Exception e)
            {
                
            }
        }

        public void ResumeSpeak()
        {
            try
            {
                _spVoice.Resume();
            }
            catch (Exception e)
            {
            }
        }

        public void StopSpeak()
        {
            try
            {
                // Pausing and then speaking an empty string with the purge flag discards any
                // queued text.
                _spVoice.Pause();
                _spVoice.Speak(string.Empty, SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak);
            }
            catch (Exception e)
            {
            }
        }
        
        private SpeechVoiceSpeakFlags IntConvertToEnum(int i)
        {
            // Values that are not a defined member, such as most combinations of flags, fall back
            // to SVSFDefault.
            if (Enum.IsDefined(typeof(SpeechVoiceSpeakFlags), i))
                return (SpeechVoiceSpeakFlags)Enum.ToObject(typeof(SpeechVoiceSpeakFlags), i);
            return SpeechVoiceSpeakFlags.SVSFDefault;
        }
    }
}
