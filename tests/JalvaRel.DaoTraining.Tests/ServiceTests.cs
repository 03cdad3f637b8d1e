/*
 * Integration tests that drive the customer and order web methods through JSON POSTs and check
 * results by reading the records back. Every request goes through Call, which serializes the
 * arguments, posts them, fails the test on a non-success status and unwraps the "d" property of
 * the reply. The tests share one static HttpClient and the data already held by the running
 * service. They never clear it, so each test finds its own records by the IDs it was given rather
 * than by counting lists.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

namespace JalvaRel.DaoTraining.Tests
{
    // Calls both services over HTTP, as a client does, on the host that test.sh starts.
    public class ServiceTests
    {
        /// <summary>
        /// SERVICE_URL overrides the base address, and the trailing slash matters because the
        /// relative paths in Call are appended to it.
        /// </summary>
        private static readonly HttpClient _client = new HttpClient { BaseAddress = new Uri(Environment.GetEnvironmentVariable("SERVICE_URL") ?? "http://127.0.0.1:8080/") };

        // Posts the arguments as JSON to Service.asmx/Method and returns its result, "d".
        private static JsonElement Call(string service, string method, object arguments)
        {
            StringContent content = new StringContent(JsonSerializer.Serialize(arguments), Encoding.UTF8, "application/json");
            // .Result blocks the calling thread until the reply arrives, so every helper and test
            // stays synchronous, including the threads of Parallel.For.
            HttpResponseMessage response = _client.PostAsync("BusinessLogicLayer/" + service + ".asmx/" + method, content).Result;
            string body = response.Content.ReadAsStringAsync().Result;
            // Passing the body as the message shows the server's error text when a method throws,
            // instead of only a status code.
            Assert.True(response.IsSuccessStatusCode, body);
            // Clone detaches the element from the parsed document, so the returned value stays
            // readable on its own.
            return JsonDocument.Parse(body).RootElement.GetProperty("d").Clone();
        }

        private static int CreateCustomer(string companyName)
        {
            return Call("CustomerService", "CreateCustomer", new { companyName, contactName = "Ann de Vries", contactTitle = "Owner", address = "Breestraat 1", city = "Leiden", region = "ZH", postalCode = "2311 CS", country = "Netherlands", phone = "071-5120000", fax = "071-5120001" }).GetInt32();
        }

        private static JsonElement? FindCustomer(int customerID)
        {
            // The cast to a nullable element makes FirstOrDefault return null when no ID matches,
            // rather than a default element whose GetProperty would throw.
            return Call("CustomerService", "GetCustomers", new { }).EnumerateArray().Cast<JsonElement?>().FirstOrDefault(c => c.Value.GetProperty("CustomerID").GetInt32() == customerID);
        }

        private static int CreateOrder(string shipName, string priority, DateTime? supplyDate)
        {
            return Call("OrderService", "CreateOrder", new { freight = 12.5m, shipName, shipAddress = "Kade 7", shipCountry = "Belgium", priority, isRushOrder = true, supplyDate }).GetInt32();
        }

        private static JsonElement? FindOrder(int orderID)
        {
            return Call("OrderService", "GetAllOrders", new { }).EnumerateArray().Cast<JsonElement?>().FirstOrDefault(o => o.Value.GetProperty("OrderID").GetInt32() == orderID);
        }

        // A client sets an order's customer through UpdateOrder, which takes the whole order.
        private static int CreateOrderOf(int customerID)
        {
            int orderID = CreateOrder("For " + customerID, "Normal", null);
            // This also shows that UpdateOrder writes ShipName and Priority again from the object
            // it is sent, so the values given at creation are repeated.
            Call("OrderService", "UpdateOrder", new { order = new { OrderID = orderID, CustomerID = customerID, ShipName = "For " + customerID, Priority = "Normal" } });
            return orderID;
        }

        [Fact]
        public void CreateCustomerThenGetCustomersShowsItWithItsFields()
        {
            int customerID = CreateCustomer("Leiden Tea");

            JsonElement customer = FindCustomer(customerID).Value;
            Assert.Equal("Leiden Tea", customer.GetProperty("CompanyName").GetString());
            Assert.Equal("Ann de Vries", customer.GetProperty("ContactName").GetString());
            Assert.Equal("2311 CS", customer.GetProperty("PostalCode").GetString());
            Assert.Equal("071-5120001", customer.GetProperty("Fax").GetString());
        }

        [Fact]
        public void UpdateCustomerChangesItKeepsItsOrdersAndAnUnknownIdGivesFalse()
        {
            int customerID = CreateCustomer("Old Name");
            // The order is linked before the update, so the CustomerID check below shows that
            // changing a customer leaves the link to its orders in place.
            int orderID = CreateOrderOf(customerID);

            Assert.True(Call("CustomerService", "UpdateCustomer", new { customerID, companyName = "New Name", contactName = "Bob", contactTitle = "Clerk", address = "Markt 2", city = "Delft", region = "ZH", postalCode = "2611", country = "Netherlands", phone = "015-1", fax = "015-2" }).GetBoolean());
            JsonElement customer = FindCustomer(customerID).Value;
            Assert.Equal("New Name", customer.GetProperty("CompanyName").GetString());
            Assert.Equal("Delft", customer.GetProperty("City").GetString());
            Assert.Equal(customerID, FindOrder(orderID).Value.GetProperty("CustomerID").GetInt32());

            // An unknown ID must come back as a successful reply carrying false, because a failing
            // status would stop the test inside Call.
            Assert.False(Call("CustomerService", "UpdateCustomer", new { customerID = -1, companyName = "Nobody", contactName = "", contactTitle = "", address = "", city = "", region = "", postalCode = "", country = "", phone = "", fax = "" }).GetBoolean());
        }

        [Fact]
        public void DeleteCustomerRemovesItAndItsOrdersOnce()
        {
            int customerID = CreateCustomer("Short Lived");
            int orderID = CreateOrderOf(customerID);

            // Deleting the customer also removes its linked order, and the second delete returns
            // false because nothing is left.
            Assert.True(Call("CustomerService", "DeleteCustomer", new { customerID }).GetBoolean());
            Assert.Null(FindCustomer(customerID));
            Assert.Null(FindOrder(orderID));
            Assert.False(Call("CustomerService", "DeleteCustomer", new { customerID }).GetBoolean());
        }

        [Fact]
        public void DeleteOrdersRemovesOnlyThatCustomersOrders()
        {
            int customerID = CreateCustomer("Two Orders");
            int firstID = CreateOrderOf(customerID);
            int secondID = CreateOrderOf(customerID);
            // A second customer's order acts as a control showing that DeleteOrders filters by
            // customer.
            int otherID = CreateOrderOf(CreateCustomer("Other"));

            Assert.True(Call("CustomerService", "DeleteOrders", new { customerID }).GetBoolean());
            Assert.Null(FindOrder(firstID));
            Assert.Null(FindOrder(secondID));
            Assert.NotNull(FindOrder(otherID));
            // With no orders left, the second call reports false, the same as for an unknown ID.
            Assert.False(Call("CustomerService", "DeleteOrders", new { customerID }).GetBoolean());
        }

        // Each request gets a new DAO, so only a lock shared by them all keeps the files whole.
        [Fact]
        public void ConcurrentRequestsKeepEveryCustomerAndOrderUnderItsOwnId()
        {
            int[] customerIDs = new int[20];
            int[] orderIDs = new int[20];
            // Twenty workers create, link, read and partly delete records at the same time, so
            // their reads and writes interleave on the server.
            Parallel.For(0, 20, i =>
            {
                customerIDs[i] = CreateCustomer("Parallel " + i);
                orderIDs[i] = CreateOrderOf(customerIDs[i]);
                Assert.NotNull(FindCustomer(customerIDs[i]));
                Assert.NotNull(FindOrder(orderIDs[i]));
                // Even indexes delete their customer and, with it, the linked order, so for
                // example index 4 ends with both gone while index 5 keeps both.
                if (i % 2 == 0)
                    Assert.True(Call("CustomerService", "DeleteCustomer", new { customerID = customerIDs[i] }).GetBoolean());
            });

            // Twenty distinct IDs show that no two concurrent creates were given the same ID.
            Assert.Equal(20, customerIDs.Distinct().Count());
            Assert.Equal(20, orderIDs.Distinct().Count());
            for (int i = 0; i < 20; i++)
            {
                // The expected presence is the inverse of the delete rule above, checked after
                // every worker has finished.
                Assert.Equal(i % 2 != 0, FindCustomer(customerIDs[i]).HasValue);
                Assert.Equal(i % 2 != 0, FindOrder(orderIDs[i]).HasValue);
            }
        }

        [Fact]
        public void CreateOrderWithAndWithoutSupplyDateThenGetAllOrdersReturnsBoth()
        {
            DateTime supplyDate = new DateTime(2026, 12, 24);
            int datedID = CreateOrder("Dated", "Highest", supplyDate);
            int undatedID = CreateOrder("Undated", "Lowest", null);

            JsonElement dated = FindOrder(datedID).Value;
            // The test expects a priority sent as text to come back as a number: "Highest" as 0,
            // "Normal" as 1 and "Lowest" as 2.
            Assert.Equal(0, dated.GetProperty("Priority").GetInt32());
            // The expected "/Date(ms)/" value reads the unspecified-kind date in the test
            // machine's local time zone, so the check relies on the server encoding the date with
            // that same offset.
            Assert.Equal("/Date(" + new DateTimeOffset(supplyDate).ToUnixTimeMilliseconds() + ")/", dated.GetProperty("SupplyDate").GetString());
            Assert.Equal(12.5m, dated.GetProperty("Freight").GetDecimal());

            JsonElement undated = FindOrder(undatedID).Value;
            Assert.Equal(2, undated.GetProperty("Priority").GetInt32());
            // An order created without a supply date must return a JSON null and not a placeholder
            // date.
            Assert.Equal(JsonValueKind.Null, undated.GetProperty("SupplyDate").ValueKind);
        }

        [Fact]
        public void UpdateOrderChangesItAndReportsAnUnknownId()
        {
            int orderID = CreateOrder("Before", "Lowest", null);

            // UpdateOrder reports its outcome as a message string rather than a boolean, and the
            // message includes the order ID.
            Assert.Equal("The order '" + orderID + "' is successfully updated.", Call("OrderService", "UpdateOrder", new { order = new { OrderID = orderID, Freight = 3m, ShipName = "After", Priority = "Normal" } }).GetString());
            JsonElement order = FindOrder(orderID).Value;
            Assert.Equal("After", order.GetProperty("ShipName").GetString());
            Assert.Equal(1, order.GetProperty("Priority").GetInt32());

            // An order with only an unknown ID still succeeds over HTTP, and the not-found case
            // shows up only in the returned message.
            Assert.Equal("Unable to find order '-1'.", Call("OrderService", "UpdateOrder", new { order = new { OrderID = -1 } }).GetString());
        }

        [Fact]
        public void DeleteOrderRemovesItOnce()
        {
            int orderID = CreateOrder("Cancelled", "Normal", null);

            Assert.True(Call("OrderService", "DeleteOrder", new { orderID }).GetBoolean());
            Assert.Null(FindOrder(orderID));
            // A second delete of the same ID returns false rather than failing.
            Assert.False(Call("OrderService", "DeleteOrder", new { orderID }).GetBoolean());
        }
    }
}
