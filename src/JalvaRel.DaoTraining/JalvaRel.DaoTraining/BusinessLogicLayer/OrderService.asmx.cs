/*
 * Exposes order operations as ASMX web methods with the same pattern as the customer service: each
 * call resolves the configured DAO factory, takes a new OrderDao and forwards to it. Only
 * UpdateOrder reshapes the result, turning the DAO's boolean into a message for the caller.
 */
using System;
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
    public class OrderService : System.Web.Services.WebService
    {
        [WebMethod]
        public int CreateOrder(decimal freight, string shipName, string shipAddress, string shipCountry, Priority priority, bool isRushOrder, DateTime? supplyDate)
        {
            // The order is built without an ID; the DAO assigns one from its counter and returns
            // it.
            Order newOrder = new Order(freight, shipName, shipAddress, shipCountry, priority, isRushOrder, supplyDate);
            OrderDao myOrderDao = DaoFactory.GetDaoFactory().GetOrderDao( );
            return myOrderDao.CreateOrder(newOrder);
        }

        [WebMethod]
        public bool DeleteOrder(int orderID)
        {
            OrderDao myOrderDao = DaoFactory.GetDaoFactory().GetOrderDao();
            return myOrderDao.DeleteOrder(orderID);
        }

        /// <summary>
        /// Takes the whole Order as sent by the client, whose OrderID picks the record to replace.
        /// Example: OrderID 7 with no stored order 7 returns "Unable to find order '7'."
        /// </summary>
        [WebMethod]
        public string UpdateOrder(Order order)
        {
            OrderDao myOrderDao = DaoFactory.GetDaoFactory().GetOrderDao();
            bool result = myOrderDao.UpdateOrder(order);
            if(result)
                return "The order '" + order.OrderID + "' is successfully updated.";
            else
                return "Unable to find order '" + order.OrderID + "'.";
        }

        [WebMethod]
        public List<Order> GetAllOrders()
        {
            OrderDao myOrderDao = DaoFactory.GetDaoFactory().GetOrderDao();
            return myOrderDao.GetAllOrders();
                      
        }
    }
}
