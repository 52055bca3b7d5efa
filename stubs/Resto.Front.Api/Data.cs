// Stand-in for the restaurant front's API (Resto.Front.Api): the data that the front hands to a
// plug-in, with the members that the plug-in reads.
using System;
using System.Collections.Generic;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Security;

namespace Resto.Front.Api.Data.Common
{
    public interface IEntity
    {
        Guid Id { get; }
    }
}

namespace Resto.Front.Api.Data.Security
{
    public interface IUser : IEntity
    {
        string Name { get; }
    }

    /// <summary>The right to change orders, handed out by the front.</summary>
    public interface ICredentials
    {
    }
}

namespace Resto.Front.Api.Data.Organization
{
    public interface IConception
    {
        string Name { get; }
        string Code { get; }
    }

    public interface IPointOfSale : IEntity
    {
        IConception Conception { get; }
    }
}

namespace Resto.Front.Api.Data.Orders
{
    public interface IOrder : IEntity
    {
        int Number { get; }
        int EstimatedGuestsCount { get; }
        DateTime OpenTime { get; }
        DateTime? CloseTime { get; }
        IUser Cashier { get; }
        IUser Waiter { get; }
        IReadOnlyList<IOrderItem> Items { get; }
        IReadOnlyList<IPaymentItem> Payments { get; }
        IReadOnlyList<IDiscountItem> Discounts { get; }
        decimal ResultSum { get; }
        decimal FullSum { get; }
    }

    public interface IOrderItem : IEntity
    {
    }

    public interface IProduct
    {
        string Number { get; }
        string Name { get; }
    }

    public interface IOrderProductItem : IOrderItem
    {
        bool Deleted { get; }
        IProduct Product { get; }
        decimal Amount { get; }
        decimal Price { get; }
        decimal ResultSum { get; }
        decimal? TaxPercent { get; }
    }

    public interface IPaymentItem
    {
        Payments.IPaymentType Type { get; }
        decimal Sum { get; }
    }

    public interface IDiscountType : IEntity
    {
        string Name { get; }
    }

    public interface IDiscountItem
    {
        IDiscountType DiscountType { get; }
        decimal Sum { get; }
    }
}

namespace Resto.Front.Api.Data.Payments
{
    using Resto.Front.Api.UI;

    public interface IPaymentType : IEntity
    {
        string Name { get; }
    }

    /// <summary>Keeps what a payment system collected for an order until it pays or refunds.</summary>
    public interface IPaymentDataContext
    {
        void SetRollbackData(object data);
        T GetRollbackData<T>() where T : class;
    }

    /// <summary>A payment system that a plug-in registers; the front calls it at each payment step.</summary>
    public interface IPaymentProcessor
    {
        string PaymentSystemKey { get; }
        string PaymentSystemName { get; }

        void CollectData(Guid orderId, Guid paymentTypeId, IUser cashier, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context);

        void OnPaymentAdded(IOrder order, IPaymentItem paymentItem, IUser cashier, IOperationService operationService, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context);

        void OnPaymentDeleting(IOrder order, IPaymentItem paymentItem, IUser cashier, IOperationService operationService, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context);

        bool OnPreliminaryPaymentEditing(IOrder order, IPaymentItem paymentItem, IUser cashier, IOperationService operationService, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context);

        void Pay(decimal sum, IOrder order, IPaymentItem paymentItem, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IOperationService operations, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context);

        void EmergencyCancelPayment(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context);

        void ReturnPayment(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context);

        void ReturnPaymentWithoutOrder(decimal sum, Guid? orderId, Guid paymentTypeId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer, IViewManager viewManager);

        bool CanPaySilently(decimal sum, Guid? orderId, Guid paymentTypeId, IPaymentDataContext context);

        void PaySilently(decimal sum, IOrder order, IPaymentItem paymentItem, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer, IPaymentDataContext context);

        void EmergencyCancelPaymentSilently(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer, IPaymentDataContext context);

        void ReturnPaymentSilently(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer, IPaymentDataContext context);
    }
}

namespace Resto.Front.Api.Data.View
{
    public enum InputDialogTypes
    {
        NumericWithoutDecimalSeparator
    }

    public enum NumericInputMode
    {
        NumericString
    }

    /// <summary>What a cashier entered in a dialog.</summary>
    public interface IInputDialogResult
    {
    }

    public sealed class NumberInputDialogResult : IInputDialogResult
    {
        public int Number { get; set; }
    }

    public sealed class StringInputDialogResult : IInputDialogResult
    {
        public string Result { get; set; }
    }

    public sealed class CardInputDialogResult : IInputDialogResult
    {
        public string Track2 { get; set; }
    }

    public sealed class ExtendedInputDialogSettings
    {
        public bool EnableCardSlider { get; set; }
        public NumericInputMode NumericInputMode { get; set; }
        public string TabTitleNumericString { get; set; }
    }
}
