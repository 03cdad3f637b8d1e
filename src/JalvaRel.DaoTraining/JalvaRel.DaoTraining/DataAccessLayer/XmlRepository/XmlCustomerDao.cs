/*
 * Stores customers as child elements of one XML file, loading the whole file on each call,
 * changing it in memory and saving it back. Every method holds the repository-wide lock from
 * XmlDaoFactory for the full read-modify-write, so customer and order changes never interleave.
 * New IDs come from a LastGeneratedId counter on the root element rather than from the existing
 * elements. Deleting a customer first removes that customer's orders from the orders file.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using JalvaRel.DaoTraining.TransferObjects;
using JalvaRel.DaoTraining.Common.Utilities;

namespace JalvaRel.DaoTraining.DataAccessLayer.XmlRepository
{
    public class XmlCustomerDao : CustomerDao
    {

        /// <summary>
        /// Copied from the static lock so that separate DAO instances, including the order DAO, all
        /// lock the same object.
        /// </summary>
        private object thisLock = XmlDaoFactory.RepositoryLock;

        #region CustomerDao implementation

        public int  CreateCustomer(Customer customer)
        {
            lock (thisLock)
            {
                int customerID;
                
                XmlDocument xmlCustomerDoc = new XmlDocument();
                // The path getter creates an empty file with counter 0 if none exists yet.
                xmlCustomerDoc.Load(XmlDaoFactory.PathToCustomersFile);

                XmlNode lastGeneratedIDattr = xmlCustomerDoc.DocumentElement.Attributes.GetNamedItem("LastGeneratedId");
                // Example: LastGeneratedId="4" gives ID 5 and the attribute is rewritten to 5.
                // Because the counter is kept apart from the elements, IDs of deleted customers
                // are not handed out again.
                customerID = Convert.ToInt32(lastGeneratedIDattr.Value) + 1;

                lastGeneratedIDattr.InnerText = customerID.ToString();
                
                customer.CustomerID = customerID;
                // The ID is set on the object before serializing so the stored element carries it.
                XmlDocument xmlNewCustomerDoc = Serialization.FillXmlDocFromObject<Customer>(customer);
                // ImportNode copies the serialized element into this document, since a node owned
                // by another document can't be appended directly.
                xmlCustomerDoc.DocumentElement.AppendChild(xmlCustomerDoc.ImportNode(xmlNewCustomerDoc.DocumentElement, true));
                xmlCustomerDoc.Save(XmlDaoFactory.PathToCustomersFile);
                
                return customerID;
            }
        }

        public bool DeleteCustomer(int customerID)
        {
            lock(thisLock)
            {
                // Orders are removed first under the same lock, which is re-entrant, so the nested
                // lock in DeleteOrders doesn't block. Its result is ignored, so a customer without
                // orders is still deleted.
                DeleteOrders(customerID);

                XmlDocument xmlCustomerDoc = new XmlDocument();
                xmlCustomerDoc.Load(XmlDaoFactory.PathToCustomersFile);

                // The XPath compares a child CustomerID element by numeric value, which relies on
                // XmlSerializer writing each property as a child element named after it.
                XmlNode customerNode = xmlCustomerDoc.DocumentElement.SelectSingleNode("Customer[CustomerID = " + customerID + "]");
                if (customerNode != null)
                {
                    customerNode.ParentNode.RemoveChild(customerNode);
                    xmlCustomerDoc.Save(XmlDaoFactory.PathToCustomersFile);
                    return true;
                }
                // No matching customer means nothing is saved here, although orders carrying that
                // CustomerID were already removed and saved by DeleteOrders.
                return false;
            }
        }

        public bool DeleteOrders(int customerID)
        {
            lock (thisLock)
            {
                XmlDocument xmlOrderDoc = new XmlDocument();
                xmlOrderDoc.Load(XmlDaoFactory.PathToOrdersFile);

                XmlNodeList orderNodes = xmlOrderDoc.DocumentElement.SelectNodes("Order[CustomerID=" + customerID + "]");
                // Returns false without saving when no order matches; only the orders file is read
                // or written here.
                if (orderNodes.Count == 0)
                    return false;

                for (int i = 0; i < orderNodes.Count; i++)
                {
                    orderNodes[i].ParentNode.RemoveChild(orderNodes[i]);
                }

                xmlOrderDoc.Save(XmlDaoFactory.PathToOrdersFile);
                return true;
            }
        }

        public bool UpdateCustomer(Customer customer)
        {
            lock (thisLock)
            {
                XmlDocument modifiedCustomerDoc = new XmlDocument();
                modifiedCustomerDoc.Load(XmlDaoFactory.PathToCustomersFile);

                XmlNode customerNode = modifiedCustomerDoc.DocumentElement.SelectSingleNode("Customer[CustomerID = " + customer.CustomerID + "]");
                if (customerNode != null)
                {
                    XmlDocument xmlCustomerDoc = Serialization.FillXmlDocFromObject<Customer>(customer);

                    // The element is replaced in place, so the customer keeps its position in the
                    // file and every field takes the new value.
                    modifiedCustomerDoc.DocumentElement.ReplaceChild(modifiedCustomerDoc.ImportNode(xmlCustomerDoc.DocumentElement, true), customerNode);
                    modifiedCustomerDoc.Save(XmlDaoFactory.PathToCustomersFile);

                    return true;
                }
                return false;
            }
        }

        public List<Customer> GetCustomers()
        {
            lock (thisLock)
            {
                XmlDocument xmlCustomerDoc = new XmlDocument();
                xmlCustomerDoc.Load(XmlDaoFactory.PathToCustomersFile);
            
                // Only direct Customer children of the root are read.
                XmlNodeList xmlCustomerNodes = xmlCustomerDoc.DocumentElement.SelectNodes("Customer");
            
                List<Customer> customersList = new List<Customer>();
            
                for (int i = 0; i < xmlCustomerNodes.Count; i++)
                {
                    XmlDocument tempCustomerDoc = new XmlDocument();
                    // Each element is copied into its own document so the serializer sees it as a
                    // root; a file with no customers yields an empty list.
                    tempCustomerDoc.LoadXml(xmlCustomerNodes[i].OuterXml);
                    Customer tempCustomer = Serialization.FillObjectFromXMLDoc<Customer>(tempCustomerDoc);
                    customersList.Add(tempCustomer);
                }

                return customersList;
            }
        }

        #endregion

    }
}
