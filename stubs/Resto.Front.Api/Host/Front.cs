// Stand-in for the restaurant front (host program): its side of the API that a plug-in calls,
// kept plain: a console log, the configs folder, in-memory orders, the cashier on the console.
// It checks no licence and grants none.
using System;
using System.Collections.Generic;
using System.Linq;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Data.View;
using Resto.Front.Api.UI;
using Resto.Front.Api.UI.Templates;

namespace Resto.Front.Api.Host
{
    public sealed class ConsoleLog : ILog
    {
        public void Info(string message) => Console.WriteLine("INFO  " + message);

        public void InfoFormat(string format, params object[] args) => Info(string.Format(format, args));

        public void Error(string message) => Console.WriteLine("ERROR " + message);
    }

    public sealed class ConfigsFolder : IIntegrationService
    {
        private readonly string path;

        public ConfigsFolder(string path)
        {
            this.path = path;
        }

        public string GetConfigsDirectoryPath() => path;
    }

    public sealed class PaymentDataContext : IPaymentDataContext
    {
        private object rollbackData;

        public void SetRollbackData(object data) => rollbackData = data;

        public T GetRollbackData<T>() where T : class => rollbackData as T;
    }

    public sealed class Operations : IOperationService
    {
        private sealed class Credentials : ICredentials
        {
        }

        private readonly ICredentials credentials = new Credentials();

        public List<IPaymentProcessor> PaymentSystems { get; } = new List<IPaymentProcessor>();
        public List<Order> Orders { get; } = new List<Order>();
        public List<IPointOfSale> PointsOfSale { get; } = new List<IPointOfSale>();

        public void RegisterPaymentSystem(IPaymentProcessor paymentProcessor) => PaymentSystems.Add(paymentProcessor);

        public IOrder GetOrderById(Guid orderId) => Orders.Single(order => order.Id == orderId);

        public IEnumerable<IPointOfSale> GetHostTerminalPointsOfSale() => PointsOfSale;

        public void AddErrorMessage(string message, string source) => Console.WriteLine($"Error from {source}: {message}");

        public ICredentials GetCredentials() => credentials;

        public IEditSession CreateEditSession() => new EditSession();

        public void SubmitChanges(IEditSession session, ICredentials credentials)
        {
            if (credentials != this.credentials)
                throw new UnauthorizedAccessException("These credentials were not handed out by the front.");
            ((EditSession)session).Apply();
        }

        private sealed class EditSession : IEditSession
        {
            private readonly List<Action> changes = new List<Action>();

            private static List<IPaymentItem> PaymentsOf(IOrder order) => ((Order)order).Payments;

            public IPaymentItem AddPaymentItem(decimal sum, object additionalData, IPaymentType paymentType, IOrder order, IUser user)
            {
                var item = new PaymentItem { Type = paymentType, Sum = sum };
                changes.Add(() => PaymentsOf(order).Add(item));
                return item;
            }

            public void ChangePaymentItemSum(decimal sum, decimal minSum, decimal maxSum, IPaymentItem paymentItem, IOrder order)
            {
                changes.Add(() => ((PaymentItem)paymentItem).Sum = sum);
            }

            public void DeletePaymentItem(IPaymentItem paymentItem, IOrder order)
            {
                changes.Add(() => PaymentsOf(order).Remove(paymentItem));
            }

            public void Apply() => changes.ForEach(change => change());
        }
    }

    /// <summary>Shows each prompt on the console and reads the cashier's answer; a blank answer cancels.</summary>
    public sealed class ConsoleViewManager : IViewManager
    {
        private static string Ask(string prompt)
        {
            Console.Write(prompt + ": ");
            var answer = Console.ReadLine();
            return string.IsNullOrWhiteSpace(answer) ? null : answer.Trim();
        }

        public int ShowChooserPopup(string title, List<string> items, int selectedIndex, ButtonWidth buttonWidth)
        {
            Console.WriteLine(title);
            for (var i = 0; i < items.Count; i++)
                Console.WriteLine($"  {i + 1}. {items[i]}");
            return int.TryParse(Ask("Number"), out var number) && number >= 1 && number <= items.Count ? number - 1 : -1;
        }

        public IInputDialogResult ShowInputDialog(string title, InputDialogTypes type)
        {
            return int.TryParse(Ask(title), out var number) ? new NumberInputDialogResult { Number = number } : null;
        }

        /// <summary>A swiped card arrives as track 2 between ';' and '?', a typed number as it is.</summary>
        public IInputDialogResult ShowExtendedInputDialog(string title, string subtitle, ExtendedInputDialogSettings settings, string yesButtonTitle)
        {
            Console.WriteLine(title);
            var answer = Ask(subtitle);
            if (answer == null)
                return null;
            if (settings.EnableCardSlider && answer.StartsWith(";"))
                return new CardInputDialogResult { Track2 = answer.Trim(';', '?') };
            return new StringInputDialogResult { Result = answer };
        }
    }
}
