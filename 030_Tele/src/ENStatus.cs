/*
 * Phone states held in TelvebexPhone.Status. Dissconnectd is 0 and the default, and the explicit
 * values run from PlayingVoice at 3 to AnsweringCall at 7.
 */
namespace Tele
{
   public enum ENStatus
    {
        Dissconnectd, Ringing, Calling, PlayingVoiceFinished = 5, PlayingVoice = 3, RecordingVoice = 4, Ready = 6, AnsweringCall = 7
    }
    
}
