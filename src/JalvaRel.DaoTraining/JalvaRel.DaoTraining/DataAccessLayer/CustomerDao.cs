/*
 * Declares the customer storage operations the customer service calls, so the service works with
 * whichever implementation the configured factory returns.
 */
using System.Collections.Generic;
using JalvaRel.DaoTraining.TransferObjects;

namespace JalvaRel.DaoTraining.DataAccessLayer
{
    public interface CustomerDao
    {
        int CreateCustomer(Customer customer);

        bool DeleteCustomer(int customerID);

        bool UpdateCustomer(Customer customer);

        List<Customer> GetCustomers();

        bool DeleteOrders(int customerID);
    }
}
