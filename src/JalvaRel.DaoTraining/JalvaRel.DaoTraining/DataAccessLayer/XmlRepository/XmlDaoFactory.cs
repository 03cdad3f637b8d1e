/*
 * Supplies XML-backed DAOs together with the shared lock and file locations they depend on. The
 * path getters map fixed virtual paths under App_Data to disk and create an empty repository file
 * with counter 0 the first time one is requested, so DAOs can load without checking. Each DAO
 * request returns a new instance.
 */
using System.Web;
using System.IO;
using System.Xml;

namespace JalvaRel.DaoTraining.DataAccessLayer.XmlRepository
{
    public class XmlDaoFactory : DaoFactory
    {
        // One lock for both files, shared by every DAO, as the factory makes a new DAO for each request.
        private static object _repositoryLock = new object();

        /// <summary>
        /// The XML DAOs copy this into an instance field; all of them must use this same object for
        /// their locks to exclude each other.
        /// </summary>
        public static object RepositoryLock
        {
            get { return _repositoryLock; }
        }

        public static string PathToCustomersFile
        {
            get
            {
                string relativePath = "~/App_Data/XmlRepository/Customers.xml";
                // MapPath goes through HttpContext.Current, so this getter works only while an
                // HTTP request is being handled.
                string pathToFile = HttpContext.Current.Server.MapPath(relativePath);
                
                // The folder must already exist, because Save creates the file but not missing
                // directories.
                if (!File.Exists(pathToFile))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // Root name and LastGeneratedId="0" are what XmlCustomerDao expects; the first
                    // customer created then gets ID 1.
                    xmlDoc.LoadXml("<Customers LastGeneratedId=\"0\" />");
                    xmlDoc.Save(pathToFile);
                }

                return pathToFile;
            }
        }

        public static string PathToOrdersFile
        {
            get
            {
                string relativePath = "~/App_Data/XmlRepository/Orders.xml";
                string pathToFile = HttpContext.Current.Server.MapPath(relativePath);

                if (!File.Exists(pathToFile))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // Same shape for orders, so the first order created gets ID 1.
                    xmlDoc.LoadXml("<Orders LastGeneratedId=\"0\" />");
                    xmlDoc.Save(pathToFile);
                }

                return pathToFile;
            }
        }

        public override CustomerDao GetCustomerDao()
        {
            return new XmlCustomerDao();
        }

        public override OrderDao GetOrderDao()
        {
            return new XmlOrderDao();
        }
    }
}
