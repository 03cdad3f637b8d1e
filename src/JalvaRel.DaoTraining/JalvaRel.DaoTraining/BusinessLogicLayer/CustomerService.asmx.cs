/*
 * Exposes customer operations as ASMX web methods that can also be called from script. Each method
 * builds a Customer from its arguments where one is needed, asks DaoFactory for the factory named
 * in configuration, takes a fresh CustomerDao from it and forwards the call, returning the DAO's
 * result unchanged. No state is kept between calls, so the configured storage alone decides where
 * data lives and how IDs are assigned.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using JalvaRel.DaoTraining.TransferObjects;
using JalvaRel.DaoTraining.DataAccessLayer;

namespace JalvaRel.DaoTraining.BusinessLogicLayer
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.Web.Script.Services.ScriptService]
    [System.ComponentModel.ToolboxItem(false)]
    public class CustomerService : System.Web.Services.WebService
    {
        /// <summary>
        /// Builds a Customer without an ID; the DAO assigns the ID and returns it to the caller.
        /// </summary>
        [WebMethod]
        public int CreateCustomer(string companyName, string contactName, string contactTitle, string address, string city, string region, string postalCode, string country, string phone, string fax)
        {
            Customer newCustomer = new Customer(companyName, contactName, contactTitle, address, city, region, postalCode, country, phone, fax);
            // The factory is resolved from configuration and instantiated on every call, and a new
            // DAO is taken from it each time.
            CustomerDao myCustomerDao = DaoFactory.GetDaoFactory().GetCustomerDao();
            return myCustomerDao.CreateCustomer(newCustomer);
        }

        /// <summary>
        /// Returns whether a customer with that ID existed; the XML DAO also removes that
        /// customer's orders before looking for the customer.
        /// </summary>
        [WebMethod]
        public bool DeleteCustomer(int customerID)
        {
            CustomerDao myCustomerDao = DaoFactory.GetDaoFactory().GetCustomerDao();
            return myCustomerDao.DeleteCustomer(customerID);
        }

        [WebMethod]
        public bool UpdateCustomer(int customerID, string companyName, string contactName, string contactTitle, string address, string city, string region, string postalCode, string country, string phone, string fax)
        {
            // The ID picks which stored customer is replaced, and every stored field is
            // overwritten by these arguments, null ones included.
            Customer modifiedCustomer = new Customer(customerID, companyName, contactName, contactTitle, address, city, region, postalCode, country, phone, fax);
            CustomerDao myCustomerDao = DaoFactory.GetDaoFactory().GetCustomerDao();
            return myCustomerDao.UpdateCustomer(modifiedCustomer);
        }


        [WebMethod]
        public List<Customer> GetCustomers()
        {
            CustomerDao myCustomerDao = DaoFactory.GetDaoFactory().GetCustomerDao();
            return myCustomerDao.GetCustomers();
        }

        /// <summary>
        /// Removes only the customer's orders and leaves the customer itself; returns false when no
        /// order carries that CustomerID.
        /// </summary>
        [WebMethod]
        public bool DeleteOrders(int customerID)
        {
            CustomerDao myCustomerDao = DaoFactory.GetDaoFactory().GetCustomerDao();
            return myCustomerDao.DeleteOrders(customerID);
        }


    }
}
