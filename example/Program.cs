// The front's part, and no more: it hands the plug-in the front's side from stubs/Resto.Front.Api,
// starts it, and takes one order through the payment steps with the payment system it registered.
using System;
using System.IO;
using Resto.Front.Api;
using Resto.Front.Api.Host;
using Resto.Front.Api.TorlaTro;

internal static class Program
{
    /// <summary>
    /// Fills PluginContext with the in-memory front before constructing the plug-in. It then runs
    /// one payment through the processor's steps and disposes the plug-in last.
    /// </summary>
    private static void Main()
    {
        var configs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "configs");
        // Creating a folder that already exists does nothing, so each run can reuse the same
        // configs folder.
        Directory.CreateDirectory(configs);
        var operations = new Operations();
        // The terminal's points of sale, as stubs/Servers/data.xml lists them.
        var bar = new PointOfSale { Id = new Guid("3f2504e0-4f89-11d3-9a0c-0305e82c3301") };
        // bar is the point of sale later passed to Pay and ReturnPayment; the second one is only
        // listed among the terminal's points of sale.
        operations.PointsOfSale.Add(bar);
        operations.PointsOfSale.Add(new PointOfSale { Id = new Guid("9b1deb4d-3b7d-4bad-9bdd-2b0d7b3dcb6d") });
        var cashier = new User { Name = "Cashier" };
        // ResultSum and FullSum of 950 match the items below: 2 × 250 = 500 for the soup plus 450
        // for the steak.
        var order = new Order { Number = 123, EstimatedGuestsCount = 2, OpenTime = DateTime.Now, Cashier = cashier, Waiter = new User { Name = "Waiter" }, ResultSum = 950m, FullSum = 950m };
        order.Items.Add(new OrderProductItem { Product = new Product { Number = "101", Name = "Soup" }, Amount = 2, Price = 250m, ResultSum = 500m, TaxPercent = 10m });
        order.Items.Add(new OrderProductItem { Product = new Product { Number = "202", Name = "Steak" }, Amount = 1, Price = 450m, ResultSum = 450m });
        // Adding the order lets the front's GetOrderById find it by order.Id, which CollectData
        // and ReturnPayment receive in place of the order itself.
        operations.Orders.Add(order);
        PluginContext.Operations = operations;
        PluginContext.Integration = new ConfigsFolder(configs);
        PluginContext.Log = new ConsoleLog();

        // The context is set above this line so that it is already in place while the plug-in is
        // being constructed.
        var plugin = new TorlaTro();
        // Takes the first payment system registered with operations; if the plug-in registered
        // none, the list indexer throws here, outside any Step.
        var processor = operations.PaymentSystems[0];
        Console.WriteLine($"Registered payment system {processor.PaymentSystemKey}: {processor.PaymentSystemName}");

        var viewManager = new ConsoleViewManager();
        var context = new PaymentDataContext();
        var payment = new PaymentItem { Type = new PaymentType { Name = processor.PaymentSystemName } };
        var transactionId = Guid.NewGuid();
        // Each && runs a step only when every earlier one returned true. The lambdas read
        // payment.Sum when they run, so Pay and ReturnPayment get the sum as OnPaymentAdded left
        // it, and the shared transactionId ties the return to that payment.
        _ = Step("CollectData", () => processor.CollectData(order.Id, payment.Type.Id, cashier, null, viewManager, context))
            && Step("OnPaymentAdded", () =>
            {
                // The item goes into the order first, so the order handed to OnPaymentAdded
                // already contains it.
                order.Payments.Add(payment);
                processor.OnPaymentAdded(order, payment, cashier, operations, null, viewManager, context);
                Console.WriteLine($"Payment item sum: {payment.Sum}");
            })
            && Step("Pay", () => processor.Pay(payment.Sum, order, payment, transactionId, bar, cashier, operations, null, viewManager, context))
            && Step("ReturnPayment", () => processor.ReturnPayment(payment.Sum, order.Id, payment.Type.Id, transactionId, bar, cashier, null, viewManager, context));
        // Dispose runs whether or not the chain above stopped early.
        Step("Dispose", plugin.Dispose);
    }

    /// <summary>
    /// Catches every exception, so a failing step prints the exception's type and message and
    /// returns false. That ends the chain in Main instead of ending the program.
    /// </summary>
    private static bool Step(string name, Action step)
    {
        try
        {
            step();
            Console.WriteLine(name + ": done");
            return true;
        }
        catch (Exception e)
        {
            Console.WriteLine($"{name} failed: {e.GetType().Name}: {e.Message}");
            return false;
        }
    }
}
