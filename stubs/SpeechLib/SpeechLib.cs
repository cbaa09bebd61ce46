// Stand-in for SpeechLib, the COM interop assembly that tlbimp makes from the Windows SAPI 5.4 type
// library (sapi.dll). Only the members ZALVIRIO.SCADA.Notification's WindowsVoice calls. Each class
// binds late to the SAPI COM object of the same name (ProgID SAPI.*) and forwards the calls, so on
// Windows it speaks as the interop assembly does; elsewhere creating one throws
// PlatformNotSupportedException, as creating the COM object would fail there.
using System;
using System.Collections.Generic;

namespace SpeechLib
{
    [Flags]
    public enum SpeechVoiceSpeakFlags
    {
        SVSFDefault = 0,
        SVSFlagsAsync = 1,
        SVSFPurgeBeforeSpeak = 2,
        SVSFIsFilename = 4,
        SVSFIsXML = 8,
        SVSFIsNotXML = 16,
        SVSFPersistXML = 32,
        SVSFNLPSpeakPunc = 64
    }

    public enum SpeechStreamFileMode
    {
        SSFMOpenForRead = 0,
        SSFMOpenReadWrite = 1,
        SSFMCreate = 2,
        SSFMCreateForWrite = 3
    }

    public abstract class SapiComObject
    {
        internal readonly dynamic Com;

        protected SapiComObject(string progId)
        {
            if (!OperatingSystem.IsWindows())
                throw new PlatformNotSupportedException("SAPI (" + progId + ") is a Windows COM component.");
            Com = Activator.CreateInstance(Type.GetTypeFromProgID(progId, true));
        }

        internal SapiComObject(object com)
        {
            Com = com;
        }
    }

    public class SpObjectToken : SapiComObject
    {
        public SpObjectToken() : base("SAPI.SpObjectToken")
        {
        }

        internal SpObjectToken(object com) : base(com)
        {
        }

        public string GetDescription(int locale = 0) => Com.GetDescription(locale);
    }

    public class SpVoice : SapiComObject
    {
        public SpVoice() : base("SAPI.SpVoice")
        {
        }

        protected SpVoice(string progId) : base(progId)
        {
        }

        public int Rate
        {
            get => Com.Rate;
            set => Com.Rate = value;
        }

        public SpObjectToken Voice
        {
            get => new SpObjectToken((object)Com.Voice);
            set => Com.Voice = value.Com;
        }

        public int Speak(string text, SpeechVoiceSpeakFlags flags = SpeechVoiceSpeakFlags.SVSFDefault) => Com.Speak(text, (int)flags);

        public int SpeakStream(SpFileStreamClass stream, SpeechVoiceSpeakFlags flags = SpeechVoiceSpeakFlags.SVSFDefault) =>
            Com.SpeakStream(stream.Com, (int)flags);

        public void Pause() => Com.Pause();

        public void Resume() => Com.Resume();

        public IList<SpObjectToken> GetVoices(string requiredAttributes = "", string optionalAttributes = "")
        {
            var tokens = Com.GetVoices(requiredAttributes, optionalAttributes);
            var result = new List<SpObjectToken>();
            for (int i = 0; i < (int)tokens.Count; i++)
                result.Add(new SpObjectToken((object)tokens.Item(i)));
            return result;
        }
    }

    public class SpVoiceClass : SpVoice
    {
        public SpVoiceClass() : base("SAPI.SpVoice")
        {
        }
    }

    public class SpFileStreamClass : SapiComObject
    {
        public SpFileStreamClass() : base("SAPI.SpFileStream")
        {
        }

        public void Open(string fileName, SpeechStreamFileMode fileMode = SpeechStreamFileMode.SSFMOpenForRead, bool doEvents = false) =>
            Com.Open(fileName, (int)fileMode, doEvents);

        public void Close() => Com.Close();

        public void ISpStream_Close() => Com.Close();
    }
}
