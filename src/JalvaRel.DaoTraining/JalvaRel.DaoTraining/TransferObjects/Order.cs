/*
 * Defines the order data passed between the order service, the DAO and XML storage, together with
 * its priority enum. XmlSerializer creates instances through the parameterless constructor and
 * public setters and stores each public property as a child element, so OrderID and CustomerID are
 * the element names the XML DAOs query. CustomerID is set only through its property.
 */
using System;

namespace JalvaRel.DaoTraining.TransferObjects
{
    //Definition of enum type
    public enum Priority
    {
        /// <summary>
        /// Values are implicit: Highest 0, Normal 1, Lowest 2. XmlSerializer stores member names,
        /// so renaming one would make saved orders fail to deserialize.
        /// </summary>
        Highest,
        Normal,
        Lowest
    }


    public class Order
    {
        //private members
        private int _orderID;
        private int _customerID;
        private decimal _freight;
        private string _shipName;
        private string _shipAddress;
        private string _shipCountry;
        private Priority _priority;
        private bool _isRushOrder;
        private DateTime? _supplyDate;

        /// <summary>
        /// Used by XmlSerializer when reading orders back.
        /// </summary>
        public Order()
        {
        }

        /// <summary>
        /// For new orders: OrderID and CustomerID stay 0, and the DAO assigns the ID.
        /// </summary>
        public Order(decimal freight, string shipName, string shipAddress, string shipCountry, Priority priority, bool isRushOrder, DateTime? supplyDate)
        {
            _freight = freight;
            _shipName = shipName;
            _shipAddress = shipAddress;
            _shipCountry = shipCountry;
            _priority = priority;
            _isRushOrder = isRushOrder;
            _supplyDate = supplyDate;   
        }

        /// <summary>
        /// Chains to the other constructor, then sets the ID that picks the order to replace.
        /// </summary>
        public Order(int orderID, decimal freight, string shipName, string shipAddress, string shipCountry, Priority priority, bool isRushOrder,DateTime? supplyDate) 
            : this(freight, shipName, shipAddress, shipCountry, priority, isRushOrder, supplyDate)
        {
            _orderID = orderID;
        }


        public Priority Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }

        public int OrderID
        {
            get { return _orderID; }
            set { _orderID = value; }
        }

        /// <summary>
        /// XmlCustomerDao.DeleteOrders removes every order whose stored CustomerID equals the given
        /// customer ID.
        /// </summary>
        public int CustomerID
        {
            get { return _customerID; }
            set { _customerID = value; }
        }

        public decimal Freight
        {
            get { return _freight; }
            set { _freight = value; }
        }

        public string ShipName
        {
            get { return _shipName; }
            set { _shipName = value; }
        }

        public string ShipAddress
        {
            get { return _shipAddress; }
            set { _shipAddress = value; }
        }

        public string ShipCountry
        {
            get { return _shipCountry; }
            set { _shipCountry = value; }
        }

        public bool IsRushOrder
        {
            get { return _isRushOrder; }
            set { _isRushOrder = value; }
        }

        /// <summary>
        /// Nullable, so an order may be stored without a supply date.
        /// </summary>
        public DateTime? SupplyDate
        {
            get { return _supplyDate; }
            set { _supplyDate = value; }
        }   
    }
}
