/*
 * Formats messages for the front's log held in PluginContext.Log, prefixing each with the name
 * given at construction and the calling member's name. The order overloads put the order's id
 * before the message and pass the caller's member name on explicitly, so the prefix names the
 * original caller rather than the forwarding overload. Errors append the exception's text after
 * the message.
 */
using System;
using System.Runtime.CompilerServices;
using Resto.Front.Api.Data.Orders;

namespace Resto.Front.Api.TorlaTro.Logger
{
    /// <summary>
    /// Writes to the front's log, each line prefixed by the class name and the calling method.
    /// </summary>
    public class PluginLogger
    {
        private readonly string _name;

        public PluginLogger(string name)
        {
            _name = name;
        }

        public void Info(string message, [CallerMemberName] string method = "")
        {
            // PluginContext.Log is read at each call, not at construction, so the logger can be
            // created before the front sets it, but logging while it is unset fails.
            PluginContext.Log.Info($"{_name}.{method}: {message}");
        }

        public void Error(string message, Exception e, [CallerMemberName] string method = "")
        {
            // Interpolating e uses its ToString, so the exception's type, message and stack trace
            // follow the message.
            PluginContext.Log.Error($"{_name}.{method}: {message}: {e}");
        }

        public void InfoOrder(string message, Guid? orderId, [CallerMemberName] string method = "")
        {
            Info($"order {orderId}: {message}", method);
        }

        public void InfoOrder(string message, IOrder order, [CallerMemberName] string method = "")
        {
            // A null order gives a null id, which the interpolation in InfoOrder prints as
            // nothing, as in "order : message".
            InfoOrder(message, order?.Id, method);
        }

        public void ErrorOrder(string message, Guid? orderId, Exception e, [CallerMemberName] string method = "")
        {
            Error($"order {orderId}: {message}", e, method);
        }

        public void ErrorOrder(string message, IOrder order, Exception e, [CallerMemberName] string method = "")
        {
            ErrorOrder(message, order?.Id, e, method);
        }
    }
}
