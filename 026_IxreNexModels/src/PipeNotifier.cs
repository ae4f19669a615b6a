using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace IxreNex.Models
{
    /// <summary>
    /// Wraps one send delegate so every message type is sent the same way.
    /// </summary>
    public class PipeNotifier
    {
        private readonly System.Func<PipeResponse, Task> _notify;

        public PipeNotifier(System.Func<PipeResponse, Task> notify)
        {
            // The delegate is called once per message and its task is returned unawaited, so
            // callers choose whether to wait.
            _notify = notify;
        }

        /// <summary>
        /// Envía una notificación de progreso al cliente.
        /// </summary>
        public Task Progress(string message)
            => _notify(new PipeResponse { Type = PipeMessageType.Progress, Message = message });

        /// <summary>
        /// Envía un evento informativo al cliente.
        /// </summary>
        public Task Event(string message)
            => _notify(new PipeResponse { Type = PipeMessageType.Event, Message = message });

        /// <summary>
        /// Envía un error al cliente.
        /// </summary>
        public Task Error(string message)
            => _notify(new PipeResponse { Type = PipeMessageType.Error, Message = message });

        /// <summary>
        /// Envía un resultado final al cliente.
        /// </summary>
        public Task Result(JToken data)
            => _notify(new PipeResponse { Type = PipeMessageType.Result, Data = data });
    }
}
