/*
 * Shows a message prompt with the given title and body at once and returns it to the caller.
 */
using Coding4Fun.Phone.Controls;

namespace Phone.Framework.Controls
{
    public class Prompt
    {
        public static MessagePrompt Show(string title, object content)
        {
            var prompt = new MessagePrompt
            {
                Title = title,
                Body = content
            };
            prompt.Show();
            return prompt;
        }
    }
}
