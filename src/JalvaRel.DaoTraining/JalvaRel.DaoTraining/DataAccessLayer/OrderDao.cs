/*
 * Declares the order storage operations the order service calls, independent of where orders are
 * kept.
 */
using System.Collections.Generic;
using JalvaRel.DaoTraining.TransferObjects;

namespace JalvaRel.DaoTraining.DataAccessLayer
{
    public interface OrderDao
    {
        int CreateOrder(Order order);

        bool DeleteOrder(int orderID);

        bool UpdateOrder(Order order);

        List<Order> GetAllOrders();
    }
}
