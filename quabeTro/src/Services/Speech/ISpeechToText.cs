/*
 * Declares async voice input that takes a title and yields a string.
 */
using System.Threading.Tasks;

namespace quabeTro.Services.Speech
{
    public interface ISpeechToText
    {
        Task<string> StartVoiceInput(string title);
    }
}
