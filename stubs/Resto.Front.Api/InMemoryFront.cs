// Stand-in for iikoFront itself, the host program that can't be had here: a small in-memory front
// that the example and the tests set into Resto.Front.Api.PluginContext before they create the plug-in.
// It keeps a terminal, a restaurant, a configs folder, users known by PIN and orders with their external data;
// it writes its log and the messages on screen to standard output. Its licence always refuses.
using System;
using System.Collections.Generic;
using System.Linq;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Editors;
using Resto.Front.Api.Editors.Stubs;
using Resto.Front.Api.Exceptions;

namespace Resto.Front.Api.Host
{
    public sealed class InMemoryFront : IOperationService, INotificationService, IPluginIntegrationService, ILog, IServiceProvider
    {
        private readonly Terminal terminal;
        private readonly Restaurant restaurant;
        private readonly string configsDirectory;
        private readonly HashSet<string> userPins = new HashSet<string>();
        private readonly HashSet<ICredentials> issuedCredentials = new HashSet<ICredentials>();
        private readonly Dictionary<Guid, Order> orders = new Dictionary<Guid, Order>();
        private bool editingOpenOrder;

        public InMemoryFront(Guid terminalId, string terminalName, string restaurantName, string departmentCode, string configsDirectory)
        {
            terminal = new Terminal { Id = terminalId, Name = terminalName };
            restaurant = new Restaurant { Name = restaurantName, DepartmentCode = departmentCode };
            this.configsDirectory = configsDirectory;
        }

        /// <summary>The order open on the terminal's screen: an outside edit session may not change it.</summary>
        public IOrder OpenOrder { get; set; }

        /// <summary>Sets this front into <see cref="PluginContext"/>, as iikoFront does before it loads a plug-in.</summary>
        public void Install()
        {
            PluginContext.Log = this;
            PluginContext.Operations = this;
            PluginContext.Services = this;
            PluginContext.Notifications = this;
            PluginContext.Integration = this;
        }

        public void AddUser(string pin) => userPins.Add(pin);

        public IOrder CreateOrder(int number)
        {
            var order = new Order { Id = Guid.NewGuid(), Number = number };
            orders.Add(order.Id, order);
            return order;
        }

        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;

        public string GetConfigsDirectoryPath() => configsDirectory;

        public ITerminal GetHostTerminal() => terminal;

        public IRestaurant GetHostRestaurant() => restaurant;

        public ICredentials AuthenticateByPin(string pin)
        {
            if (!userPins.Contains(pin))
                throw new UnauthorizedAccessException($"No user has the PIN {pin}.");
            var credentials = new Credentials();
            issuedCredentials.Add(credentials);
            return credentials;
        }

        public IDisposable RegisterPaymentSystem(IPaymentProcessor paymentSystem, bool isActive)
        {
            // Every registration is refused here, whatever the processor; in iikoFront a licensed
            // module gets its payment system registered, along with a handle whose Dispose removes
            // it.
            throw new LicenseRestrictionException($"The plug-in's module has no licence for the payment system {paymentSystem.PaymentSystemKey}.");
        }

        public IOrder GetOrderById(Guid orderId)
        {
            return orders.TryGetValue(orderId, out var order) ? order : throw new KeyNotFoundException($"No order {orderId}.");
        }

        public string TryGetOrderExternalDataByKey(IOrder order, string key)
        {
            return orders[order.Id].ExternalData.TryGetValue(key, out var value) ? value : null;
        }

        public IEditSession CreateEditSession() => new EditSession();

        public ISubmittedEntities SubmitChanges(ICredentials credentials, IEditSession editSession)
        {
            if (!issuedCredentials.Contains(credentials))
                throw new UnauthorizedAccessException("The credentials were not issued by this front.");
            var session = (EditSession)editSession;
            if (!editingOpenOrder && session.Changes.Any(change => change.Order.Id == OpenOrder?.Id))
                throw new EntityAlreadyInUseException($"Order {OpenOrder.Id} is open on the terminal.");
            foreach (var change in session.Changes)
                ((Order)GetOrderById(change.Order.Id)).ExternalData[change.Key] = change.Value;
            return session;
        }

        public void TryEditCurrentOrder(Action<(IOrder, IOperationService)> editAction)
        {
            if (OpenOrder == null)
                throw new NotSupportedException("No order is open on the terminal.");
            editingOpenOrder = true;
            try
            {
                editAction((OpenOrder, this));
            }
            finally
            {
                editingOpenOrder = false;
            }
        }

        public void AddErrorMessage(string message, string source, TimeSpan? timeout) => Show("Error", message, source, timeout);

        public void AddNotificationMessage(string message, string source, TimeSpan? timeout) => Show("Notification", message, source, timeout);

        public void AddWarningMessage(string message, string source, TimeSpan? timeout) => Show("Warning", message, source, timeout);

        private static void Show(string kind, string message, string source, TimeSpan? timeout)
        {
            Console.WriteLine($"[screen] {kind} from {source} for {timeout}: {message}");
        }

        public void Debug(string message) => Write("DEBUG", message);

        public void Info(string message) => Write("INFO", message);

        public void Warn(string message) => Write("WARN", message);

        public void Error(string message, Exception exception) => Write("ERROR", $"{message}{Environment.NewLine}{exception}");

        private static void Write(string level, string message)
        {
            Console.WriteLine($"[iiko log] {level}: {message}");
        }

        private sealed class Terminal : ITerminal
        {
            public Guid Id { get; set; }
            public string Name { get; set; }
        }

        private sealed class Restaurant : IRestaurant
        {
            public string Name { get; set; }
            public string DepartmentCode { get; set; }
        }

        private sealed class Credentials : ICredentials { }

        private sealed class Order : IOrder
        {
            public Guid Id { get; set; }
            public int Number { get; set; }
            public Dictionary<string, string> ExternalData { get; } = new Dictionary<string, string>();
        }

        private sealed class EditSession : IEditSession, ISubmittedEntities
        {
            public List<(IOrderStub Order, string Key, string Value)> Changes { get; } = new List<(IOrderStub, string, string)>();

            public void AddOrderExternalData(string key, string value, bool isPublic, IOrderStub order) => Changes.Add((order, key, value));
        }
    }
}
