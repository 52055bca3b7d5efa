// Stand-in for the restaurant front's API (Resto.Front.Api): the members that the plug-in calls,
// so that it builds and runs outside the front. The front's own side is in Host/.
using System;
using System.Collections.Generic;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.Data.Security;

namespace Resto.Front.Api
{
    /// <summary>What the front hands to a plug-in; the front sets it before it starts one.</summary>
    public static class PluginContext
    {
        public static IOperationService Operations { get; set; }
        public static IIntegrationService Integration { get; set; }
        public static ILog Log { get; set; }
    }

    /// <summary>A plug-in that the front starts by its constructor and stops by Dispose.</summary>
    public interface IFrontPlugin : IDisposable
    {
    }

    public interface ILog
    {
        void Info(string message);
        void InfoFormat(string format, params object[] args);
        void Error(string message);
    }

    public interface IIntegrationService
    {
        string GetConfigsDirectoryPath();
    }

    public interface IReceiptPrinter
    {
    }

    public interface IOperationService
    {
        void RegisterPaymentSystem(IPaymentProcessor paymentProcessor);
        IOrder GetOrderById(Guid orderId);
        IEnumerable<IPointOfSale> GetHostTerminalPointsOfSale();
        void AddErrorMessage(string message, string source);
        ICredentials GetCredentials();
        IEditSession CreateEditSession();
        void SubmitChanges(IEditSession session, ICredentials credentials);
    }

    /// <summary>Changes to orders that take effect together when the session is submitted.</summary>
    public interface IEditSession
    {
        IPaymentItem AddPaymentItem(decimal sum, object additionalData, IPaymentType paymentType, IOrder order, IUser user);
        void ChangePaymentItemSum(decimal sum, decimal minSum, decimal maxSum, IPaymentItem paymentItem, IOrder order);
        void DeletePaymentItem(IPaymentItem paymentItem, IOrder order);
    }
}

namespace Resto.Front.Api.Attributes
{
    /// <summary>The licence module that the front checks for the plug-in; this stand-in checks none.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
            ModuleId = moduleId;
        }

        public int ModuleId { get; }
    }
}

namespace Resto.Front.Api.Exceptions
{
    /// <summary>A payment step that failed; the front shows its message to the cashier.</summary>
    [Serializable]
    public class PaymentActionFailedException : Exception
    {
        public PaymentActionFailedException(string message) : base(message)
        {
        }
    }
}
