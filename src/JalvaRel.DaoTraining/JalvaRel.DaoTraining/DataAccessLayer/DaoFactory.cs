using System;
using System.Configuration;

namespace JalvaRel.DaoTraining.DataAccessLayer
{
    public abstract class DaoFactory
    {
        /// <summary>
        /// Builds the factory named by the "DaoFactory" app setting on every call. Nothing is
        /// cached.
        /// </summary>
        public static DaoFactory GetDaoFactory()
        {
            // Grab the Dao Factory from configuration.
            string DaoFactoryTypeName = ConfigurationManager.AppSettings["DaoFactory"];

            // If the Dao Factory type is blank, then something went wrong in configuration.
            if (string.IsNullOrEmpty(DaoFactoryTypeName))
                throw new NullReferenceException("DaoFactory type configuration is missing from your web.config.");

            // Attempt to get an instance of the type.
            Type DaoFactoryType = Type.GetType(DaoFactoryTypeName);
            // Type.GetType needs an assembly-qualified name unless the type lives in this assembly
            // or mscorlib.
            if (DaoFactoryType == null)
                throw new NullReferenceException("DaoFactory type can not be found.");

            // Verify that it is a concrete implementation of DaoFactory
            Type ParentType = Type.GetType("JalvaRel.DaoTraining.DataAccessLayer.DaoFactory");
            // Activator.CreateInstance also needs the type to be non-abstract, with a public
            // parameterless constructor.
            if(!ParentType.IsAssignableFrom(DaoFactoryType))
                throw new ArgumentException("DaoFactory type does not inherits from JalvaRel.DaoTraining.DataAccessLayer.DaoFactory.");

            // Return it to the caller.
            return (DaoFactory)Activator.CreateInstance(DaoFactoryType);
        }

        public abstract CustomerDao GetCustomerDao();

        public abstract OrderDao GetOrderDao();
    }
}
