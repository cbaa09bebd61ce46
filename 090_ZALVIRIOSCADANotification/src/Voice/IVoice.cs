/*
 * Contract for the platform player VoiceManager uses: file playback, speech and beeps.
 */
namespace ZALVIRIO.SCADA.Notification.Voice
{
    public interface IVoice
    {
        void Play(string fileName);
        void StopPlay();
        void Speak(string text, int speakFlag = 0, string language = "zh");
        void StopSpeak();
        void Beep();
        void StopBeep();
    }
}
