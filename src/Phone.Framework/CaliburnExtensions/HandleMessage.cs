/*
 * Holds one string given at construction; the private setter keeps it from changing afterwards.
 */
namespace Phone.Framework.CaliburnExtensions
{
    /// <summary>
    /// 通过 EventAggregator 发送的消息
    /// </summary>
    public class HandleMessage
    {
        public HandleMessage(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }
}
