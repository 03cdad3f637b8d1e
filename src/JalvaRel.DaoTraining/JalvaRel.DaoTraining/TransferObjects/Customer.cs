/*
 * Carries one customer's data between the web service, the DAOs and XML storage. XmlSerializer
 * builds instances through the parameterless constructor and public setters and writes each public
 * property as a child element, so the property names are also the element names XmlCustomerDao
 * searches by. The ID is either left at 0 for a new customer, for the DAO to assign, or passed in
 * to pick the record to update.
 */
namespace JalvaRel.DaoTraining.TransferObjects
{
    public class Customer
    {
        //private members
        private int _customerID;
        private string _companyName;
        private string _contactName;
        private string _contactTitle;
        private string _address;
        private string _city;
        private string _region;
        private string _postalCode;
        private string _country;
        private string _phone;
        private string _fax;


        /// <summary>
        /// Required by XmlSerializer when reading stored customers; fields start null and the ID 0.
        /// </summary>
        public Customer()
        {

        }

        /// <summary>
        /// Used for new customers: CustomerID stays 0 until the DAO sets it from its counter.
        /// </summary>
        public Customer(string companyName, string contactName, string contactTitle, string address, string city, string region, string postalCode, string country, string phone, string fax)
        {
            _companyName = companyName;
            _contactName = contactName;
            _contactTitle = contactTitle;
            _address = address;
            _city = city;
            _region = region;
            _postalCode = postalCode;
            _country = country;
            _phone = phone;
            _fax = fax;
        }

        /// <summary>
        /// Chains to the other constructor for the shared fields, then sets the ID that selects the
        /// record to replace.
        /// </summary>
        public Customer(int customerID, string companyName, string contactName, string contactTitle, string address, string city, string region, string postalCode, string country, string phone, string fax) : this(companyName, contactName, contactTitle, address, city, region, postalCode, country, phone, fax)
        {
            _customerID = customerID;
        }

        /// <summary>
        /// Renaming this property changes the stored element name, and the XPath lookups in
        /// XmlCustomerDao would stop matching existing data.
        /// </summary>
        public int CustomerID
        {
            get { return _customerID; }
            set { _customerID = value; }
        }

        public string CompanyName
        {
            get { return _companyName; }
            set { _companyName = value; }
        }

        public string ContactName
        {
            get { return _contactName; }
            set { _contactName = value; }
        }

        public string ContactTitle
        {
            get { return _contactTitle; }
            set { _contactTitle = value; }
        }

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public string City
        {
            get { return _city; }
            set { _city = value; }
        }

        public string Region
        {
            get { return _region; }
            set { _region = value; }
        }

        public string PostalCode
        {
            get { return _postalCode; }
            set { _postalCode = value; }
        }

        public string Country
        {
            get { return _country; }
            set { _country = value; }
        }

        public string Phone
        {
            get { return _phone; }
            set { _phone = value; }
        }

        public string Fax
        {
            get { return _fax; }
            set { _fax = value; }
        }
    }
}
