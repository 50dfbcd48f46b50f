/*
 * Immutable customer record whose constructor passes the barcode and the name through
 * StringHelper.Limit, with 32 and 40 as limits.
 */
using TellaLin.Ralnevo.DataAccessLayer.Ralnevo;

namespace TellaLin.Ralnevo.DataAccessLayer.Device
{
    public class CustomerData
    {
        public string CustomerBarcode { get; }

        public string Name { get; }

        public CustomerData( string customerBarcode, string name )
        {
            CustomerBarcode = StringHelper.Limit( customerBarcode, 32 );
            Name = StringHelper.Limit( name, 40 );
        }
    }
}
