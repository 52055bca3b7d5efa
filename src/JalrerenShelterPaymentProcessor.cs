/*
 * Implements a payment system for the Resto front plug-in API that charges an order to a guest
 * account in an external service reached through JalrerenShelterApi. CollectData asks the cashier
 * how to identify the guest: by room number, by folio number or by card. It stores the resulting
 * record in the payment data context as rollback data. OnPaymentAdded, Pay and ReturnPayment read
 * that record back and stop with a "guest not selected" message when it is absent. Pay and
 * ReturnPayment send the record's IDENT, the sum and a reference built from the order's open day
 * and number, and they treat ERRORCODE "0" as success.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Data.View;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.Extensions;
using Resto.Front.Api.TorlaTro.Helpers;
using Resto.Front.Api.TorlaTro.Logger;
using Resto.Front.Api.UI;
using Resto.Front.Api.UI.Templates;

#endregion

namespace Resto.Front.Api.TorlaTro
{
    /// <summary>
    /// Derives from MarshalByRefObject so the host can call the processor through a remoting proxy
    /// across an application domain boundary.
    /// </summary>
    public class JalrerenShelterPaymentProcessor : MarshalByRefObject, IPaymentProcessor, IDisposable
    {
        private static readonly PluginLogger _logger = new PluginLogger("JalrerenShelterPaymentProcessor");

        /// <summary>
        /// Returning null gives the remoting object an unlimited lease, so the host's proxy does
        /// not expire while the plug-in is loaded.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        #region Implementation of IPaymentProcessor

        /// <summary>
        /// The key also labels the error messages that OnPaymentAdded reports through
        /// AddErrorMessage.
        /// </summary>
        public string PaymentSystemKey => "JalrerenShelter";

        public string PaymentSystemName => "Jalreren Shelter Payment";

        public void CollectData(
            Guid orderId,
            Guid paymentTypeId,
            IUser cashier,
            IReceiptPrinter printer,
            IViewManager viewManager,
            IPaymentDataContext context)
        {
            _logger.InfoOrder("CollectData", orderId);

            try
            {
                // The returned index selects a case below: 0 is room search, 1 is folio search and
                // 2 is card input. An index with no matching case leaves the switch without
                // storing rollback data, so the later "guest not selected" check in OnPaymentAdded
                // or Pay stops the payment.
                int result = viewManager.ShowChooserPopup(
                    "Выберите действие",
                    new List<string> { "Поиск гостя по номеру комнаты", "Поиск гостя по ФОЛИО", "Ввод карты" },
                    -1,
                    ButtonWidth.Normal);
                switch (result)
                {
                    case -1:
                        throw new PaymentActionFailedException("Не выбрано действие");
                    case 0:
                        // The cast with as and ?. gives null when the dialog returns any result
                        // other than a number, for example when it is cancelled, so the HasValue
                        // check below covers cancellation as well.
                        int? roomNumber = (viewManager.ShowInputDialog(
                            "Введите номер комнаты",
                            InputDialogTypes.NumericWithoutDecimalSeparator) as NumberInputDialogResult)?.Number;
                        if (!roomNumber.HasValue)
                        {
                            throw new PaymentActionFailedException("Не выбрана команата");
                        }
                        // The search receives the room, the order's current ResultSum and a
                        // transaction from Helper.GetTransaction with no point of sale, because
                        // CollectData is not given one.
                        GUESTS guests = JalrerenShelterApi.FindGuests(
                            roomNumber.Value,
                            PluginContext.Operations.GetOrderById(orderId).ResultSum,
                            Helper.GetTransaction(null));
                        // An empty record list ends here. A failure inside FindGuests surfaces
                        // through the general catch below as a PaymentActionFailedException with
                        // the exception's message.
                        if (guests.RECORDSET.RECORD.Count == 0)
                        {
                            throw new PaymentActionFailedException("Не найдены гости");
                        }
                        int guestIndex = viewManager.ShowChooserPopup(
                            "Выберите гостя",
                            guests.RECORDSET.RECORD.Select(a => a.NAME).ToList());
                        if (guestIndex >= 0)
                        {
                            var guest = guests.RECORDSET.RECORD[guestIndex];
                            bool success = false;
                            // CardWindow is created and shown on the WPF dispatcher thread, which
                            // TorlaTro starts when the host has no Application. Invoke blocks
                            // until the dialog closes, so success is assigned before it is read
                            // below.
                            System.Windows.Application.Current.Dispatcher.Invoke(() =>
                            {
                                CardWindow cardWindow = new CardWindow(guest.NAME, "");
                                cardWindow.ShowDialog();
                                success = cardWindow.IsConfirmed;
                            });

                            if (success)
                            {
                                // The chosen guest becomes the rollback data that OnPaymentAdded,
                                // Pay and ReturnPayment later read as RECORD.
                                context.SetRollbackData(guest);
                            }
                            else
                            {
                                throw new PaymentActionFailedException("Ошибка при поиске гостя");
                            }
                        }
                        else
                        {
                            throw new PaymentActionFailedException("Не выбран гость");
                        }
                        break;
                    case 1:
                        int? folio = (viewManager.ShowInputDialog(
                            "Введите номер ФОЛИО",
                            InputDialogTypes.NumericWithoutDecimalSeparator) as NumberInputDialogResult)?.Number;

                        if (!folio.HasValue)
                        {
                            throw new PaymentActionFailedException("Не введен ФОЛИО");
                        }

                        // The folio path skips the guest search. It stores a RECORD whose only
                        // field is IDENT, taken from GetIdent, and IDENT is the only field that
                        // Pay and ReturnPayment use.
                        var record = new RECORD { IDENT = JalrerenShelterApi.GetIdent(folio.Value).ToString() };
                        context.SetRollbackData(record);
                        break;
                    case 2:
                        var cardInput = viewManager.ShowExtendedInputDialog(
                            "Выберите действие",
                            "Считайте карту",
                            new ExtendedInputDialogSettings { EnableCardSlider = true, NumericInputMode = NumericInputMode.NumericString, TabTitleNumericString = "Введите номер карты" },
                            yesButtonTitle: null);

                        if (cardInput == null)
                        {
                            throw new PaymentActionFailedException("Не считана карта");
                        }
                        // Typed input yields StringInputDialogResult.Result and a swiped card
                        // yields CardInputDialogResult.Track2. If the result is neither type, card
                        // stays null and is passed on unchanged.
                        string card = (cardInput as StringInputDialogResult)?.Result ?? (cardInput as CardInputDialogResult)?.Track2;

                        // FOLIO comes back as text. A non-numeric value makes int.Parse throw
                        // FormatException, which the general catch turns into a
                        // PaymentActionFailedException.
                        int folioNumber = int.Parse(JalrerenShelterApi.GetFolioByCard(card).FOLIO);
                        context.SetRollbackData(new RECORD { IDENT = JalrerenShelterApi.GetIdent(folioNumber).ToString() });
                        break;
                }

            }
            catch (PaymentActionFailedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                _logger.ErrorOrder("Error on collect data", orderId, ex);
                throw new PaymentActionFailedException(ex.Message);
            }
            finally
            {
                _logger.InfoOrder("Finally for CollectData", orderId);
            }
        }

        public void EmergencyCancelPayment(
            decimal sum,
            Guid? orderId,
            Guid paymentTypeId,
            Guid transactionId,
            IPointOfSale pointOfSale,
            IUser cashier,
            IReceiptPrinter printer,
            IViewManager viewManager,
            IPaymentDataContext context)
        {
            _logger.InfoOrder($"EmergencyCancelPayment on sum: {sum}", orderId);
            // An emergency cancel performs the same remote return as ReturnPayment, using the same
            // rollback data and transaction.
            ReturnPayment(sum, orderId, paymentTypeId, transactionId, pointOfSale, cashier, printer, viewManager, context);
        }

        public void OnPaymentAdded(
            IOrder order,
            IPaymentItem paymentItem,
            IUser cashier,
            IOperationService operationService,
            IReceiptPrinter printer,
            IViewManager viewManager,
            IPaymentDataContext context)
        {
            _logger.InfoOrder("OnPaymentAdded", order);

            try
            {
                // A missing record throws a PaymentActionFailedException, which passes through the
                // first catch unchanged and is not handled as a general error.
                var data = context.GetRollbackData<RECORD>();
                if (data == null)
                {
                    throw new PaymentActionFailedException("Не выбран гость");
                }

                // The payment item of this type is set to the whole order total, with the range
                // running from 0 to that total. For example, an order of 1500 gets sum 1500, min 0
                // and max 1500.
                SetType(paymentItem.Type, order.Id, order.ResultSum, 0, order.ResultSum, operationService);
            }
            catch (PaymentActionFailedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                _logger.ErrorOrder("Error on payment added", order, ex);
                PluginContext.Operations.AddErrorMessage(ex.Message, PaymentSystemKey);
                // A sum of 0 makes SetType delete any payment of this type, so a failure leaves
                // the order without this payment while the cashier sees the error message.
                SetType(paymentItem.Type, order.Id, 0, 0, 0, operationService);
            }
            finally
            {
                _logger.InfoOrder("Finally for OnPaymentAdded", order);
            }
        }

        public void OnPaymentDeleting(
            IOrder order,
            IPaymentItem paymentItem,
            IUser cashier,
            IOperationService operationService,
            IReceiptPrinter printer,
            IViewManager viewManager,
            IPaymentDataContext context)
        {
            // Deleting a payment only writes a log entry and makes no call to the external
            // service.
            _logger.InfoOrder("OnPaymentDeleting", order);
        }

        /// <summary>
        /// Reconciles the order's payment of this type in one edit session. Existing item and sum
        /// 0: delete it. Existing item and nonzero sum: change its sum and range. No item and
        /// nonzero sum: add one and set its range. No item and sum 0: nothing happens and nothing
        /// is submitted.
        /// </summary>
        public static void SetType(
            IPaymentType type,
            Guid orderId,
            decimal sum,
            decimal min,
            decimal max,
            IOperationService operations)
        {
            // The order is read again by id, and the session edits that object rather than an
            // IOrder held by the caller.
            var order = PluginContext.Operations.GetOrderById(orderId);
            var session = operations.CreateEditSession();
            // Only the first payment whose type id matches is reconciled; any further payments of
            // the same type are left unchanged.
            var existPayment = order.Payments.FirstOrDefault(a => a.Type.Id == type.Id);
            if (existPayment != null)
            {
                if (sum == 0)
                {
                    _logger.InfoOrder($"Delete type '{existPayment.Type.Name}'", orderId);
                    session.DeletePaymentItem(existPayment, order);
                }
                else
                {
                    _logger.InfoOrder($"Change type '{existPayment.Type.Name}'", orderId);
                    session.ChangePaymentItemSum(sum, min, max, existPayment, order);
                }
                // Changes are submitted with credentials from CredentialsHelper rather than with
                // the cashier passed to the handlers.
                operations.SubmitChanges(session, CredentialsHelper.GetCredentials());
            }
            else
            {
                if (sum != 0)
                {
                    _logger.InfoOrder($"Add type '{type.Name}'", orderId);
                    var orderPayment = session.AddPaymentItem(sum, null, type, order, null);
                    // AddPaymentItem sets only the sum. The range is applied to the new item in
                    // the same session, before the single submit.
                    session.ChangePaymentItemSum(sum, min, max, orderPayment, order);

                    operations.SubmitChanges(session, CredentialsHelper.GetCredentials());
                }
            }
        }

        public bool OnPreliminaryPaymentEditing(
            IOrder order,
            IPaymentItem paymentItem,
            IUser cashier,
            IOperationService operationService,
            IReceiptPrinter printer,
            IViewManager viewManager,
            IPaymentDataContext context)
        {
            return false;
        }

        public void Pay(
            decimal sum,
            IOrder order,
            IPaymentItem paymentItem,
            Guid transactionId,
            IPointOfSale pointOfSale,
            IUser cashier,
            IOperationService operations,
            IReceiptPrinter printer,
            IViewManager viewManager,
            IPaymentDataContext context)
        {
            _logger.InfoOrder($"Pay on sum: {sum}", order);

            try
            {
                var data = context.GetRollbackData<RECORD>();
                if (data == null)
                {
                    throw new PaymentActionFailedException("Не выбран гость");
                }

                // The reference is the order's open day as two digits followed by the order
                // number. For example, an order opened on the 5th with number 42 gives "0542". The
                // guest count and check data from Helper.ToCheckData are sent along with it.
                var response = JalrerenShelterApi.Pay(data.IDENT, sum, order.OpenTime.ToString("dd") + order.Number, 1, 1, order.EstimatedGuestsCount, Helper.GetTransaction(pointOfSale), Helper.ToCheckData(order));

                // Only the exact string "0" counts as success. Any other code throws with
                // ERRORTEXT as the message, and that message reaches the cashier unchanged.
                if (response.ERRORCODE == "0")
                {
                    _logger.InfoOrder("Payment successful", order);
                }
                else
                {
                    throw new PaymentActionFailedException(response.ERRORTEXT);
                }
            }
            catch (PaymentActionFailedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                _logger.ErrorOrder("Error on pay", order, ex);
                throw new PaymentActionFailedException(ex.Message);
            }
            finally
            {
                _logger.InfoOrder("Finally for Pay", order);
            }
        }

        public void ReturnPayment(
            decimal sum,
            Guid? orderId,
            Guid paymentTypeId,
            Guid transactionId,
            IPointOfSale pointOfSale,
            IUser cashier,
            IReceiptPrinter printer,
            IViewManager viewManager,
            IPaymentDataContext context)
        {
            _logger.InfoOrder($"ReturnPayment on sum: {sum}", orderId);

            try
            {
                var data = context.GetRollbackData<RECORD>();
                // orderId must have a value. A null value throws InvalidOperationException here,
                // and the general catch turns it into a PaymentActionFailedException.
                var order = PluginContext.Operations.GetOrderById(orderId.Value);
                if (data == null)
                {
                    throw new PaymentActionFailedException("Не выбран гость");
                }

                // The reference is built the same way as in Pay, from the open day and the order
                // number.
                var response = JalrerenShelterApi.Return(data.IDENT, sum, order.OpenTime.ToString("dd") + order.Number, Helper.GetTransaction(pointOfSale));

                if (response.ERRORCODE == "0")
                {
                    _logger.InfoOrder("Return successful", order);
                }
                else
                {
                    throw new PaymentActionFailedException(response.ERRORTEXT);
                }

            }
            catch (PaymentActionFailedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                _logger.ErrorOrder("Error on return payment", orderId, ex);
                throw new PaymentActionFailedException(ex.Message);
            }
            finally
            {
                _logger.InfoOrder("Finally for ReturnPayment", orderId);
            }
        }

        #endregion

        public void Dispose()
        {
        }

        public void EmergencyCancelPaymentSilently(
            decimal sum,
            Guid? orderId,
            Guid paymentTypeId,
            Guid transactionId,
            IPointOfSale pointOfSale,
            IUser cashier,
            IReceiptPrinter printer,
            IPaymentDataContext context)
        {
            _logger.InfoOrder($"EmergencyCancelPaymentSilently on sum: {sum}", orderId);
            throw new NotImplementedException();
        }

        public bool CanPaySilently(decimal sum, Guid? orderId, Guid paymentTypeId, IPaymentDataContext context)
        {
            _logger.InfoOrder($"CanPaySilently on sum: {sum}", orderId);
            return false;
        }

        public void ReturnPaymentWithoutOrder(
            decimal sum,
            Guid? orderId,
            Guid paymentTypeId,
            IPointOfSale pointOfSale,
            IUser cashier,
            IReceiptPrinter printer,
            IViewManager viewManager)
        {
            _logger.InfoOrder($"ReturnPaymentWithoutOrder on sum: {sum}", orderId);
            throw new NotImplementedException();
        }

        public void PaySilently(
            decimal sum,
            IOrder order,
            IPaymentItem paymentItem,
            Guid transactionId,
            IPointOfSale pointOfSale,
            IUser cashier,
            IReceiptPrinter printer,
            IPaymentDataContext context)
        {
            _logger.InfoOrder($"PaySilently on sum: {sum}", order);
            throw new NotImplementedException();
        }

        public void ReturnPaymentSilently(
            decimal sum,
            Guid? orderId,
            Guid paymentTypeId,
            Guid transactionId,
            IPointOfSale pointOfSale,
            IUser cashier,
            IReceiptPrinter printer,
            IPaymentDataContext context)
        {
            _logger.InfoOrder($"ReturnPaymentSilently on sum: {sum}", orderId);
            throw new NotImplementedException();
        }
    }
}
