/*
 * Stores orders in the orders XML file with the same whole-file load, change and save pattern as
 * the customer DAO, under the same shared lock. New IDs come from the root's LastGeneratedId
 * counter. An update is a delete followed by an append, so an updated order moves to the end of
 * the file.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using JalvaRel.DaoTraining.TransferObjects;
using JalvaRel.DaoTraining.Common.Utilities;

namespace JalvaRel.DaoTraining.DataAccessLayer.XmlRepository
{
    public class XmlOrderDao : OrderDao
    {
        /// <summary>
        /// Shared with XmlCustomerDao, whose DeleteOrders also rewrites the orders file.
        /// </summary>
        private object thisLock = XmlDaoFactory.RepositoryLock;

        #region OrderDao implementation

        public int  CreateOrder(Order order)
        {
            lock (thisLock) 
            {
                int orderID;
                
                XmlDocument xmlOrderDoc = new XmlDocument();
                xmlOrderDoc.Load(XmlDaoFactory.PathToOrdersFile);

                XmlNode lastGeneratedIDattr = xmlOrderDoc.DocumentElement.Attributes.GetNamedItem("LastGeneratedId");
                // Example: counter "0" in a new file gives order 1 and stores 1; later deletions
                // never lower it.
                orderID = Convert.ToInt32(lastGeneratedIDattr.Value) + 1;

                lastGeneratedIDattr.InnerText = orderID.ToString();
                
                order.OrderID = orderID;
                // The element is built from the whole object, including whatever CustomerID the
                // caller set on it.
                XmlDocument xmlNewOrderDoc = Serialization.FillXmlDocFromObject<Order>(order);
                xmlOrderDoc.DocumentElement.AppendChild(xmlOrderDoc.ImportNode(xmlNewOrderDoc.DocumentElement, true));
                xmlOrderDoc.Save(XmlDaoFactory.PathToOrdersFile);
                
                return orderID; 
            }
        }

        public bool DeleteOrder(int orderID)
        {
            lock (thisLock)
            {
                XmlDocument xmlOrderDoc = new XmlDocument();
                xmlOrderDoc.Load(XmlDaoFactory.PathToOrdersFile);

                // Matches the OrderID child element by numeric value.
                XmlNode orderNode = xmlOrderDoc.DocumentElement.SelectSingleNode("Order[OrderID = " + orderID + "]");
                if (orderNode != null)
                {
                    orderNode.ParentNode.RemoveChild(orderNode);
                    xmlOrderDoc.Save(XmlDaoFactory.PathToOrdersFile);
                    return true;
                }
                return false;
            }
        }

        public bool UpdateOrder(Order order)
        {
            lock (thisLock)
            {
                // DeleteOrder takes the same lock again, which the re-entrant lock allows, and
                // saves the file without the old element before this method continues.
                if (DeleteOrder(order.OrderID))
                {
                    XmlDocument xmlOrderDoc = Serialization.FillXmlDocFromObject<Order>(order);

                    XmlDocument modifiedOrderDoc = new XmlDocument();
                    // The file is reloaded because DeleteOrder saved its own copy; appending to a
                    // document loaded before that call would write the old element back.
                    modifiedOrderDoc.Load(XmlDaoFactory.PathToOrdersFile);
                    modifiedOrderDoc.DocumentElement.AppendChild(modifiedOrderDoc.ImportNode(xmlOrderDoc.DocumentElement, true));
                    modifiedOrderDoc.Save(XmlDaoFactory.PathToOrdersFile);

                    return true;
                }
                // No stored order with that ID returns false and leaves the file unchanged.
                return false;
            }
        }

        public List<Order> GetAllOrders()
        {
            lock (thisLock)
            {
                XmlDocument xmlOrdersDoc = new XmlDocument();
                xmlOrdersDoc.Load(XmlDaoFactory.PathToOrdersFile);      

                XmlNodeList xmlOrderNodes = xmlOrdersDoc.DocumentElement.SelectNodes("Order");

                List<Order> ordersList = new List<Order>();

                for (int i = 0; i < xmlOrderNodes.Count; i++)
                {
                    XmlDocument tempOrderDoc = new XmlDocument();
                    // Each Order element is deserialized from its own document; a file with no
                    // orders yields an empty list.
                    tempOrderDoc.LoadXml(xmlOrderNodes[i].OuterXml);
                    Order tempOrderObject = Serialization.FillObjectFromXMLDoc<Order>(tempOrderDoc);
                    ordersList.Add(tempOrderObject);
                }
            
                return ordersList;           
            }
        }

        #endregion

    }
}
